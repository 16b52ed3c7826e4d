/*
 * Extends the base grapple so that reaching the target branches: a latched target leads into a
 * dash attack, while an empty grapple fires a stunning blast around the character.
 */
using EntityStates;
using GhoulMod.Survivors.Ghoul.SkillStates;
using RoR2;
using UnityEngine;
using ModdedEntityStates;

namespace GhoulSurvMod.Survivors.Ghoul.SkillStates
{
    public class EnragedGrapple : BaseGrappleState
    {
        public BlastAttack attack;
        public override void OnEnter()
        {
            // The blast is built once on entering and reused on arrival. Only its position is set
            // when it fires, and it uses this state's team and a crit roll made on entering.
            base.OnEnter();
            //BlastAttackDevice error occurs here if above base.OnEnter()
            attack = new BlastAttack()
            {
                attacker = base.gameObject,
                inflictor = base.gameObject,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                baseDamage = 5f,
                damageType = new DamageTypeCombo(DamageType.Stun1s, (DamageTypeExtended)1024, DamageSource.Secondary),
                damageColorIndex = DamageColorIndex.Heal,
                crit = base.RollCrit(),
                falloffModel = BlastAttack.FalloffModel.SweetSpot,
                procCoefficient = 1f,
                radius = 10f,
                baseForce = 100f,
                bonusForce = Vector3.zero,
                procChainMask = default,
                physForceFlags = (PhysForceFlags)1,
                teamIndex = base.GetTeam()
            };
        }

        public override void OnTargetReached()
        {
            if (latchTarget)
            {
                outer.SetNextState(new DashAttack());
            }
            else
            {
                // The position is read on arrival from the model base, so the blast lands where
                // the character ended up rather than where it started.
                attack.position = base.modelLocator.modelBaseTransform.position;
                attack.Fire();
            }
        }
    }
}
