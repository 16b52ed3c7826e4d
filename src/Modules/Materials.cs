/*
 * Loads a material by name from a bundle; when it is missing, an error is logged and the null
 * result is returned as is.
 */
using UnityEngine;

namespace GhoulMod.Modules
{
    internal static class Materials
    {
        public static Material LoadMaterial(AssetBundle assetBundle, string materialName)
        {
            Material material = assetBundle.LoadAsset<Material>(materialName);

            if (!material)
            {
                Log.Error("Failed to load material: " + materialName + " because it does not exist in the AssetBundle");
            }

            return material;
        }
    }
}
