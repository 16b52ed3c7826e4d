// Stand-in for the host's world geometry: a box that casts, grapples and motors meet. Used by example/ and tests only.
using RoR2;
using UnityEngine;

namespace Stubs
{
    public static partial class Host
    {
        // A box collider on the world layer, centred at center.
        public static BoxCollider PlaceWorldBox(Vector3 center, Vector3 size)
        {
            var go = new GameObject("WorldBox") { layer = LayerIndex.world.intVal };
            go.transform.position = center;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }
    }
}
