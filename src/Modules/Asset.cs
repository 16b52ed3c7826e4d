/*
 * Loads the plug-in's assets. Bundles are read from the folder of the plug-in's dll. Effect
 * prefabs come from a bundle, get an EffectComponent and are registered as effect defs in Content.
 * Projectile prefabs are cloned from the game's legacy resources, and ghost prefabs are given a
 * ProjectileGhostController if they lack one.
 */
using System.IO;
using R2API;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace GhoulMod.Modules
{
    internal static class Asset
    {
        // The bundle file sits beside the plug-in's dll.
        internal static AssetBundle LoadAssetBundle(string bundleName)
        {
            // GhoulPlugin.instance must already be set, because its Info.Location supplies the
            // dll's path.
            return AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(GhoulPlugin.instance.Info.Location), bundleName));
        }

        internal static GameObject LoadEffect(AssetBundle assetBundle, string resourceName, bool parentToTransform)
        {
            // This overload passes an empty sound name.
            return LoadEffect(assetBundle, resourceName, "", parentToTransform);
        }

        internal static GameObject LoadEffect(AssetBundle assetBundle, string resourceName, string soundName, bool parentToTransform)
        {
            GameObject newEffect = assetBundle.LoadAsset<GameObject>(resourceName);

            // A missing asset is logged and yields null, so callers must check the result.
            if (!newEffect)
            {
                Log.Error("Failed to load effect: " + resourceName + " because it does not exist in the AssetBundle");
                return null;
            }

            // The component is added to the loaded bundle asset itself, before its effect def is
            // created from it.
            EffectComponent effect = newEffect.AddComponent<EffectComponent>();
            effect.parentToReferencedTransform = parentToTransform;
            effect.soundName = soundName;

            Content.CreateAndAddEffectDef(newEffect);

            return newEffect;
        }

        internal static GameObject CloneProjectilePrefab(string prefabName, string newPrefabName)
        {
            // The clone takes the new name; the source is looked up under the game's legacy
            // Prefabs/Projectiles path.
            return PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/" + prefabName), newPrefabName);
        }

        internal static GameObject CreateProjectileGhostPrefab(AssetBundle assetBundle, string ghostName)
        {
            GameObject ghostPrefab = assetBundle.LoadAsset<GameObject>(ghostName);

            // The controller is added only when absent, so a ghost that already carries one keeps
            // its own.
            if (!ghostPrefab.GetComponent<ProjectileGhostController>()) ghostPrefab.AddComponent<ProjectileGhostController>();

            return ghostPrefab;
        }
    }
}
