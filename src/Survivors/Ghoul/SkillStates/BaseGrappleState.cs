/*
 * Pulls the character toward a point found by spherecasting along the aim, mixing a reel toward
 * that point with a push along the current aim. OnEnter picks the latch point, spends one
 * secondary stock on the authority and sets the speed base. Each authority tick then recomputes
 * direction and distance, following a latched body if there is one, and drives velocity once a
 * short delay has passed. The state ends when the hold input is released after half a second, or
 * when within minDistance, which first calls OnTargetReached. The reel and forward directions
 * travel with the serialized state.
 */
using EntityStates;
using EntityStates.Commando;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class BaseGrappleState : BaseSkillState
    {
        /// <summary>
        /// Exactly Vector3.zero means no latch point was found, and OnEnter then returns to the
        /// main state.
        /// </summary>
        public Vector3 latchPos { get; set; }
        /// <summary>
        /// Set only when the aim hits a non-champion body; while it exists, latchPos is moved to it
        /// every tick.
        /// </summary>
        public GameObject latchTarget { get; set; }

        /// <summary>
        /// Vector from the character to latchPos, left unnormalized; it is normalized only when
        /// velocity is built.
        /// </summary>
        private Vector3 reelDir;
        private Vector3 forwardDir;

        private float duration;

        public static float range = GhoulStaticValues.grappleRange;
        public static float minDistance = 4f;
        /// <summary>
        /// Camera FOV at the start; FixedUpdate lerps from this to 60 over duration.
        /// </summary>
        public static float dodgeFOV = DodgeState.dodgeFOV;

        public static float baseDuration = 3f;
        /// <summary>
        /// Seconds after entry before any velocity is applied and the loop sound starts.
        /// </summary>
        public static float delay = 0.195f;
        /// <summary>
        /// The four speeds below are multipliers on clampedSpeed, lerped over duration: the pull
        /// rises from 2.5 to 3.75 while the aim push falls from 5 to 1.5, so the reel takes over as
        /// the grapple goes on.
        /// </summary>
        public static float initialPullSpeed = 2.5f;
        public static float finalPullSpeed = 3.75f;
        public static float initialForwardSpeed = 5f;
        public static float finalForwardSpeed = 1.5f;

        private float pullSpeed;
        private float forwardSpeed;
        private float clampedSpeed;

        private float distance;
        private float angle;
        private float clampedAngle;

        private uint loopSFX;
        private bool sfxStarted;

        public override void OnEnter()
        {
            // The latch point must be known before the zero check below. This call runs on every
            // peer, not only the authority.
            CanGrappleCheck();

            base.OnEnter();
            if (isAuthority)
            {
                if (latchPos != Vector3.zero)
                {
                    skillLocator.secondary.DeductStock(1);
                }
                else
                {
                    outer.SetNextStateToMain();
                    return;
                }

                this.characterDirection.shouldDirectPitch = true;

                // Forces the motor off the ground so the velocity set later starts the character
                // in the air.
                this.characterMotor.Motor.ForceUnground();

                Util.PlaySound("Play_Ghoul_Tendril_Grow", base.gameObject);

                this.duration = BaseGrappleState.baseDuration;

                this.RecalcDirections();

                RecalDist();

                GetModelAnimator().SetBool("isGrappling", true);
                PlayAnimation("Fullbody, Override", "Grappling");
                PlayAnimation("TentaclesDown, Override", "GrapplingTentacles");

                // Move speed adds a fifth of itself only above 10.2. Speed 7 gives a base of
                // 10.15; speed 15 gives 10.15 + 3 = 13.15.
                float factor = this.moveSpeedStat / 5f;

                if (this.moveSpeedStat <= 10.2f)
                {
                    factor = 0f;
                }

                this.clampedSpeed = 10.15f + factor;

                // Velocity is applied before the speeds are recalculated, so the first applied
                // tick uses these fixedAge-0 values.
                this.RecalculateSpeeds();
            }
        }

        public override void OnExit()
        {
            if (cameraTargetParams) cameraTargetParams.fovOverride = -1f;

            GetModelAnimator().SetBool("isGrappling", false);

            AkSoundEngine.StopPlayingID(this.loopSFX);

            this.characterDirection.shouldDirectPitch = false;

            base.OnExit();
        }

        public override void FixedUpdate()
        {
            if (isAuthority)
            {
                base.FixedUpdate();

                // Follows a moving body. Unity's null check stops following once the object is
                // destroyed, leaving latchPos at its last position.
                if(latchTarget)
                {
                    latchPos = latchTarget.transform.position;
                }

                this.RecalcDirections();
                RecalDist();

                if (base.fixedAge >= BaseGrappleState.delay)
                {
                    // Example at fixedAge 1.5 of 3 with clampedSpeed 10.15: the pull is 10.15 ×
                    // 3.125 ≈ 31.7 toward the latch, plus 10.15 × 3.25 ≈ 33.0 along the aim.
                    this.characterMotor.velocity = this.reelDir.normalized * this.pullSpeed + this.forwardDir * this.forwardSpeed;

                    this.RecalculateSpeeds();

                    if (!this.sfxStarted)
                    {
                        this.sfxStarted = true;

                        this.loopSFX = Util.PlaySound("Play_Ghoul_Grapple_Woosh_Loop", base.gameObject);
                    }
                }

                if (this.characterDirection) this.characterDirection.forward = this.reelDir;

                // Mathf.Lerp clamps t at 1, so past duration the FOV stays at 60.
                if (cameraTargetParams) cameraTargetParams.fovOverride = Mathf.Lerp(BaseGrappleState.dodgeFOV, 60f, base.fixedAge / this.duration);

                // Releasing the hold input ends the grapple, but only after the first half second.
                if (!this.ShouldKeepChargingAuthority() && base.fixedAge > 0.5f)
                {
                    this.outer.SetNextStateToMain();
                    return;
                }

                if (distance <= minDistance)
                {
                    OnTargetReached();
                    this.outer.SetNextStateToMain();
                    return;
                }
            }
        }

        public void CanGrappleCheck()
        {
            // The ray starts at the body's core, not the aim origin, so hits and range are
            // measured from the character.
            Ray aimRay = new Ray(base.characterBody.corePosition, this.GetAimRay().direction);

            // World hits use a thin 0.35 sphere, and latch to the collider-bounds point nearest
            // the hit.
            if (Util.CharacterSpherecast(base.gameObject, aimRay, 0.35f, out RaycastHit rayCastResult, BaseGrappleState.range, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
            {
                this.latchPos = rayCastResult.collider.ClosestPointOnBounds(rayCastResult.point);
            }

            // The wider 1.25 body cast runs second, so a hit on a non-champion body overrides the
            // world point.
            if (Util.CharacterSpherecast(base.gameObject, aimRay, 1.25f, out RaycastHit bodyHit, BaseGrappleState.range, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Ignore))
            {
                if (bodyHit.transform.GetComponent<CharacterBody>() && bodyHit.transform.GetComponent<CharacterBody>().isChampion == false)
                {
                    latchTarget = bodyHit.collider.gameObject;
                    latchPos = latchTarget.transform.position;
                }
            }
        }

        private void RecalcDirections()
        {
            this.reelDir = this.latchPos - base.transform.position;

            this.forwardDir = base.GetAimRay().direction.normalized;
        }

        private void RecalculateSpeeds()
        {
            // fixedAge / duration runs 0 to 1 over the 3 s, and both speeds hold at their final
            // values after that.
            this.pullSpeed = this.clampedSpeed * Mathf.Lerp(BaseGrappleState.initialPullSpeed, BaseGrappleState.finalPullSpeed, base.fixedAge / this.duration);

            this.forwardSpeed = this.clampedSpeed * Mathf.Lerp(BaseGrappleState.initialForwardSpeed, BaseGrappleState.finalForwardSpeed, base.fixedAge / this.duration);
        }

        private void RecalDist()
        {
            // Measured from the core position, while reelDir starts from the transform position;
            // the animator uses it for tendril length.
            distance = Vector3.Distance(characterBody.corePosition, latchPos);

            GetModelAnimator().SetFloat("TendrilDistance", distance);
        }

        /// <summary>
        /// Hook for subclasses, called on the authority just before returning to main when within
        /// minDistance.
        /// </summary>
        public virtual void OnTargetReached()
        {

        }

        /// <summary>
        /// The default hold input is the secondary button; subclasses may use another.
        /// </summary>
        protected virtual bool ShouldKeepChargingAuthority()
        {
            return base.inputBank.skill2.down;
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Frozen;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(this.reelDir);
            writer.Write(this.forwardDir);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.reelDir = reader.ReadVector3();
            this.forwardDir = reader.ReadVector3();
        }
    }
}
