/*
 * A grab-and-throw. On entry, a zero-damage overlap check on the FrenzyGroup boxes takes the first
 * body hit as the target, and every tick pins the character in place. If there is a target, Fire
 * acts once after the fire time passes. It adds spread bloom and plays a sound. On the authority
 * it also forces the target's Body state machine into AltGrappleThrownState aimed along the
 * current aim, and sends a SyncHeal of 7. The state ends at duration whether or not a target was
 * found.
 */
using GhoulMod.Survivors.Ghoul;
using GhoulMod;
using RoR2;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using ModdedEntityStates.Ghoul;
using static GhoulMod.Modules.Helpers;
using R2API.Networking;
using R2API.Networking.Interfaces;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class AltGrappleThrowAttack : GhoulBaseSkillState
    {
        public static float baseDuration = 1.75f;
        public static float damageCoefficient = 6.25f;
        public static float procCoefficient = 1f;
        public static float firePercentTime = 0.6f;
        public static float force = 1500f;
        public static float recoil = 0f;
        public static float range = 6f;

        public CharacterBody targetBody;
        private float duration;
        private float fireTime;
        private bool hasFired;
        private string muzzleString;

        private BulletAttack attack;
        OverlapAttack overlapAttack;
        private BullseyeSearch bullseyeSearch;
        private List<HurtBox> overlapAttackHits = new List<HurtBox>();

        public override void OnEnter()
        {
            base.OnEnter();
            // Attack speed shortens both times. At 1 the state lasts 1.75 s and fires at 1.05 s.
            // At 2 it lasts 0.875 s and fires at 0.525 s.
            duration = baseDuration / attackSpeedStat;
            fireTime = firePercentTime * duration;
            base.PlayAnimation("FullBody, Override", "Feral_Dash", "Special.PlaybackRate", duration, 0f);
            bullseyeSearch = new BullseyeSearch();

            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = base.GetModelTransform();
            if (modelTransform)
            {
                hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup hitboxGroup) => hitboxGroup.groupName == "FrenzyGroup");
            }
            // Damage stays 0 because this attack is fired only to find a target.
            this.overlapAttack = new OverlapAttack
            {
                attacker = base.gameObject,
                inflictor = base.gameObject,
                teamIndex = base.GetTeam(),
                damage = 0f,
                isCrit = base.RollCrit(),
                hitBoxGroup = hitBoxGroup,  //if null, uses character's hurtbox size. Optional, feel free to remove.
                damageType = DamageType.PercentIgniteOnHit
            };

            // The target is picked only once, on entry. Nothing later searches again.
            targetBody = FireOverlap();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Velocity is zeroed each tick, so the character is pinned for the whole state, target
            // or not.
            base.characterMotor.velocity = Vector3.zero;
            if (targetBody != null)
            {
                // Fire is called on every tick past fireTime, but hasFired lets only the first
                // call act.
                if (base.fixedAge > fireTime)
                {
                    Fire();
                }

            }

            if (base.fixedAge >= this.duration)
            {
                outer.SetNextStateToMain();
            }
        }

        public override void OnExit()
        {
            this.GetModelAnimator().SetBool("RotateTendrils", false);
            base.OnExit();
        }

        private void Fire()
        {
            if (!hasFired)
            {
                hasFired = true;
                base.characterBody.AddSpreadBloom(1.5f);
                Util.PlaySound("Play_Ghoul_Attack_Impact_Heavy", base.gameObject);
                if (base.isAuthority)
                {
                    // The lookup is by the custom name "Body". A target without that machine only
                    // logs a warning and is not thrown.
                    EntityStateMachine bodyStateMachine = EntityStateMachine.FindByCustomName(targetBody.gameObject, "Body");
					if (!bodyStateMachine)
						Log.Warning("No StateMachiine of that name was found");
					// throwDir is the attacker's aim direction at the moment of firing, not at
					// entry.
					bodyStateMachine?.SetState(new AltGrappleThrownState
					{
						ghoulAttacker = base.gameObject,
						throwDir = base.GetAimRay().direction
					});

					NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
					if (networkIdentity) new SyncHeal(networkIdentity.netId, 7).Send(NetworkDestination.Server);
				}
            }
        }

        private CharacterBody FireOverlap()
        {
            overlapAttackHits.Clear(); if (overlapAttack.Fire(overlapAttackHits))
            {
                if (overlapAttackHits.Count > 0)
                {
                    // Only the first hurtbox matters. The ?. gives null when it has no health
                    // component, and then the state runs out its duration without throwing.
                    return overlapAttackHits[0].healthComponent?.body;
                }

            }
            return null;
        }
    }
}
