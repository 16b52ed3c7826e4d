/*
 * Helpers for building item display rules. They provide a lookup that finds the game's item or
 * equipment def by name, a loader for the game's display prefabs, and constructors for three
 * things: a rule group keyed on an asset, a rule that parents a prefab to a model child, and a
 * rule that masks a limb.
 */
using RoR2;
using UnityEngine;

namespace GhoulMod.Modules
{
    internal static class ItemDisplays
    {
        // The game's item and equipment defs by name.
        public static readonly KeyAssetLookup KeyAssets = new KeyAssetLookup();

        internal class KeyAssetLookup
        {
            public Object this[string name]
            {
                get
                {
                    // Items are tried first, so a name that exists as both an item and an
                    // equipment resolves to the item.
                    ItemDef itemDef = LegacyResourcesAPI.Load<ItemDef>("ItemDefs/" + name);
                    if (itemDef) return itemDef;
                    return LegacyResourcesAPI.Load<EquipmentDef>("EquipmentDefs/" + name);
                }
            }
        }

        // The game's display prefab of that name.
        public static GameObject LoadDisplay(string name)
        {
            return LegacyResourcesAPI.Load<GameObject>("Prefabs/ItemDisplays/" + name);
        }

        /// <summary>
        /// params lets one group carry several rules, for example one per attachment point.
        /// </summary>
        public static ItemDisplayRuleSet.KeyAssetRuleGroup CreateDisplayRuleGroupWithRules(Object keyAsset, params ItemDisplayRule[] rules)
        {
            return new ItemDisplayRuleSet.KeyAssetRuleGroup
            {
                keyAsset = keyAsset,
                displayRuleGroup = new DisplayRuleGroup
                {
                    rules = rules
                }
            };
        }

        public static ItemDisplayRule CreateDisplayRule(GameObject itemPrefab, string childName, Vector3 position, Vector3 rotation, Vector3 scale)
        {
            // Position, angles and scale are local to the named child.
            return new ItemDisplayRule
            {
                ruleType = ItemDisplayRuleType.ParentedPrefab,
                childName = childName,
                followerPrefab = itemPrefab,
                localPos = position,
                localAngles = rotation,
                localScale = scale
            };
        }

        public static ItemDisplayRule CreateLimbMaskDisplayRule(LimbFlags limb)
        {
            // Only the limb mask is set; no prefab is attached.
            return new ItemDisplayRule
            {
                ruleType = ItemDisplayRuleType.LimbMask,
                limbMask = limb
            };
        }
    }
}
