/*
 * The air phase of the enraged launch, built on the normal character controller. On entry, a thin
 * spherecast from the body's core along the aim looks for world geometry up to 150 units away. A
 * hit spawns the slam indicator there, turned to the surface normal; without a hit, the authority
 * returns to main on the next tick. While the utility key is held, up to maxDuration, the
 * indicator follows the aim and the character hovers with ordinary movement. Release or timeout
 * starts the pull: movement input stops and velocity points at the indicator. The state ends when
 * the body reaches stable ground or comes within 2 units. Skills are blocked throughout.
 */
using System;
using EntityStates;
using RoR2;
using UnityEngine;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class EnragedLaunchAir : GenericCharacterMain
    {
        public float maxDuration = 3f;
        public GameObject indicatorPrefab = GhoulAssets.altSlamIndicator;
        private GameObject indicatorInstance;
        public static float initialPullSpeed = 10f;
        public static float finalPullSpeed = 4f;

        public const float range = 150f;
        private float distance;
        private float angle;
        private float clampedAngle;
        private bool slamNextFrame;
        private bool hasStartedPull;
        private float pullSpeed;

        Ray aimRay;
        float angleFromDown;

        public override void OnEnter()
        {
            // Cast from corePosition rather than from the aim ray's own origin.
            aimRay = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            angleFromDown = Vector3.Angle(Vector3.down, aimRay.direction);

            // Unlike UpdateIndicator, this first cast has no angle limit.
            if (Util.CharacterSpherecast(base.gameObject, aimRay, 0.35f, out var hitInfo2, range, LayerIndex.world.mask, QueryTriggerInteraction.Collide))
            {
                indicatorInstance = UnityEngine.Object.Instantiate(indicatorPrefab, hitInfo2.collider.ClosestPointOnBounds(hitInfo2.point), Quaternion.FromToRotation(Vector3.up, hitInfo2.normal));

                UpdateIndicator();
                UpdateTentacles();
                RecalculatePullSpeed();

                Util.PlaySound("Play_Ghoul_Tendril_Grow", base.gameObject);

                this.GetModelAnimator().SetBool("RotateTendrils", true);
                this.GetModelAnimator().SetBool("isGrappling", true);

                base.PlayAnimation("TentaclePitch, Additive", "TentaclePitch");
                base.PlayAnimation("TentaclesDown, Override", "GrapplingTentacles");
            }

            base.OnEnter();
        }

        public override void Update()
        {
            base.Update();

            // The indicator follows the aim only while airborne and before the pull starts.
            if (!base.characterMotor.isGrounded && !hasStartedPull && indicatorInstance)
            {
                UpdateIndicator();
            }

            // Runs every frame, so distance is fresh for the 2-unit end check in FixedUpdate.
            if (indicatorInstance) UpdateTentacles();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (base.isAuthority && base.characterMotor)
            {
                if (indicatorInstance)
                {
                    RecalculatePullSpeed();

                    // hasStartedPull latches. Once set it never clears, so pressing the key again
                    // does not resume hovering.
                    if (base.fixedAge >= this.maxDuration || !KeyIsDown())
                    {
                        hasStartedPull = true;
                    }

                    if (hasStartedPull)
                    {
                        base.characterMotor.velocity = (indicatorInstance.transform.position - base.characterBody.corePosition).normalized * pullSpeed;
                    } else
                    {
                        // Only vertical velocity is pinned to 2. Horizontal motion is left to the
                        // movement handling that runs before the pull.
                        base.characterMotor.velocity.y = 2f;
                    }

                    if (slamNextFrame || base.characterMotor.Motor.GroundingStatus.IsStableOnGround || distance <= 2f)
                    {
                        outer.SetNextStateToMain();

                    }

                    
                }
                else
                {
                    outer.SetNextStateToMain();
                }

                
            }
        }

        public override void OnExit()
        {
            this.GetModelAnimator().SetBool("RotateTendrils", false);
            this.GetModelAnimator().SetBool("isGrappling", false);
            this.GetModelAnimator().SetFloat("aimPitchCached", 0.5f);
            if (indicatorInstance) EntityState.Destroy(indicatorInstance);
            base.OnExit();
            
        }

        private void UpdateTentacles()
        {
            distance = Vector3.Distance(base.characterBody.corePosition, indicatorInstance.transform.position);
            angle = indicatorInstance.transform.position.y - base.characterBody.corePosition.y;
            // The same 0–1 pitch mapping as the grapple, but over 150. An indicator 75 units above
            // gives 0.75, and one 150 units below gives 0.
            clampedAngle = ((angle / range) / 2) + 0.5f;
            this.GetModelAnimator().SetFloat("aimPitchCached", clampedAngle);
            this.GetModelAnimator().SetFloat("TendrilDistance", distance);
        }

        public override void HandleMovements()
        {
            // Movement input applies only before the pull. Afterwards, velocity comes from
            // FixedUpdate alone.
            if (!hasStartedPull)
            {
                base.HandleMovements();
            }
        }

        void RecalculatePullSpeed()
        {
            // fixedAge itself is the blend factor, clamped to 0–1. At move speed 7 the pull is 70
            // at entry, 49 at 0.5 s and 28 from 1 s on. Time counts from entering this state, not
            // from the start of the pull.
            pullSpeed = moveSpeedStat * Mathf.Lerp(initialPullSpeed, finalPullSpeed, base.fixedAge);
        }

        public void UpdateIndicator()
        {
            aimRay = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            angleFromDown = Vector3.Angle(Vector3.down, aimRay.direction);

            // An angle from straight down of at most 120 means no more than 30 degrees above
            // horizontal. Aiming higher, or getting no hit, leaves the indicator where it was.
            if (Util.CharacterSpherecast(base.gameObject, aimRay, 0.35f, out var hitInfo2, range, LayerIndex.world.mask, QueryTriggerInteraction.Collide) && angleFromDown <= 120f)
            {
                this.indicatorInstance.transform.position = hitInfo2.collider.ClosestPointOnBounds(hitInfo2.point);
                this.indicatorInstance.transform.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo2.normal);
            }
        }

        protected bool KeyIsDown()
        {
            return base.inputBank.skill3.down;
        }

        private void OnMovementHit(ref CharacterMotor.MovementHitInfo movementHitInfo)
        {
            // Marks the state to end on the next authority tick, and plays the slam crossfade and
            // sound.
            this.slamNextFrame = true;
            base.PlayCrossfade("FullBody, Override", "SlamAttack", 0.35f);

            Util.PlaySound("Play_Ghoul_Slam_SFX", base.gameObject);
        }

        public override bool CanExecuteSkill(GenericSkill skillSlot)
        {
            // Blocks every skill slot while this state runs.
            return false;
        }
    }
}
