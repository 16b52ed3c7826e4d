/*
 * Throws a fan of spike projectiles after briefly lifting the character. Until fireDelay, each
 * tick ungrounds the character and pushes it upward. From then on, the authority fires the fan
 * once and shoves the character backward. The state returns to main when duration ends, and both
 * timings shrink as attack speed rises.
 */
using EntityStates;
using GhoulMod.Modules;
using EntityStates.ImpMonster;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using GhoulMod.Survivors.Ghoul.Components;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class ShootImpSpike : GhoulBaseSkillState
    {
        public static float BaseDuration = 0.7f;
        public static float BaseDelayPercent = 0.3f;
        /// <summary>
        /// This value is negative, so applying it along forward pushes the character backward as
        /// the fan fires.
        /// </summary>
        public static float selfForce = -18f;
        public static float forceMagnitude = 16f;
        public static float damageCoefficient = GhoulStaticValues.impSpikeDamageCoefficient;
        public static float projectileSpeed = 55f;
        public static float projectileSpeedPerProjectile = 20f;
        public static float upwardSpeed = 25f;
        public static GameObject projectilePrefab = GhoulAssets.impSpikePrefab;
        public static int projectileCount = 6;
        public static float projectileYawSpread = 16f;

        public string attackSoundString = "";
        private float duration;
        private float fireDelay;

        private bool hasFired;

        public override void OnEnter()
        {
            this.duration = ShootImpSpike.BaseDuration / this.attackSpeedStat;
            // BaseDelayPercent is below 1, which keeps fireDelay inside duration. At attack speed
            // 1, the spikes leave at 0.21 s of a 0.7 s state.
            this.fireDelay = this.duration * ShootImpSpike.BaseDelayPercent;
            base.OnEnter();
            base.PlayAnimation("Gesture, Override", "ThrowBomb", "ThrowBomb.playbackRate", this.duration, 0f);
        }

        private void FireSpikeFan(Ray aimRay)
        {

            Util.PlaySound(this.attackSoundString, base.gameObject);
            // FireSpikeFan is called on every tick after fireDelay. hasFired limits the
            // projectiles and recoil to the first call, while the sound call above runs each time.
            if (base.isAuthority && !hasFired)
            {
                hasFired = true;
                Vector3 direction = base.characterDirection.forward;
                if (base.characterMotor)
                {
                    base.characterMotor.ApplyForce(direction * ShootImpSpike.selfForce, true, false);
                }
                for (int i = 0; i < ShootImpSpike.projectileCount; i++)
                {
                    // Yaw is (projectileCount / 2 - i) * spread, and speed grows with i. For 6
                    // spikes at 16 degrees, the yaws are 48, 32, 16, 0, -16 and -32, and the
                    // speeds run from 55 to 155 in steps of 20, so the fan is not centred on the
                    // aim.
                    FireSpikeAuthority(aimRay, 0f, (ShootImpSpike.projectileCount / 2f - i) * ShootImpSpike.projectileYawSpread, ShootImpSpike.projectileSpeed + ShootImpSpike.projectileSpeedPerProjectile * i);
                }
            }
        }
        private void FireSpikeAuthority(Ray aimRay, float bonusPitch, float bonusYaw, float speed)
        {
            Vector3 forward = Util.ApplySpread(aimRay.direction, 0f, 0f, 1f, 1f, bonusYaw, bonusPitch);
            // Each spike deals damageStat times damageCoefficient, and crit is rolled separately
            // for each one.
            ProjectileManager.instance.FireProjectileWithoutDamageType(ShootImpSpike.projectilePrefab, aimRay.origin, Util.QuaternionSafeLookRotation(forward), base.gameObject, damageStat*ShootImpSpike.damageCoefficient, 0f, Util.CheckRoll(this.critStat, base.characterBody.master), DamageColorIndex.Default, null, speed);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.fixedAge >= this.fireDelay)
            {
                FireSpikeFan(GetAimRay());
            }
            else
            {
                // Ungrounding for 0.1 s on every tick stops ground snapping from cancelling the
                // upward force.
                base.characterMotor.Motor.ForceUnground(0.1f);
                base.characterMotor.ApplyForce((base.transform.up * ShootImpSpike.upwardSpeed), true, false);
            }
            if (base.fixedAge >= this.duration)
            {
                this.outer.SetNextStateToMain();
            }
        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return EntityStates.InterruptPriority.Skill;
        }
    }
}
