/*
 * Defines four mutation items on top of BaseMutationItem. Each Behaviour sets the sound name,
 * overrides one or two skill slots and shows its mutation model part, and each DisableBehaviour
 * reverses both steps. Two mutations swap a tentacle part for a mutation part and swap them back
 * on revert. The eye and arm mutations instead toggle one extra part on and off.
 */
using UnityEngine;
using R2API;
using RoR2;
using RoR2.Skills;
using EntityStates;
using R2API.Networking.Interfaces;
using static GhoulMod.Survivors.Ghoul.GhoulSurvivor;
using UnityEngine.AddressableAssets;
using ILogger = UnityEngine.ILogger;
using GhoulMod.Survivors.Ghoul.SkillStates;

namespace GhoulMod.Survivors.Ghoul.Items
{
    public class DefaultEnragedMutation : BaseMutationItem
    {
        public override void Behaviour()
        {
            // Set before base.Behaviour and before the first FixedUpdate so the pickup sound name
            // includes it, giving Play_Ghoul_Mutation_Default_Picked_Up.
            mutationName = "Default";
            base.Behaviour();
            MutationOverride(body.skillLocator.primary, GhoulSurvivor.tendrilSlapDef, body.skillLocator.utility, GhoulSurvivor.spinSkillDef);

            OverrideModel("TentacleUpModel", "DefaultMutationModel");
        }

        public override void DisableBehaviour()
        {
            base.DisableBehaviour();
            // Arguments are reversed from Behaviour: the mutation part is hidden and the tentacle
            // part is shown again.
            OverrideModel("DefaultMutationModel", "TentacleUpModel");
            // Unsets the same defs on the same slots that Behaviour overrode, so the override
            // sources match.
            ResetSkills(body.skillLocator.primary, GhoulSurvivor.tendrilSlapDef, body.skillLocator.utility, GhoulSurvivor.spinSkillDef);
        }
    }

    public class OneEyeKingItemMutation : BaseMutationItem
    {
        public override void Behaviour()
        {
            mutationName = "One_Eye_King";
            base.Behaviour();
            MutationOverride(body.skillLocator.special, GhoulSurvivor.impSpikeSkillDef);

            OverrideModel("TentacleDownModel", "OneEyeKingMutationModel");
        }
        public override void DisableBehaviour()
        {
            base.DisableBehaviour();
            OverrideModel("OneEyeKingMutationModel", "TentacleDownModel");
            ResetSkills(body.skillLocator.special, GhoulSurvivor.impSpikeSkillDef);
        }
    }
    public class ThirdEyeItemMutation : BaseMutationItem
    {
        public override void Behaviour()
        {
            mutationName = "Third_Eye";
            base.Behaviour();
            MutationOverride(body.skillLocator.utility, GhoulSurvivor.bingeSkillDef);

            OverrideModel("EyeMutationModel", true);
        }

        public override void DisableBehaviour()
        {
            base.DisableBehaviour();
            OverrideModel("EyeMutationModel", false);
            ResetSkills(body.skillLocator.utility, GhoulSurvivor.bingeSkillDef);
        }
    }
    public class SlamItemMutation : BaseMutationItem
    {
        public override void Behaviour()
        {
            mutationName = "Arm";
            base.Behaviour();
            MutationOverride(body.skillLocator.special, GhoulSurvivor.slamSkillDef);

            // Toggles a single part rather than swapping, so no other part is hidden.
            OverrideModel("ArmMutationModel", true);
        }

        public override void DisableBehaviour()
        {
            base.DisableBehaviour();
            ResetSkills(body.skillLocator.special, GhoulSurvivor.slamSkillDef);
            OverrideModel("ArmMutationModel", false);
        }
    }
}
