/*
 * Pulls the Ghoul straight toward a fixed latch point after a short tap of the secondary skill.
 * The pull is faster than HoldGrapple's pull and has no aim steering. On the authority, each
 * FixedUpdate recomputes speed, direction and distance, sets velocity, fires the overlap attack
 * when enraged, and ends on arrival, jump release or a 10-second limit. Update refreshes the
 * animator's distance and pitch every frame. latchPos is sent over the network so other instances
 * can do the same.
 */
using EntityStates;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class TapGrapple : BaseSkillState
    {

        private float speedCoefficient = 1f;
        internal bool enraged;
        public Vector3 latchPos { get; set; }

        public static float initialPullSpeed = 9f;
        public static float finalPullSpeed = 6f;

        public static float minDistance = 3f;

        public static float moveSpeedCoefficient = 4.5f;
        public static float enragedSpeedMulti = 1.15f;
        private float distance;
        private float angle;
        private float clampedAngle;

        private float pullSpeed;
        private Vector3 travelDir;
        private float clampedSpeed;

        private OverlapAttack overlapAttack;

        public override void OnEnter()
        {
            base.OnEnter();
            if (base.isAuthority)
            {
                base.characterMotor.Motor.ForceUnground(0.1f);

                // clampedSpeed is still zero here, so this first pullSpeed is zero. FixedUpdate
                // recomputes it before any velocity is written.
                this.RecalculatePullSpeed();
                this.RecalculateTravelDirection();
                RecalDist();

                //start anim
                base.GetModelAnimator().SetBool("RotateTendrils", true);
                base.GetModelAnimator().SetBool("isGrappling", true);
                base.PlayAnimation("Fullbody, Override", "Grappling");
                base.PlayAnimation("TentaclePitch, Additive", "TentaclePitch");
                base.PlayAnimation("TentaclesDown, Override", "GrapplingTentacles");

                // As in HoldGrapple, move speed counts only above 10.2. For example, 9 gives 8.1,
                // while 13.5 gives 13.5 / 4.5 = 3 and clampedSpeed 11.1.
                var factor = moveSpeedStat / moveSpeedCoefficient;

                Util.PlaySound("Play_Ghoul_Tendril_Grow", gameObject);

                if (moveSpeedStat <= 10.2f)
                {
                    factor = 0;
                }
                clampedSpeed = 8.1f + factor;
                // Otherwise speedCoefficient keeps its field default of 1.
                if (enraged) speedCoefficient = enragedSpeedMulti;

                // The attack is always built, but FixedUpdate only fires it while enraged.
                HitBoxGroup hitBoxGroup = null;
                Transform modelTransform = base.GetModelTransform();
                if (modelTransform)
                {
                    hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup hitboxGroup) => hitboxGroup.groupName == "GrappleGroup");
                }
                this.overlapAttack = new OverlapAttack
                {
                    attacker = base.gameObject,
                    inflictor = base.gameObject,
                    teamIndex = base.GetTeam(),
                    procCoefficient = 3f,
                    damage = GhoulStaticValues.grappleAttackDamageCoefficient * this.damageStat,
                    isCrit = base.RollCrit(),
                    hitBoxGroup = hitBoxGroup,
                    hitEffectPrefab = GhoulAssets.swordHitImpactEffect,
                    impactSound = GhoulAssets.swordHitSoundEvent.index,
                    damageType = DamageType.Generic | DamageType.BleedOnHit
                };
                // One crit roll covers the whole grapple and swaps BleedOnHit for
                // SuperBleedOnCrit.
                if (this.overlapAttack.isCrit)
                {
                    this.overlapAttack.damageType = DamageType.Generic | DamageType.SuperBleedOnCrit;
                }
            }
        }

        public override void OnExit()
        {

            base.GetModelAnimator().SetBool("RotateTendrils", false);
            base.GetModelAnimator().SetBool("isGrappling", false);
            base.GetModelAnimator().SetFloat("aimPitchCached", 0.5f); //return to normal "animation"

            base.OnExit();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.isAuthority)
            {
                RecalculatePullSpeed();
                RecalculateTravelDirection();
                RecalDist();

                if (characterDirection) characterDirection.forward = travelDir;

                if (enraged)
                {
                    this.overlapAttack.Fire(null);
                }

                // With clampedSpeed 8.1 and no enrage, speed starts at 8.1 × 9 = 72.9. Mathf.Lerp
                // clamps its t, so speed reaches 8.1 × 6 = 48.6 at one second and stays there.
                base.characterMotor.velocity = travelDir.normalized * pullSpeed;

                // Arrival is measured from the transform position, not the core position used by
                // RecalDist. Releasing jump cancels the pull early.
                if(Vector3.Distance(latchPos,transform.position) <= minDistance || base.inputBank.jump.justReleased || base.fixedAge >= 10f)
                {
                    base.outer.SetNextStateToMain();
                }
            }
        }

        /// <summary>
        /// This runs every frame on every instance, unlike FixedUpdate's authority-only work, so
        /// the tendril animator parameters stay current everywhere.
        /// </summary>
        public override void Update()
        {
            base.Update();
            RecalDist();
        }

        private void RecalculateTravelDirection()
        {
            travelDir = latchPos - transform.position;
        }

        private void RecalculatePullSpeed()
        {
            // t here is raw fixedAge in seconds, so the 9-to-6 ramp completes after one second.
            pullSpeed = clampedSpeed * speedCoefficient * Mathf.Lerp(initialPullSpeed, finalPullSpeed, base.fixedAge);
        }

        private void RecalDist()
        {
            distance = Vector3.Distance(base.characterBody.corePosition, latchPos);
            angle = latchPos.y - base.characterBody.corePosition.y;
            // This maps the vertical offset to 0..1 for the animator. For example, a latch
            // grappleRange/2 above the core gives 0.75.
            clampedAngle = (angle/GhoulStaticValues.grappleRange)/2+0.5f;
            base.GetModelAnimator().SetFloat("aimPitchCached", clampedAngle);
            base.GetModelAnimator().SetFloat("TendrilDistance", distance);
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Vehicle priority means only interrupts at that level or higher can end the tap pull
            // early.
            return InterruptPriority.Vehicle;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // latchPos is the only synced value, and it is all that Update's RecalDist needs on
            // non-authority instances.
            writer.Write(this.latchPos);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.latchPos = reader.ReadVector3();
        }
    }
}
