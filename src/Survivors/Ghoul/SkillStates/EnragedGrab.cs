/*
 * Grab attack built on GhoulClingState. Before the base state starts, it sets duration to
 * baseDuration plus delay and prepares one overlap attack on the model's ClingGroup hitboxes. Once
 * fixedAge passes delay, the attack fires exactly once. FireOverlap is a variant that collects the
 * hits, asks the server for a heal when anything was hit, and returns the first hit body.
 */
using EntityStates;
using GhoulMod.Modules.BaseStates;
using static GhoulMod.Modules.Helpers;
using GhoulMod.Survivors.Ghoul.SkillStates.Cling;
using R2API.Networking.Interfaces;
using RoR2;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class EnragedGrab : GhoulClingState
    {
        public float delay = 0.5f;
        public float baseDuration = 1f;
        private OverlapAttack overlapAttack;
        private BullseyeSearch bullseyeSearch;
        private List<HurtBox> overlapAttackHits = new List<HurtBox>();
        private bool hasAttacked;

        public override void OnEnter()
        {
            // With the defaults this is 1 + 0.5 = 1.5 seconds, and the hit lands after 0.5
            // seconds.
            duration = baseDuration + delay;
            bullseyeSearch = new BullseyeSearch();
            HitBoxGroup hitBoxGroup = null;
            Transform modelTransform = GetModelTransform();
            if (modelTransform)
            {
                // If there is no ClingGroup, hitBoxGroup stays null and is passed on as null.
                hitBoxGroup = System.Array.Find(modelTransform.GetComponents<HitBoxGroup>(), (HitBoxGroup hitboxGroup) => hitboxGroup.groupName == "ClingGroup");
            }
            // Damage is fixed here at 5 times damageStat, and crit is rolled once on entry.
            overlapAttack = new OverlapAttack
            {
                attacker = gameObject,
                inflictor = gameObject,
                teamIndex = GetTeam(),
                damage = GhoulStaticValues.grabChompDamageCoefficient*damageStat,
                isCrit = RollCrit(),
                hitBoxGroup = hitBoxGroup,
                damageType = DamageTypeCombo.GenericSecondary,
            };

            Log.Debug("In Grab State");
            base.OnEnter();

        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if(fixedAge > delay && !hasAttacked)
            {
                hasAttacked = true;
                overlapAttack.Fire();
            }
        }
        private CharacterBody FireOverlap()
        {
            overlapAttackHits.Clear();
            if (overlapAttack.Fire(overlapAttackHits))
            {
                if (overlapAttackHits.Count > 0)
                {
                    NetworkIdentity networkIdentity = GetComponent<NetworkIdentity>();
                    if (networkIdentity) new SyncHeal(networkIdentity.netId, 6).Send(R2API.Networking.NetworkDestination.Server);
                    // Only the first hurt box counts. The null-conditional returns null when that
                    // hurt box has no health component.
                    return overlapAttackHits[0].healthComponent?.body;
                }

            }
            return null;
        }
        public override void OnExit()
        {
            // Clears the tendril flag that EnragedGrapple sets, so it is reset however this state
            // ends.
            GetModelAnimator().SetBool("RotateTendrils", false);
            base.OnExit();
        }
    }
}
