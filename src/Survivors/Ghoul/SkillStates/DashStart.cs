/*
 * Lunges along the aim direction for 0.35 s, at a speed falling from 14 to 4 times move speed.
 * Each tick it fires a zero-damage stun overlap on the FrenzyGroup hitbox. The first body struck
 * stops the lunge and hands off to DashAttack with that body as its target; if nothing is hit by
 * the end, the state returns to main. A dust effect spawns at the model's DashDust child on entry.
 */
using EntityStates;
using RoR2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class DashStart : BaseSkillState
    {
        public static float initialDashSpeed = 14f;
        public static float finalDashSpeed = 4f;
        public static float baseDuration = 0.35f;

        public GameObject dustInstance;

        private float duration;
        private float moveSpeed;
        private Vector3 moveDir;

        private OverlapAttack overlapAttack;
        private List<HurtBox> overlapAttackHits = new List<HurtBox>();
        private BullseyeSearch bullseyeSearch;

        public override void OnEnter()
        {
            base.OnEnter();

            // Fixed length; attack speed does not shorten the lunge.
            duration = baseDuration;

            PlayAnimation("FullBody, Override", "Feral_Dash", "Special.PlaybackRate", duration, 0);
            Util.PlaySound("Play_Ghoul_Dash_Woosh", gameObject);

            RecalculateMoveSpeed();

            // Direction is taken once on entry; steering during the lunge does not change it.
            moveDir = GetAimRay().direction;

            bullseyeSearch = new BullseyeSearch();

            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            if (modelTransform)
            {
                hitBoxGroup = System.Array.Find(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup hitboxGroup) => hitboxGroup.groupName == "FrenzyGroup");
            }

            // Deals no damage and serves to find a target, carrying Stun1s as its damage type.
            overlapAttack = new OverlapAttack
            {
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                damage = 0f,
                isCrit = RollCrit(),
                hitBoxGroup = hitBoxGroup,
                damageType = DamageType.Stun1s
            };

            dustInstance = Object.Instantiate(GhoulAssets.dashEffect, GetModelChildLocator().FindChild("DashDust").position, GetModelChildLocator().FindChild("DashDust").rotation);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            RecalculateMoveSpeed();

            characterMotor.velocity = moveDir * moveSpeed;

            CharacterBody hit = FireOverlap();

            if(hit != null)
            {
                // Stopped before the hand-off, so DashAttack starts from rest.
                characterMotor.velocity = Vector3.zero;
                outer.SetNextState(new DashAttack { targetBody = hit });
                return;
            }

            if (fixedAge >= duration)
            {
                outer.SetNextStateToMain();
            }
        }

        private void RecalculateMoveSpeed()
        {
            // Halfway through (fixedAge 0.175) at move speed 7: Lerp(14, 4, 0.5) = 9, times 7 =
            // 63.
            moveSpeed = Mathf.Lerp(initialDashSpeed, finalDashSpeed, fixedAge / duration) * moveSpeedStat;
        }

        public override void OnExit()
        {
            // Clears a tendril flag that TentacleStrike and TentacleSweep also set.
            GetModelAnimator().SetBool("RotateTendrils", false);

            base.OnExit();
        }

        private CharacterBody FireOverlap()
        {
            overlapAttackHits.Clear();
            // The list is cleared first, so index 0 is a hit from this tick. A hurt box with no
            // health component yields null and the dash goes on.
            if (overlapAttack.Fire(overlapAttackHits))
            {
                if(overlapAttackHits.Count > 0)
                {
                    return overlapAttackHits[0].healthComponent?.body;
                }
            }
            return null;
        }
    }
}
