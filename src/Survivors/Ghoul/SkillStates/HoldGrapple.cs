/*
 * Pulls the Ghoul toward a fixed latch point while the secondary button stays held. Pull speed
 * along the line to the point and forward speed along the aim direction both scale with move speed
 * and change over a 3-second window. On the authority, each FixedUpdate recomputes direction and
 * distance, feeds the animator, sets velocity and checks three exits: button released after a
 * short minimum, arrival within minDistance, or timeout. When entered enraged, it also swings a
 * bleed-inflicting overlap attack every tick. latchPos and enraged must be set by the creating
 * state before OnEnter runs.
 */
using EntityStates;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class HoldGrapple : BaseSkillState
    {
        private float speedCoefficient = 1f;
        internal bool enraged;

        public Vector3 latchPos { get; set; }
        public static float baseDuration = 3f;
        public static float delay = 0.2f;
        public static float initialPullSpeed = 3.5f;
        public static float finalPullSpeed = 4.75f;
        public static float initialForwardSpeed = 6f;
        public static float finalForwardSpeed = 1.5f;

        public static float moveSpeedCoefficient = 5f;
        public static float enragedSpeedMulti = 1.05f;

        private float distance;
        private float angle;
        private float clampedAngle;
        public static float minDistance = 3f;
        
        private float pullSpeed;
        private float forwardSpeed;
        private float duration;
        private Vector3 travelDir;
        private Vector3 forwardDir;
        private float clampedSpeed;
        private uint loopSFX;
        private bool sfxStarted;

        private OverlapAttack overlapAttack;
        public static float dodgeFOV = global::EntityStates.Commando.DodgeState.dodgeFOV;
        
        public override void OnEnter()
        {
            base.OnEnter();
            if (base.isAuthority)
            {
                base.characterMotor.Motor.ForceUnground(0.1f);
                
                Util.PlaySound("Play_Ghoul_Tendril_Grow", gameObject);

                // duration must be set before the speed recalculations, which divide fixedAge by
                // it.
                duration = baseDuration;

                this.RecalculateReelDirection();
                this.RecalculateForwardDirection();
                RecalDist();

                //start anim
                base.GetModelAnimator().SetBool("RotateTendrils", true);
                base.GetModelAnimator().SetBool("isGrappling", true);
                base.PlayAnimation("Fullbody, Override", "Grappling");
                base.PlayAnimation("TentaclePitch, Additive", "TentaclePitch");
                base.PlayAnimation("TentaclesDown, Override", "GrapplingTentacles");

                // Move speed adds a bonus only above 10.2. For example, 7 gives a factor of 0 and
                // clampedSpeed 10.15, while 15 gives 15 / 5 = 3 and clampedSpeed 13.15.
                var factor = moveSpeedStat / moveSpeedCoefficient;
                if (moveSpeedStat <= 10.2f)
                {
                    factor = 0;
                }
                clampedSpeed = 10.15f + factor;
               

                if (enraged)
                {
                    speedCoefficient = enragedSpeedMulti;
                    HitBoxGroup hitBoxGroup = null;
                    Transform modelTransform = base.GetModelTransform();
                    if (modelTransform)
                    {
                        // This picks the hitbox group named "GrappleGroup". If none exists,
                        // hitBoxGroup stays null.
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
                    // The crit roll happens once per grapple. A crit swaps BleedOnHit for
                    // SuperBleedOnCrit for every hit of this attack.
                    if (this.overlapAttack.isCrit)
                    {
                        this.overlapAttack.damageType = DamageType.Generic | DamageType.SuperBleedOnCrit;
                    }
                
                }
                else
                {
                    speedCoefficient = 1f;
                }

                // Speeds are computed only after clampedSpeed and speedCoefficient are final,
                // since both multiply into them.
                this.RecalculatePullSpeed();
                this.RecalculateForwardSpeed();


            }
        }

        public override void OnExit()
        {
            // -1 clears the override set each tick in FixedUpdate.
            if (cameraTargetParams) cameraTargetParams.fovOverride = -1f;

            base.GetModelAnimator().SetBool("RotateTendrils", false);
            base.GetModelAnimator().SetBool("isGrappling", false);
            base.GetModelAnimator().SetFloat("aimPitchCached", 0.5f); //return to normal "animation"
            // loopSFX holds the id returned when the woosh loop started after the delay.
            AkSoundEngine.StopPlayingID(loopSFX);
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            if (base.isAuthority)
            {
                base.FixedUpdate();
                this.RecalculateReelDirection();
                this.RecalculateForwardDirection();
                RecalDist();

                if (enraged)
                {
                    this.overlapAttack.Fire(null);
                }


                // The field of view narrows from the dodge FOV to 60 across the full 3-second
                // duration.
                if (cameraTargetParams) cameraTargetParams.fovOverride = Mathf.Lerp(HoldGrapple.dodgeFOV, 60f, base.fixedAge / duration);


                if (characterDirection) characterDirection.forward = travelDir;
               
                // For the first 0.2 seconds no velocity is written, so only the forced unground
                // moves the body.
                if (base.fixedAge > HoldGrapple.delay)
                {
                    // Velocity uses the speeds from the previous recalculation. At fixedAge 1.5
                    // with clampedSpeed 10.15 and coefficient 1, pull is 10.15 × 4.125 ≈ 41.9
                    // toward the latch and forward is 10.15 × 3.75 ≈ 38.1 along the aim.
                    base.characterMotor.velocity = travelDir.normalized * this.pullSpeed + forwardDir * this.forwardSpeed;
                    this.RecalculateForwardSpeed();
                    this.RecalculatePullSpeed();
                    if (!sfxStarted)
                    {
                        sfxStarted = true;
                        loopSFX = Util.PlaySound("Play_Ghoul_Grapple_Woosh_Loop", gameObject);
                    }
                }

                // Releasing the button only ends the state once 0.45 seconds have passed, so a
                // quick release still gives a short pull.
                if (!this.ShouldKeepChargingAuthority() && base.fixedAge >= 0.25f + HoldGrapple.delay)
                {
                    base.outer.SetNextStateToMain();
                    return;
                }

                // Distance is measured from the body's core position, as computed in RecalDist.
                if (distance <= minDistance)
                {
                    base.outer.SetNextStateToMain();
                    return;
                }

                if (base.fixedAge >= duration)
                {
                    base.outer.SetNextStateToMain();
                    return;
                }
            }
        }

        private void RecalculateReelDirection()
        {
            travelDir = latchPos - base.transform.position;
        }

        private void RecalculateForwardDirection()
        {
            forwardDir = GetAimRay().direction.normalized;
        }

        private void RecalculatePullSpeed()
        {
            // The t value runs 0 to 1 over duration, so pull speed grows from 3.5 to 4.75 times
            // clampedSpeed.
            this.pullSpeed = clampedSpeed * speedCoefficient * Mathf.Lerp(initialPullSpeed, finalPullSpeed, base.fixedAge / this.duration);
        }
        private void RecalculateForwardSpeed()
        {
            // Forward speed shrinks from 6 to 1.5 times clampedSpeed, so aim steering dominates
            // early and the pull dominates late.
            this.forwardSpeed = clampedSpeed * speedCoefficient * Mathf.Lerp(initialForwardSpeed, finalForwardSpeed, base.fixedAge / this.duration);
        }

        private void RecalDist()
        {
            distance = Vector3.Distance(base.characterBody.corePosition, latchPos);
            angle = latchPos.y - base.characterBody.corePosition.y;
            // This maps the vertical offset to 0..1 for the animator. An offset of +grappleRange
            // gives 1, level gives 0.5, and −grappleRange gives 0.
            clampedAngle = (angle / GhoulStaticValues.grappleRange) / 2 + 0.5f;
            base.GetModelAnimator().SetFloat("aimPitchCached", clampedAngle);
            base.GetModelAnimator().SetFloat("TendrilDistance", distance);
        }

        protected virtual bool ShouldKeepChargingAuthority()
        {
            return base.inputBank.skill2.down;
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Frozen priority means only interrupts at that level or higher can cut the grapple
            // short.
            return InterruptPriority.Frozen;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // Both directions are sent so other clients get the values the authority computed.
            writer.Write(this.travelDir);
            writer.Write(this.forwardDir);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.travelDir = reader.ReadVector3();
            this.forwardDir = reader.ReadVector3();
        }
    }
}
