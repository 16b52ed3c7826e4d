/*
 * Base for ghoul transition states: it blocks every skill and reports the mastery skin only when
 * the local user plays the ghoul and the model's active skin token contains "MASTERY".
 */
using System;
using EntityStates;
using RoR2;
using RoR2.Projectile;
using GhoulMod.Survivors.Ghoul.Components;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class GhoulTransitionMainBase : EntityStates.GenericCharacterMain
    {
        public bool isSkinKaneki
        {
            get
            {
                // Reads the skin afresh on each access.
                ModelSkinController skinController = GetModelTransform().GetComponent<ModelSkinController>();
                if (Modules.Helpers.isLocalUserGhoul && skinController.skins[skinController.currentSkinIndex].nameToken.Contains("MASTERY"))
                {
                    return true;
                }
                return false;
            }
        }

        public override bool CanExecuteSkill(GenericSkill skillSlot)
        {
            return false;
        }
    }
}
