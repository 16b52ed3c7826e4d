/*
 * After the grapple is released, keeps a damaging hitbox on the GrappleGroup boxes while the body
 * falls. Each authority tick fires it. Any hit switches to AltGrappleBounce and sends a SyncHeal
 * sized by the number of hurtboxes struck. Landing with nothing hit returns to the main state.
 * Damage is the alt grapple coefficient times the damage stat, with proc coefficient 3 and a crit
 * roll made once on entry.
 */
using static GhoulMod.Modules.Helpers;
using ModdedEntityStates.Ghoul;
using R2API.Networking;
using R2API.Networking.Interfaces;
using RoR2;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class AltGrappleFallState : GhoulBaseSkillState
    {
        OverlapAttack overlapAttack;
        private List<HurtBox> overlapAttackHits = new List<HurtBox>();
        public override void OnEnter()
        {
            base.OnEnter();
            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = base.GetModelTransform();
            if (modelTransform)
            {
                // If the model or a group named GrappleGroup is missing, hitBoxGroup stays null.
                hitBoxGroup = Array.Find<HitBoxGroup>(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup hitboxGroup) => hitboxGroup.groupName == "GrappleGroup");
            }
            this.overlapAttack = new OverlapAttack
            {
                attacker = base.gameObject,
                inflictor = base.gameObject,
                teamIndex = base.GetTeam(),
                procCoefficient = 3f,
                damage = GhoulStaticValues.altGrappleDamageCoefficient * this.damageStat,
                isCrit = base.RollCrit(),
                hitBoxGroup = hitBoxGroup,
                hitEffectPrefab = GhoulAssets.swordHitImpactEffect,
                impactSound = GhoulAssets.swordHitSoundEvent.index,
                damageType = DamageTypeCombo.GenericSecondary,
            };
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!base.isAuthority) return;
            // Cleared each tick so that Count reflects only this tick's Fire results.
            overlapAttackHits.Clear();
            if (overlapAttack.Fire(overlapAttackHits))
            {
                if(overlapAttackHits.Count > 0)
                {
                    outer.SetNextState(new AltGrappleBounce());
                    NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
                    // The heal is 10 per hurtbox: striking three in one tick sends 30.
                    if (networkIdentity) new SyncHeal(networkIdentity.netId, 10 * overlapAttackHits.Count).Send(NetworkDestination.Server);
                }
                
            } else if (characterMotor.isGrounded)
            {
                // Reached only when Fire reports no hit, so landing on an enemy still bounces.
                outer.SetNextStateToMain();
            }
        }




    }
}
