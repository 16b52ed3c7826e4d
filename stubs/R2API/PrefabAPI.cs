// Stand-in for R2API's PrefabAPI: copies a prefab into a new, named prefab.
using UnityEngine;

namespace R2API
{
    public static class PrefabAPI
    {
        // The copy sits under the inactive prefab holder, so its behaviours do not wake.
        public static GameObject InstantiateClone(this GameObject g, string nameToSet, bool registerNetwork = true)
        {
            GameObject copy = Object.Instantiate(g, Stubs.Host.PrefabRoot);
            copy.name = nameToSet;
            return copy;
        }
    }
}
