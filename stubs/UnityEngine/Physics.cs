// Stand-in for UnityEngine physics: colliders placed in the scene, ray and sphere casts against them, Rigidbody.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// QueryTriggerInteraction.UseGlobal is treated like Collide in this stub, so trigger colliders
    /// are hit. Unity's own default, queriesHitTriggers, also hits triggers.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    /// <summary>
    /// Only Force and Impulse exist here. Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This gives the transform of the collider that was hit. Unity gives the transform of the
        /// attached Rigidbody when there is one.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
    }

    // World-space shape: position of the transform plus local center; rotation and scale are ignored.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        protected Vector3 worldCenter(Vector3 center) => transform.position + center;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        // Closest point of the shape (the point itself when inside).
        public virtual Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
        public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);

        internal virtual bool Inside(Vector3 p) => bounds.Contains(p);
        internal float Distance(Vector3 p) => Inside(p) ? -1f : (p - ClosestPoint(p)).magnitude;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(worldCenter(center), size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => new Bounds(worldCenter(center), Vector3.one * (2f * radius));
        internal override bool Inside(Vector3 p) => (p - worldCenter(center)).sqrMagnitude <= radius * radius;
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = worldCenter(center), d = p - c;
            return d.sqrMagnitude <= radius * radius ? p : c + d.normalized * radius;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        private Vector3 axis => direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
        private Vector3 segmentPoint(Vector3 p)
        {
            Vector3 c = worldCenter(center);
            float half = Mathf.Max(0f, height * 0.5f - radius);
            return c + axis * Mathf.Clamp(Vector3.Dot(p - c, axis), -half, half);
        }
        public override Bounds bounds =>
            new Bounds(worldCenter(center), Vector3.one * (2f * radius) + axis * Mathf.Max(0f, height - 2f * radius));
        internal override bool Inside(Vector3 p) => (p - segmentPoint(p)).sqrMagnitude <= radius * radius;
        public override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 s = segmentPoint(p), d = p - s;
            return d.sqrMagnitude <= radius * radius ? p : s + d.normalized * radius;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        /// <summary>
        /// The velocity changes at once by force / mass, scaled by fixedDeltaTime for Force. Unity
        /// collects the force and applies it at the next physics step. For example, a Force of 10
        /// on mass 2 adds 10 / 2 * 0.02 = 0.1 to the velocity right away.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Enabled colliders on active objects whose layer is in the mask.
        private static IEnumerable<Collider> candidates(int mask, QueryTriggerInteraction q)
        {
            bool triggers = q != QueryTriggerInteraction.Ignore;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c && c.enabled && c.gameObject.activeInHierarchy && (mask & (1 << c.gameObject.layer)) != 0
                    && (triggers || !c.isTrigger))
                {
                    yield return c;
                }
            }
        }

        // Sphere tracing of a sphere of the given radius (0 = ray); a collider the cast starts in is not hit.
        private static bool cast(Collider c, Vector3 origin, Vector3 dir, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            dir = dir.normalized;
            if (c.Distance(origin) <= radius) return false;
            float t = 0f;
            for (int i = 0; i < 512 && t <= maxDistance; i++)
            {
                Vector3 p = origin + dir * t;
                float d = c.Distance(p) - radius;
                if (d < 1e-4f)
                {
                    Vector3 before = p - dir * 1e-3f, surface = c.ClosestPoint(before);
                    hit = new RaycastHit { point = surface, normal = (before - surface).normalized, distance = t, collider = c };
                    return true;
                }
                t += d;
            }
            return false;
        }

        private static RaycastHit[] castAll(Vector3 origin, Vector3 dir, float radius, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in candidates(mask, q))
            {
                if (cast(c, origin, dir, radius, maxDistance, out RaycastHit h)) hits.Add(h);
            }
            // Hits come back sorted nearest first here. Unity gives RaycastAll and SphereCastAll
            // results in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static bool first(RaycastHit[] hits, out RaycastHit hit)
        {
            hit = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            castAll(ray.origin, ray.direction, 0f, maxDistance, layerMask, q);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            first(castAll(origin, direction, 0f, maxDistance, layerMask, q), out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) =>
            castAll(ray.origin, ray.direction, radius, maxDistance, layerMask, q);
    }
}
