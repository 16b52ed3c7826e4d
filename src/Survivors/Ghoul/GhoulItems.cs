/*
 * Builds the Ghoul mutation item tier from a copy of the base game's boss tier and registers it
 * through R2API. The copy cannot be restacked, scrapped or dropped, and it uses Blood colors. Init
 * stores the asset bundle first, then makes the tier before CreateItems runs.
 */
using R2API;
using RoR2;
using System;
using UnityEngine.AddressableAssets;

namespace GhoulMod.Survivors.Ghoul
{
    public partial class GhoulItems
    {
        public static ItemDef testItemDef;
        public static ItemDef defaultEnragedItemDef;
        public static ItemDef slamItemDef;
        public static ItemDef thirdEyeItemDef;
        public static ItemDef overlordItemDef;
        public static ItemDef vultureBoneItemDef;

        // Item Tiers
        public static ItemTierDef mutationTier;

        // helper
        private static UnityEngine.AssetBundle bundle;

        public static void Init(UnityEngine.AssetBundle assetBundle)
        {
            bundle = assetBundle;

            CreateItemTier();
            CreateItems();
        }

        private static void CreateItemTier()
        {
            // The load is synchronous: WaitForCompletion blocks until the Addressables asset is
            // ready.
            ItemTierDef def = Addressables.LoadAssetAsync<ItemTierDef>("RoR2/Base/Common/BossTierDef.asset").WaitForCompletion();

            // Changes go to an instantiated copy, which leaves the shared boss tier asset
            // unchanged.
            mutationTier = UnityEngine.Object.Instantiate(def);
            mutationTier.name = "GhoulMutationTier";
            mutationTier.canRestack = false;
            mutationTier.canScrap = false;
            mutationTier.tier = (ItemTier)11;
            mutationTier._tier = (ItemTier)11;
            mutationTier.isDroppable = false;
            mutationTier.colorIndex = ColorCatalog.ColorIndex.Blood;
            mutationTier.darkColorIndex = ColorCatalog.ColorIndex.Blood;
            mutationTier.pickupRules = ItemTierDef.PickupRules.Default;

            ContentAddition.AddItemTierDef(mutationTier);
        }

        /// <summary>
        /// This is the same key prefix string that GhoulTokens builds for its language tokens.
        /// </summary>
        private static string prefix = GhoulPlugin.DEVELOPER_PREFIX + "_GHOUL_";
    }
}
