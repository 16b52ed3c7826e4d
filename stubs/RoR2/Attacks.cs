// Stand-in for the game's RoR2 attacks and targets: OverlapAttack, BlastAttack, BulletAttack, hit/hurt boxes, teams, layers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    public enum TeamIndex : sbyte
    {
        None = -1,
        Player = 1,
        Monster,
    }

    public class TeamComponent : MonoBehaviour
    {
        private TeamIndex team = TeamIndex.None;

        // Joining a team puts the body on that side's body layer, where body casts find it.
        public TeamIndex teamIndex
        {
            get => team;
            set
            {
                team = value;
                gameObject.layer = (value == TeamIndex.Player ? LayerIndex.playerBody : LayerIndex.enemyBody).intVal;
            }
        }

        internal static TeamIndex Of(GameObject go)
        {
            TeamComponent team = go ? go.GetComponent<TeamComponent>() : null;
            return team ? team.teamIndex : TeamIndex.None;
        }
    }

    public enum AttackerFiltering
    {
        NeverHitSelf,
        AlwaysHitSelf,
    }

    [Flags]
    public enum PhysForceFlags
    {
    }

    public struct PhysForceInfo
    {
        public Vector3 force;
    }

    public struct LayerIndex
    {
        public int intVal;

        public LayerMask mask => 1 << intVal;

        private LayerIndex(int value)
        {
            intVal = value;
        }

        public static readonly LayerIndex defaultLayer = new LayerIndex(0);
        public static readonly LayerIndex playerBody = new LayerIndex(10);
        public static readonly LayerIndex world = new LayerIndex(11);
        public static readonly LayerIndex enemyBody = new LayerIndex(12);
        public static readonly LayerIndex fakeActor = new LayerIndex(13);
        public static readonly LayerIndex entityPrecise = new LayerIndex(14);

        public static class CommonMasks
        {
            public static readonly LayerMask characterBodies = playerBody.mask | enemyBody.mask;
            public static readonly LayerMask bullet = world.mask | entityPrecise.mask;
        }
    }

    public class HitBox : MonoBehaviour
    {
        // A point is inside when it lies in the unit box of this transform (position, rotation, scale).
        internal bool Contains(Vector3 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            return Mathf.Abs(local.x) <= 0.5f && Mathf.Abs(local.y) <= 0.5f && Mathf.Abs(local.z) <= 0.5f;
        }
    }

    public class HitBoxGroup : MonoBehaviour
    {
        public string groupName;
        public HitBox[] hitBoxes = new HitBox[0];
    }

    public class HurtBox : MonoBehaviour
    {
        public HealthComponent healthComponent;
        public HurtBoxGroup hurtBoxGroup;
        public bool isBullseye;

        public Collider collider => GetComponent<Collider>();

        // Hurt boxes of living bodies that are not on the given team.
        internal static IEnumerable<HurtBox> Hostile(TeamIndex team) => FindObjectsOfType<HurtBox>()
            .Where(h => h.healthComponent && h.healthComponent.alive && TeamComponent.Of(h.healthComponent.gameObject) != team);
    }

    public class HurtBoxGroup : MonoBehaviour
    {
        public HurtBox[] hurtBoxes = new HurtBox[0];
        public HurtBox mainHurtBox;
    }

    public class OverlapAttack
    {
        public GameObject attacker;
        public GameObject inflictor;
        public TeamIndex teamIndex;
        public float damage;
        public bool isCrit;
        public float procCoefficient = 1f;
        public HitBoxGroup hitBoxGroup;
        public GameObject hitEffectPrefab;
        public NetworkSoundEventIndex impactSound;
        public DamageTypeCombo damageType;
        public Vector3 forceVector;
        public float pushAwayForce;
        public List<HealthComponent> ignoredHealthComponentList = new List<HealthComponent>();

        public void ResetIgnoredHealthComponents() => ignoredHealthComponentList.Clear();

        // Hits each hostile body once per attack when one of its hurt boxes lies inside a hit box.
        public bool Fire(List<HurtBox> hitResults = null)
        {
            if (!hitBoxGroup) return false;
            bool hit = false;
            foreach (HurtBox hurtBox in HurtBox.Hostile(teamIndex).ToArray())
            {
                HealthComponent victim = hurtBox.healthComponent;
                if (ignoredHealthComponentList.Contains(victim)) continue;
                if (!hitBoxGroup.hitBoxes.Any(b => b && b.Contains(hurtBox.transform.position))) continue;
                ignoredHealthComponentList.Add(victim);
                hitResults?.Add(hurtBox);
                hit = true;
                // Only attacker, damage and damage type reach the victim. The game also passes
                // crit, proc coefficient and force, applies push-away and spawns the hit effect,
                // and tests collider overlap, not the hurt box's position.
                victim.TakeDamage(new DamageInfo
                {
                    attacker = attacker,
                    damage = damage,
                    damageType = damageType,
                });
            }
            return hit;
        }
    }

    public class BlastAttack
    {
        public enum FalloffModel
        {
            None,
            SweetSpot,
        }

        public struct Result
        {
        }

        public GameObject attacker;
        public GameObject inflictor;
        public TeamIndex teamIndex;
        public AttackerFiltering attackerFiltering;
        public Vector3 position;
        public float radius;
        public float baseDamage;
        public float baseForce;
        public Vector3 bonusForce;
        public bool crit;
        public float procCoefficient = 1f;
        public FalloffModel falloffModel;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
        public PhysForceFlags physForceFlags;

        // Hits every living body whose core lies within the radius and that is hostile (or is the attacker, when asked).
        public Result Fire()
        {
            foreach (CharacterBody body in UnityEngine.Object.FindObjectsOfType<CharacterBody>())
            {
                HealthComponent victim = body.healthComponent;
                if (!victim || !victim.alive || (body.corePosition - position).sqrMagnitude > radius * radius) continue;
                bool self = body.gameObject == attacker;
                if (self ? attackerFiltering != AttackerFiltering.AlwaysHitSelf : TeamComponent.Of(body.gameObject) == teamIndex) continue;
                // Falloff, force, crit and proc take no effect here, though the game scales damage
                // by the falloff model and pushes victims. Result carries no hit count, unlike the
                // game's.
                victim.TakeDamage(new DamageInfo
                {
                    attacker = attacker,
                    damage = baseDamage,
                    damageType = damageType,
                });
            }
            return new Result();
        }
    }

    public class BulletAttack
    {
        public enum FalloffModel
        {
            None,
        }

        public GameObject owner;
        public GameObject weapon;
        public uint bulletCount = 1;
        public Vector3 origin;
        public Vector3 aimVector;
        public float maxDistance = 200f;
        public float radius;
        public float damage;
        public float force;
        public bool isCrit;
        public float procCoefficient = 1f;
        public DamageTypeCombo damageType;
        public DamageColorIndex damageColorIndex;
        public ProcChainMask procChainMask;
        public FalloffModel falloffModel;
        public LayerMask hitMask;
        public LayerMask stopperMask;
        public QueryTriggerInteraction queryTriggerInteraction;
        public float minSpread;
        public float maxSpread;
        public float spreadPitchScale = 1f;
        public float spreadYawScale = 1f;
        public bool smartCollision;
        public bool sniper;
        public string muzzleName;
        public GameObject tracerEffectPrefab;
        public GameObject hitEffectPrefab;

        // Casts a sphere of the radius along the aim: the first hostile hurt box collider is hit; any other collider stops the bullet.
        public void Fire()
        {
            TeamIndex team = TeamComponent.Of(owner);
            // This is one straight cast. bulletCount, spread, tracers and hit effects are ignored,
            // while the game fires bulletCount bullets spread between minSpread and maxSpread.
            foreach (RaycastHit hit in Physics.SphereCastAll(new Ray(origin, aimVector), radius, maxDistance, hitMask, queryTriggerInteraction).OrderBy(h => h.distance))
            {
                HurtBox hurtBox = hit.collider.GetComponent<HurtBox>();
                if (!hurtBox) return;
                HealthComponent victim = hurtBox.healthComponent;
                if (!victim || victim.gameObject == owner || !victim.alive || TeamComponent.Of(victim.gameObject) == team) continue;
                victim.TakeDamage(new DamageInfo
                {
                    attacker = owner,
                    damage = damage,
                    damageType = damageType,
                });
                return;
            }
        }
    }

    /// <summary>
    /// Empty here; in the game it searches for target hurt boxes by team, angle and distance.
    /// </summary>
    public class BullseyeSearch
    {
    }
}
