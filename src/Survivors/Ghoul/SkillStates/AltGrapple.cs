/*
 * On the authority, casts a sphere along the aim ray for an enemy body within grapple range. On a
 * hit, the state latches onto that point. After a short delay, each tick pulls the body toward the
 * latch point and also pushes it along the current aim. Over a fixed three seconds the pull speed
 * rises and the forward speed fades. On a miss it switches at once to AltGrappleBounce. Releasing
 * the secondary key after 0.45 seconds switches to AltGrappleFallState, and timing out returns to
 * the main state. Both movement directions are written to and read from network state in matching
 * order.
 */
using EntityStates;
using GhoulMod.Survivors.Ghoul.Components;
using ModdedEntityStates.Ghoul;
using R2API;
using R2API.Networking.Interfaces;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class AltGrapple : GhoulBaseSkillState
    {
        public static float checkRadius = 2f;
        public static float baseDuration = 3f;
        public static float delay = 0.2f;
        public static float initialPullSpeed = 3.5f;
        public static float finalPullSpeed = 4.75f;
        public static float initialForwardSpeed = 4f;
        public static float finalForwardSpeed = 0f;
        /// <summary>
        /// Divisor that turns move speed into the extra speed added to clampedSpeed in OnEnter.
        /// </summary>
        public static float moveSpeedCoefficient = 5f;

        private float speedCoefficient = 1;

        private float distance;
        private float angle;
        private float clampedAngle;

        private float pullSpeed;
        private float forwardSpeed;
        private float duration;
        private Vector3 travelDir;
        private Vector3 forwardDir;
        private float clampedSpeed;

        private uint loopSFX;

        private bool sfxStarted;

        private GhoulWeaponComponent wep;

        /// <summary>
        /// The fixed world point the pull aims at. It is set only when the cast hits and otherwise
        /// keeps its default.
        /// </summary>
        public Vector3 latchPos { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();
            if (base.isAuthority)
            {
                wep = GetComponent<GhoulWeaponComponent>();

                // The cast tests only the enemyBody layer, so terrain never latches, and the
                // radius of checkRadius allows near misses.
                if (Util.CharacterSpherecast(base.gameObject, base.GetAimRay(), checkRadius, out var hitInfo, GhoulStaticValues.grappleRange, LayerIndex.enemyBody.mask, QueryTriggerInteraction.Collide))
                {
                    this.latchPos = hitInfo.point;
                    this.GetModelAnimator().SetBool("RotateTendrils", true);
                    this.GetModelAnimator().SetBool("isGrappling", true);
                    this.PlayAnimation("Fullbody, Override", "Grappling");
                    this.PlayAnimation("TentaclePitch, Additive", "TentaclePitch");
                    this.PlayAnimation("TentaclesDown, Override", "GrapplingTentacles");

                    base.characterMotor.Motor.ForceUnground();

                    Util.PlaySound("Play_Ghoul_Tendril_Grow", base.gameObject);

                    // Duration must be set before the speed recalculations, which divide fixedAge
                    // by it.
                    duration = baseDuration;
                    RecalculatePullSpeed();
                    RecalculateReelDirection();
                    RecalculateForwardDirection();
                    RecalculateForwardSpeed();
                    RecalDist();

                    // Move speed adds speed only above 10.2. At 7 the factor drops to 0, so
                    // clampedSpeed is 10.15. At 15 the factor is 3, giving 13.15.
                    float factor = moveSpeedStat / moveSpeedCoefficient;
                    if (moveSpeedStat <= 10.2f) factor = 0;
                    clampedSpeed = 10.15f + factor;
                }
                else
                {
                    // On a miss it bounces instead, with an end coefficient of 3 in place of the
                    // bounce's default 5.
                    outer.SetState(new AltGrappleBounce { finalSpeedCoefficient = 3 });
                }
            }
        }

        public override void OnExit()
        {
            if (cameraTargetParams) cameraTargetParams.fovOverride = -1f;

            this.GetModelAnimator().SetBool("RotateTendrils", false);
            this.GetModelAnimator().SetBool("isGrappling", false);
            this.GetModelAnimator().SetFloat("aimPitchCached", 0.5f);

            // Stops the woosh loop that FixedUpdate starts on the first moving tick.
            AkSoundEngine.StopPlayingID(loopSFX);

            base.OnExit();
        }

        public override void FixedUpdate()
        {
            // The whole tick, base.FixedUpdate included, runs only on the authority.
            if (base.isAuthority)
            {
                base.FixedUpdate();
                RecalculateReelDirection();
                RecalculateForwardDirection();
                RecalDist();
                if (characterDirection) characterDirection.forward = travelDir;
                if (base.fixedAge > delay)
                {
                    // Velocity is overwritten each tick, not added to. travelDir is normalized
                    // here because it holds the raw offset to latchPos. The speeds are
                    // recalculated after they are applied, so each tick moves with the previous
                    // tick's values. With clampedSpeed 10.15, entry gives a pull of 35.5 and a
                    // forward push of 40.6.
                    characterMotor.velocity = (travelDir.normalized * pullSpeed) + (forwardDir * forwardSpeed);
                    RecalculateForwardSpeed();
                    RecalculatePullSpeed();
                    if(!sfxStarted)
                    {
                        sfxStarted = true;
                        loopSFX = Util.PlaySound("Play_Ghoul_Grapple_Woosh_Loop", base.gameObject);
                    }

                }

                // A release counts only once fixedAge reaches 0.45 s (0.25 plus the 0.2 s delay),
                // so even a quick tap pulls briefly.
                if (!ShouldKeepChargingAuthority() && base.fixedAge >= 0.25f + delay)
                {
                    outer.SetNextState(new AltGrappleFallState());
                    return;
                }

                // A hard stop at duration (3 s), even while the key is held.
                if (base.fixedAge >= this.duration)
                {
                    outer.SetNextStateToMain();
                }

            }
        }

        private void RecalculateReelDirection()
        {
            this.travelDir = this.latchPos - base.transform.position;
        }

        private void RecalculateForwardDirection()
        {
            this.forwardDir = base.GetAimRay().direction.normalized;
        }

        private void RecalculatePullSpeed()
        {
            // Mathf.Lerp clamps its factor, so the pull goes from 3.5 to 4.75 times clampedSpeed
            // over the duration and then holds. With 10.15 that is 35.5 rising to 48.2.
            pullSpeed =   clampedSpeed * speedCoefficient * Mathf.Lerp(initialPullSpeed, finalPullSpeed, base.fixedAge / duration);
        }

        private void RecalculateForwardSpeed()
        {
            // The forward push fades from 4 times clampedSpeed to 0 at duration, so late in the
            // grapple the motion is almost all toward latchPos.
            forwardSpeed =  clampedSpeed * speedCoefficient * Mathf.Lerp(initialForwardSpeed, finalForwardSpeed, base.fixedAge / duration);
        }

        private void RecalDist()
        {
            distance = Vector3.Distance(base.characterBody.corePosition, latchPos);
            angle = latchPos.y - base.characterBody.corePosition.y;
            // Maps the height difference onto 0–1 for the animator. A latch point a full
            // grappleRange above gives 1, a level one gives 0.5, and one a full range below gives
            // 0.
            clampedAngle = ((angle / GhoulStaticValues.grappleRange) / 2f) + 0.5f;
            this.GetModelAnimator().SetFloat("aimPitchCached", clampedAngle);
            this.GetModelAnimator().SetFloat("TendrilDistance", distance);
        }

        protected virtual bool ShouldKeepChargingAuthority()
        {
            // The hold condition is the secondary skill key. Overriding this changes when the fall
            // state starts.
            return base.inputBank.skill2.down;
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            // Other states need at least Vehicle priority to interrupt the grapple.
            return InterruptPriority.Vehicle;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // OnDeserialize reads these back in this exact order. Reordering either side would
            // swap the two vectors.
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
