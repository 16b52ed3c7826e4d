// Stand-in for the game's items: ItemDef, ItemTierDef, EquipmentDef, the Inventory of a master, item display rules.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RoR2
{
    public enum ItemIndex
    {
        None = -1
    }

    public enum EquipmentIndex
    {
        None = -1
    }

    public enum ItemTier
    {
    }

    public class ItemDef : ScriptableObject
    {
        public ItemIndex itemIndex = ItemIndex.None;
        public string nameToken;
        public string pickupToken;
        public string descriptionToken;
        public ItemTierDef _itemTierDef;
        public ItemTier deprecatedTier;
        public Sprite pickupIconSprite;

        // The tier of its tier def when it has one, else the tier it was given.
        public ItemTier tier => _itemTierDef ? _itemTierDef.tier : deprecatedTier;
    }

    public class ItemTierDef : ScriptableObject
    {
        public enum PickupRules
        {
            Default
        }

        public ItemTier _tier;
        public bool isDroppable = true;
        public bool canScrap = true;
        public bool canRestack = true;
        public PickupRules pickupRules;
        public ColorCatalog.ColorIndex colorIndex;
        public ColorCatalog.ColorIndex darkColorIndex;

        public ItemTier tier
        {
            get => _tier;
            set => _tier = value;
        }
    }

    public class EquipmentDef : ScriptableObject
    {
        public EquipmentIndex equipmentIndex = EquipmentIndex.None;
    }

    public static class ColorCatalog
    {
        public enum ColorIndex
        {
            Blood
        }
    }

    // Sits on a master; a change tells the master's body.
    public class Inventory : MonoBehaviour
    {
        private static readonly Xoroshiro128Plus randomItemRng = new Xoroshiro128Plus(0UL);

        private Dictionary<ItemIndex, int> itemStacks = new Dictionary<ItemIndex, int>();

        public event Action onInventoryChanged;

        public int GetItemCount(ItemIndex itemIndex) => itemStacks.TryGetValue(itemIndex, out int n) ? n : 0;

        public int GetItemCount(ItemDef itemDef) => itemDef ? GetItemCount(itemDef.itemIndex) : 0;

        public int GetItemCountEffective(ItemDef itemDef) => GetItemCount(itemDef);

        public void GiveItem(ItemIndex itemIndex, int count = 1)
        {
            // There is no server check here: the game's Inventory refuses item changes made off
            // the server and logs a warning, while this stub always applies them.
            if (itemIndex == ItemIndex.None || count <= 0) return;
            itemStacks[itemIndex] = GetItemCount(itemIndex) + count;
            Changed();
        }

        public void GiveItem(ItemDef itemDef, int count = 1)
        {
            if (itemDef) GiveItem(itemDef.itemIndex, count);
        }

        public void RemoveItem(ItemIndex itemIndex, int count = 1)
        {
            int had = GetItemCount(itemIndex);
            if (had <= 0 || count <= 0) return;
            itemStacks[itemIndex] = Math.Max(0, had - count);
            Changed();
        }

        public void RemoveItem(ItemDef itemDef, int count = 1)
        {
            if (itemDef) RemoveItem(itemDef.itemIndex, count);
        }

        // Gives count items, each picked at random from the registered items of the given tiers.
        public void GiveRandomItems(int count, ItemTier[] tiers)
        {
            ItemDef[] candidates = ItemCatalog.allItemDefs.Where(d => tiers.Contains(d.tier)).ToArray();
            for (int i = 0; i < count && candidates.Length > 0; i++)
            {
                GiveItem(candidates[randomItemRng.RangeInt(0, candidates.Length)]);
            }
        }

        private void Changed()
        {
            onInventoryChanged?.Invoke();
            CharacterMaster master = GetComponent<CharacterMaster>();
            if (master) master.OnInventoryChanged();
        }
    }

    public enum ItemDisplayRuleType
    {
        ParentedPrefab,
        LimbMask
    }

    [Flags]
    public enum LimbFlags
    {
        RightArm = 1,
        RightCalf = 2
    }

    [Serializable]
    public struct ItemDisplayRule
    {
        public ItemDisplayRuleType ruleType;
        public GameObject followerPrefab;
        public string childName;
        public Vector3 localPos;
        public Vector3 localAngles;
        public Vector3 localScale;
        public LimbFlags limbMask;
    }

    [Serializable]
    public struct DisplayRuleGroup
    {
        public ItemDisplayRule[] rules;
    }

    public class ItemDisplayRuleSet : ScriptableObject
    {
        [Serializable]
        public struct KeyAssetRuleGroup
        {
            public UnityEngine.Object keyAsset;
            public DisplayRuleGroup displayRuleGroup;
        }

        public KeyAssetRuleGroup[] keyAssetRuleGroups = new KeyAssetRuleGroup[0];
    }
}
