/*
 * Runs a held block that buffs the character, stops sprinting and ramps a speed value up from zero
 * while the utility key stays down. When the key is released after a short minimum, or time runs
 * out, the block hands that speed to EnragedSpin as its starting speed. Blocked damage kept on
 * GhoulWeaponComponent is copied into storedDamage each tick and cleared on exit.
 */
using EntityStates;
using EntityStates.Commando.CommandoWeapon;
using EntityStates.ImpMonster;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class BlockStart : BaseSkillState
    {
        /// <summary>
        /// These are seconds. OnEnter multiplies this by attack speed to get maxDuration, so a
        /// higher attack speed stat gives a longer block.
        /// </summary>
        public static float baseDuration = 2f;
        public static float minHoldTime = 0.25f;
        /// <summary>
        /// This is the multiple of moveSpeedStat that speed reaches when the block is held for the
        /// full maxDuration.
        /// </summary>
        public static float maxSpeed = 3.5f;

        private float maxDuration;
        private float speed;
        internal float storedDamage = 0f;

        GhoulWeaponComponent wep;

        public override void OnEnter()
        {
            base.OnEnter();
            maxDuration = baseDuration * attackSpeedStat;
            this.characterBody.SetAimTimer(2f);
            Util.PlaySound("Play_Ghoul_Tendril_Grow", this.gameObject);


            if (NetworkServer.active)
            {
                base.characterBody.AddBuff(GhoulBuffs.blockBuff);
            }
            if (base.characterBody.hasAuthority)
            {
                // wep is only looked up on the authority. Elsewhere it stays null, and the null
                // checks below skip the overlay and the damage reset.
                wep = GetComponent<GhoulWeaponComponent>();
            }
            RecalculateSpeed();

            GetModelAnimator().SetBool("isBlocking", true);
            PlayAnimation("Gesture, Override", "BodyBlock", "Utility.playbackRate", 0.5f/attackSpeedStat, 0f);
            PlayAnimation("TentaclesUp, Override", "Block", "Utility.playbackRate", 0.5f/attackSpeedStat, 0f);
            PlayAnimation("TentaclesDown, Override", "Block", "Utility.playbackRate", 0.5f / attackSpeedStat, 0f);
            if (wep) wep.EnrageOverlay(maxDuration);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if(base.isAuthority)
            {
                base.characterBody.isSprinting = false;
                if (wep) storedDamage = wep.blockedDamage;

                RecalculateSpeed();

                // Releasing the utility key ends the block, but only once minHoldTime has passed.
                if (!ShouldKeepChargingAuthority() && base.fixedAge >= minHoldTime)
                {
                    outer.SetNextState(NextSkill());
                }
                if (base.fixedAge >= maxDuration)
                {
                    outer.SetNextState(NextSkill());
                }

            }
        }
        public virtual EntityState NextSkill()
        {
            return new EnragedSpin { initialSpeed = speed, baseDamageCoefficient = GhoulStaticValues.spinWeakDamageCoefficient };
        }
        public override void OnExit()
        {
            if (NetworkServer.active)
            {
                base.characterBody.RemoveBuff(GhoulBuffs.blockBuff);
            }
            GetModelAnimator().SetBool("isBlocking", false);
            // Clearing the tally makes the next block count from zero.
            if(wep) wep.blockedDamage = 0f;

            base.OnExit();
        }
        private void RecalculateSpeed()
        {
            // Mathf.Lerp clamps its fraction to 0..1. With moveSpeedStat 7, maxDuration 2 and
            // fixedAge 1, speed is 7 * 1.75 = 12.25.
            speed = this.moveSpeedStat * Mathf.Lerp(0f, maxSpeed, base.fixedAge / maxDuration);
        }
        protected virtual bool ShouldKeepChargingAuthority()
        {
            return this.inputBank.skill3.down;
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
