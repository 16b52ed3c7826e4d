/*
 * Chooses which grapple follows a secondary-skill press by probing along the aim from the body's
 * core. A world hit sets a latch point. A non-boss character hit jumps straight to EnragedGrapple
 * when enraged, or to HoldGrapple otherwise. If only the world was hit, FixedUpdate picks
 * TapGrapple for a release before minHold and HoldGrapple once minHold passes. Every transition
 * into a grapple deducts one secondary stock, and a press that hit nothing returns to main without
 * spending one.
 */
using EntityStates;
using GhoulMod.Survivors.Ghoul.Components;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;

namespace GhoulMod.Survivors.Ghoul.SkillStates
{
    public class PreTentacleGrapple : BaseSkillState
    {
        public static float minHold = 0.195f;
        public static float range = GhoulStaticValues.grappleRange;
        private Vector3 validLatchPos;
        private GameObject enrageTarget;
        private GhoulWeaponComponent wep;
        public override void OnEnter()
        {
            base.OnEnter();
            wep = base.GetComponent<GhoulWeaponComponent>();
            base.characterBody.SetAimTimer(2f);

            Ray aimRay = new Ray(base.characterBody.corePosition, GetAimRay().direction);
            RaycastHit hitInfo;
            // The world probe is a thin 0.35-radius spherecast. It latches on the closest bounds
            // point of the hit collider to the hit point.
            if (Util.CharacterSpherecast(base.gameObject, aimRay, 0.35f, out hitInfo, range, LayerIndex.world.mask, QueryTriggerInteraction.Collide))
            {
                validLatchPos = hitInfo.collider.ClosestPointOnBounds(hitInfo.point);
            }

            RaycastHit hitInfo2;
            // Characters are probed only on the authority, with a wider 1.25 radius. A valid
            // character hit overrides any world latch point.
            if (base.isAuthority && Util.CharacterSpherecast(base.gameObject, aimRay, 1.25f, out hitInfo2, range, LayerIndex.CommonMasks.characterBodies, QueryTriggerInteraction.Collide))
            {
                if (hitInfo2.transform.GetComponent<CharacterBody>() && !hitInfo2.transform.GetComponent<CharacterBody>().isBoss)
                {
                    enrageTarget = hitInfo2.collider.gameObject;
                    validLatchPos = hitInfo2.point;
                    if (wep.isEnraged)
                    {
                        outer.SetNextState(new EnragedGrapple { target = enrageTarget});
                        skillLocator.secondary.DeductStock(1);
                        return;
                    }
                    else
                    {
                        // HoldGrapple receives the target's position at this moment, not the
                        // target itself, so the latch does not follow a moving enemy.
                        outer.SetNextState(new HoldGrapple { latchPos = enrageTarget.transform.position, enraged = wep.isEnraged});
                        skillLocator.secondary.DeductStock(1);
                        return;
                    }
                }
            }

        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (base.isAuthority)
            {
                // Vector3.zero marks "no world hit", since validLatchPos is only assigned when a
                // probe succeeds.
                if (validLatchPos != Vector3.zero)
                {
                    // A release before 0.195 seconds counts as a tap. Otherwise the hold branch
                    // fires on the first tick at or past minHold.
                    if (!this.ShouldKeepChargingAuthority() && base.fixedAge < minHold)
                    {
                        outer.SetNextState(new TapGrapple { latchPos = validLatchPos,enraged = wep.isEnraged});
                        skillLocator.secondary.DeductStock(1);
                        return;
                    }
                    if (base.fixedAge >= minHold)
                    {
                        outer.SetNextState(new HoldGrapple { latchPos = validLatchPos, enraged = wep.isEnraged});
                        skillLocator.secondary.DeductStock(1);
                        return;
                    }

                }
                else if (validLatchPos == Vector3.zero)
                {
                    // Nothing was hit, so the state ends and no stock is deducted.
                    outer.SetNextStateToMain();
                }
            }
        }

        protected virtual bool ShouldKeepChargingAuthority()
        {
            // Holding is judged by the skill's own key, so this can be overridden for other input
            // sources.
            return base.IsKeyDownAuthority();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.PrioritySkill;
        }
    }

}
