/*
 * States that move the ghoul into and out of its enraged form. EnrageTransitionIn plays a
 * transition scaled by attack speed, marks the weapon component enraged, grants hidden
 * invincibility and roars after a skin-dependent delay. On exit it raises the enraged body layer
 * and puts Contextual overrides on primary, utility and special. EnrageTransitionOut clears rage
 * and the enraged flag and removes those overrides. On exit it restores the body layer, the
 * overlay and stun and freeze. Both states hand control back to the main state.
 */
using EntityStates;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using RoR2.Skills;
using System;
using UnityEngine;
using static RoR2.GenericSkill;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class EnrageTransitionIn : GhoulTransitionMainBase
    {
        public float baseDuration = 2.5f;
        private float duration;
        private GhoulWeaponComponent wep;
        private bool hasPlayed = false;
        private float roarDelay;
        public override void OnEnter()
        {
            // A higher attack speed shortens the whole transition; at attack speed 1.25 the 2.5 s
            // base becomes 2 s.
            duration = baseDuration / attackSpeedStat;
            PlayAnimation("TentaclesUp, Override", "Empty", "", duration, 0f);
            PlayAnimation("TentaclesDown, Override", "Empty", "", duration, 0f);
            if (isSkinKaneki)
            {
                PlayAnimation("Gesture, Override", "EnrageTransitionKaneki", "", duration, 0f);
                PlayAnimation("TentaclesUp, Override", "EnrageTransitionKaneki", "", duration, 0f);
                PlayAnimation("TentaclesDown, Override", "EnrageTransitionKaneki", "", duration, 0f);
                // The roar delay is in seconds of fixedAge and, unlike duration, is not divided by
                // attack speed.
                roarDelay = 0.9f;
            }
            else
            {
                PlayAnimation("Gesture, Override", "EnrageTransition", "", duration, 0f);
                PlayAnimation("TentaclesUp, Override", "EnrageTransition", "", duration, 0f);
                PlayAnimation("TentaclesDown, Override", "EnrageTransition", "", duration, 0f);
                roarDelay = 1.3f;
            }
            base.OnEnter();
            wep = GetComponent<GhoulWeaponComponent>();
            wep.isEnraged = true;
            // Invincibility lasts one second past the transition, so 3.5 s at attack speed 1.
            characterBody.AddTimedBuff(LegacyResourcesAPI.Load<BuffDef>("BuffDefs/HiddenInvincibility"), duration + 1f);
            Util.PlaySound("Play_Ghoul_Tendril_Grow", base.gameObject);
        }

        public void Roar()
        {
            hasPlayed = true;
            if (isSkinKaneki) Util.PlaySound("Play_Ghoul_Kaneki_Roar", base.gameObject);
            else Util.PlaySound("Play_Ghoul_Roar", base.gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.isAuthority)
            {
                // hasPlayed limits the roar to a single play, and only the authority triggers it.
                if (base.fixedAge > roarDelay && !hasPlayed)
                {
                    Roar();
                }
                if (fixedAge >= duration)
                {
                    wep.isEnraged = true;
                    outer.SetNextStateToMain();
                    return;
                };
            }
        }
        public override void OnExit()
        {
            // Done in OnExit, so the enraged pose and overrides apply however the state ends.
            GetModelAnimator().SetLayerWeight(GetModelAnimator().GetLayerIndex("Body, Enraged"), 1f);

            skillLocator.primary.SetSkillOverride(skillLocator, GhoulSurvivor.tendrilSlapDef, SkillOverridePriority.Contextual);

            // The utility override depends on the equipped skill: names containing ALT get the
            // point slam and all others get the spin.
            if (!skillLocator.utility.skillNameToken.Contains("ALT")) { skillLocator.utility.SetSkillOverride(skillLocator, GhoulSurvivor.spinSkillDef, SkillOverridePriority.Contextual); }
            else { skillLocator.utility.SetSkillOverride(skillLocator, GhoulSurvivor.pointSlamSkillDef, SkillOverridePriority.Contextual); }

            // Special works the same way: HUNGRY skills get binge and all others get slam.
            if (!skillLocator.special.skillNameToken.Contains("HUNGRY")) { skillLocator.special.SetSkillOverride(skillLocator, GhoulSurvivor.slamSkillDef, SkillOverridePriority.Contextual); }
            else { skillLocator.special.SetSkillOverride(skillLocator, GhoulSurvivor.bingeSkillDef, SkillOverridePriority.Contextual); }

            GetComponent<SetStateOnHurt>().canBeStunned = false;
            GetComponent<SetStateOnHurt>().canBeFrozen = false;

            // An infinite overlay stays until EnrageTransitionOut calls RemoveOverlay.
            wep.EnrageOverlay(Mathf.Infinity);
            base.OnExit();

        }

        /// <summary>
        /// No skill can start while the transition plays.
        /// </summary>
        public override bool CanExecuteSkill(GenericSkill skillSlot)
        {
            return false;
        }
    }
    public class EnrageTransitionOut : EntityStates.GenericCharacterMain
    {
        private GhoulWeaponComponent wep;

        public override void OnEnter()
        {
            base.OnEnter();
            wep = GetComponent<GhoulWeaponComponent>();
            // Rage goes back to 0 together with the enraged flag.
            wep.isEnraged = false;
            wep.rageValue = 0;

            skillLocator.primary.UnsetSkillOverride(skillLocator, GhoulSurvivor.tendrilSlapDef, SkillOverridePriority.Contextual);

            skillLocator.utility.UnsetSkillOverride(skillLocator, GhoulSurvivor.spinSkillDef, SkillOverridePriority.Contextual);

            skillLocator.special.UnsetSkillOverride(skillLocator, GhoulSurvivor.slamSkillDef, SkillOverridePriority.Contextual);

            // The point slam and binge overrides are removed only if the current skill name shows
            // that one is active; the other three are unset in every case.
            if (skillLocator.utility.skillNameToken.Contains("DEVOUR"))
            {
                skillLocator.utility.UnsetSkillOverride(skillLocator, GhoulSurvivor.pointSlamSkillDef, SkillOverridePriority.Contextual);
            }
            if (skillLocator.special.skillNameToken.Contains("BINGE"))
            {
                skillLocator.special.UnsetSkillOverride(skillLocator, GhoulSurvivor.bingeSkillDef, SkillOverridePriority.Contextual);
            }

            // All the work happens in OnEnter, and the state leaves for main at once, so OnExit
            // runs straight after.
            outer.SetNextStateToMain();
        }
        public override void OnExit()
        {
            GetModelAnimator().SetLayerWeight(GetModelAnimator().GetLayerIndex("Body, Enraged"), 0f);

            Util.PlaySound("Play_Ghoul_Tendril_Shrink", base.gameObject);
            wep.RemoveOverlay();
            characterBody.isSprinting = false;
            GetComponent<SetStateOnHurt>().canBeStunned = true;
            GetComponent<SetStateOnHurt>().canBeFrozen = true;
            base.OnExit();

        }
    }

    public class EvolveTransitionState : GhoulBaseSkillState
    {
        public override void OnEnter()
        {
            base.OnEnter();
        }
        public override void OnExit()
        {
            base.OnExit();

        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
        }

    }
}
