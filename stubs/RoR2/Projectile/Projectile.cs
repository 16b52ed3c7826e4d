// Stand-in for the game's RoR2.Projectile: firing a projectile prefab, which then flies straight and hurts the first hostile body it reaches.
using UnityEngine;

namespace RoR2.Projectile
{
    public class ProjectileManager
    {
        public static ProjectileManager instance { get; } = new ProjectileManager();

        public void FireProjectileWithoutDamageType(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit, DamageColorIndex damageColorIndex = DamageColorIndex.Default, GameObject target = null, float speedOverride = -1f)
        {
            // The target argument goes unused in this stub, while the game passes it on to the
            // projectile's target component.
            GameObject projectile = Object.Instantiate(prefab, position, rotation);
            ProjectileController controller = projectile.GetComponent<ProjectileController>();
            if (controller) controller.owner = owner;
            ProjectileDamage projectileDamage = projectile.GetComponent<ProjectileDamage>();
            if (projectileDamage)
            {
                projectileDamage.damage = damage;
                projectileDamage.force = force;
                projectileDamage.crit = crit;
                projectileDamage.damageColorIndex = damageColorIndex;
            }
            ProjectileSimple simple = projectile.GetComponent<ProjectileSimple>();
            if (simple && speedOverride >= 0f) simple.desiredForwardSpeed = speedOverride;
        }
    }

    public class ProjectileController : MonoBehaviour
    {
        public GameObject owner;
        public GameObject ghostPrefab;
        public string startSound;
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage;
        public float force;
        public bool crit;
        public DamageColorIndex damageColorIndex;
        public DamageTypeCombo damageType;
    }

    public class ProjectileGhostController : MonoBehaviour
    {
    }

    public class ProjectileSimple : MonoBehaviour
    {
        public float desiredForwardSpeed;
        public float lifetime = 5f;
        private float age;

        private void FixedUpdate()
        {
            transform.position += transform.forward * desiredForwardSpeed * Time.fixedDeltaTime;
            if ((age += Time.fixedDeltaTime) >= lifetime) Destroy(gameObject);
        }
    }

    public class ProjectileSingleTargetImpact : MonoBehaviour
    {
        public float radius = 1f;
        private Vector3 lastPosition;

        private void Start()
        {
            lastPosition = transform.position;
        }

        // Hits the first hostile hurt box within the radius of the path flown since the last step.
        private void FixedUpdate()
        {
            Vector3 from = lastPosition, path = transform.position - from;
            lastPosition = transform.position;
            ProjectileController controller = GetComponent<ProjectileController>();
            GameObject owner = controller ? controller.owner : null;
            foreach (HurtBox hurtBox in HurtBox.Hostile(TeamComponent.Of(owner)))
            {
                Vector3 p = hurtBox.transform.position;
                float t = path == Vector3.zero ? 0f : Mathf.Clamp01(Vector3.Dot(p - from, path) / path.sqrMagnitude);
                if ((from + path * t - p).sqrMagnitude > radius * radius) continue;
                ProjectileDamage projectileDamage = GetComponent<ProjectileDamage>();
                // Force, crit and the damage color stored on ProjectileDamage don't reach this
                // DamageInfo, though the game's impact passes them along.
                hurtBox.healthComponent.TakeDamage(new DamageInfo
                {
                    attacker = owner,
                    damage = projectileDamage ? projectileDamage.damage : 0f,
                    damageType = projectileDamage ? projectileDamage.damageType : default,
                });
                Destroy(gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// This stub only holds settings: nothing in it explodes, unlike the game's component.
    /// </summary>
    public class ProjectileImpactExplosion : MonoBehaviour
    {
        public float blastRadius;
        public float blastDamageCoefficient;
        public BlastAttack.FalloffModel falloffModel;
        public bool destroyOnEnemy;
        public float lifetime;
        public GameObject impactEffect;
        public NetworkSoundEventDef lifetimeExpiredSound;
        public bool timerAfterImpact;
        public float lifetimeAfterImpact;
    }
}
