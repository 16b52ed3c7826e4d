/*
 * Pulls the character toward the closest point on target's collider while an overlap attack on the
 * GrappleGroup hitboxes hits enemies along the way. Each tick it rebuilds pull speed, direction
 * and distance, fires the attack, turns the character to face the pull and sets its velocity. It
 * returns to main once within minDistance of that point. target must be set before entry, because
 * every step reads its Collider. Animator values for tendril distance and aim pitch are refreshed
 * each tick and reset on exit.
 */
using EntityStates;
using RoR2;
using GhoulMod.Modules.BaseStates;
using UnityEngine;
using UnityEngine.Networking;
using static GhoulMod.Modules.Helpers;
using KinematicCharacterController;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class EnragedGrapple : BaseSkillState
    {
        public static float initialPullSpeed = 6f;
        /// <summary>
        /// Pull speed rises from initialPullSpeed to finalPullSpeed over the first second, and both
        /// are multiples of moveSpeedStat.
        /// </summary>
        public static float finalPullSpeed = 12f;
        public static float minDistance = 2.75f;
        public UnityEngine.GameObject target { get; set; }
        private float pullSpeed;
        private Vector3 travelDir;
        private float distance;
        private float angle;
        private float clampedAngle;
        public float adjustedDistance;
        private OverlapAttack overlapAttack;

        public override void OnEnter()
        {
            base.OnEnter();
            if (base.isAuthority)
            {
                // Ungrounding lets the pull lift the character off the floor straight away.
                characterMotor.Motor.ForceUnground(0.1f);
                RecalDist();

                GetModelAnimator().SetBool("RotateTendrils", true);
                GetModelAnimator().SetBool("isGrappling", true);

                PlayAnimation("Fullbody, Override", "Grappling");
                PlayAnimation("TentaclePitch, Additive", "TentaclePitch");
                PlayAnimation("TentaclesDown, Override", "GrapplingTentacles");
                PlayAnimation("TentaclesUp, Override", "Feral_Binge_Reworked");
                RecalculatePullSpeed();
                RecalculateTravelDirection();
                TransitionDistance();

                HitBoxGroup hitBoxGroup = null;
                Transform modelTransform = GetModelTransform();
                if (modelTransform)
                {
                    hitBoxGroup = System.Array.Find(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup hitboxGroup) => hitboxGroup.groupName == "GrappleGroup");
                }
                // The attack is built once, with crit rolled on entry. A crit swaps plain bleed
                // for super bleed on crit.
                overlapAttack = new OverlapAttack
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
                    damageType = DamageType.BleedOnHit
                };
                if (overlapAttack.isCrit) overlapAttack.damageType = DamageType.SuperBleedOnCrit;
                

            }
        }
        public override void OnExit()
        {
            GetModelAnimator().SetBool("RotateTendrils", false);
            GetModelAnimator().SetBool("isGrappling", false);
            // 0.5 is the midpoint of the pitch range that RecalDist writes, so the aim pose
            // returns to level.
            GetModelAnimator().SetFloat("aimPitchCached", 0.5f);

            base.OnExit();
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!base.isAuthority) return;
            RecalculatePullSpeed();
            RecalculateTravelDirection();
            RecalDist();
            overlapAttack.Fire();
            if (base.characterDirection) base.characterDirection.forward = travelDir;
            // travelDir is normalized, so how fast the character moves depends only on pullSpeed
            // and not on how far away the target is.
            base.characterMotor.velocity = travelDir.normalized * pullSpeed;
            // This check measures from transform.position, while RecalDist measures from
            // corePosition. The TendrilDistance shown to the animator can therefore differ from
            // the exit distance.
            if (Vector3.Distance(target.GetComponent<Collider>().ClosestPoint(base.transform.position), base.transform.position) <= minDistance)
            {
                outer.SetNextStateToMain();
            }
        }
        private void RecalDist()
        {
            distance = Vector3.Distance(base.characterBody.corePosition, target.GetComponent<Collider>().ClosestPoint(base.transform.position));
            angle = target.GetComponent<Collider>().ClosestPoint(base.transform.position).y - base.characterBody.corePosition.y;
            // Maps the vertical offset to an animator value: +58 gives 1, 0 gives 0.5 and -58
            // gives 0, and a target 29 units above gives 0.75. Nothing clamps it, so larger
            // offsets fall outside 0..1.
            clampedAngle = angle / GhoulStaticValues.grappleRange / 2f +.5f;
            GetModelAnimator().SetFloat("aimPitchCached", clampedAngle);
            GetModelAnimator().SetFloat("TendrilDistance", distance);
        }
        private void RecalculateTravelDirection()
        {
            travelDir = (target.GetComponent<Collider>().ClosestPoint(base.transform.position) - base.transform.position);
        }
        private void RecalculatePullSpeed()
        {
            // fixedAge is used directly as the Lerp fraction. With moveSpeedStat 7, the speed is
            // 42 on entry, 63 at 0.5 s and 84 from 1 s on.
            pullSpeed = this.moveSpeedStat * Mathf.Lerp(initialPullSpeed, finalPullSpeed, fixedAge); 
        }
        private void TransitionDistance()
        {

        }
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }
}
