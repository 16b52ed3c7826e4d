// Stand-in for the game's catalogs: each finds only what the collected content packs registered, by index or name.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2.ContentManagement;
using UnityEngine;

namespace RoR2
{
    public enum BodyIndex
    {
        None = -1
    }

    public enum SurvivorIndex
    {
        None = -1
    }

    public enum UnlockableIndex
    {
        None = -1
    }

    public enum SkinIndex
    {
        None = -1
    }

    public enum NetworkSoundEventIndex
    {
        Invalid = -1
    }

    public enum EffectIndex
    {
        Invalid = -1
    }

    public class NetworkSoundEventDef : ScriptableObject
    {
        public NetworkSoundEventIndex index = NetworkSoundEventIndex.Invalid;
        public string eventName;
        public uint akId;
    }

    public class EffectDef
    {
        public EffectIndex index = EffectIndex.Invalid;
        public GameObject prefab;

        public EffectDef(GameObject prefab)
        {
            this.prefab = prefab;
        }
    }

    internal static class Catalogs
    {
        // Gives every catalog the content of all packs, in pack order, and the assets their indices.
        internal static void Init(List<ContentPack> packs)
        {
            T[] All<T>(Func<ContentPack, IEnumerable<T>> pick) => packs.SelectMany(pick).Distinct().ToArray();
            BodyCatalog.Init(All(p => p.bodyPrefabs));
            MasterCatalog.masterPrefabs = All(p => p.masterPrefabs);
            ProjectileCatalog.projectilePrefabs = All(p => p.projectilePrefabs);
            EntityStateCatalog.stateTypes = All(p => p.entityStateTypes);
            BuffCatalog.buffDefs = Indexed(All(p => p.buffDefs), (d, i) => d.buffIndex = (BuffIndex)i);
            ItemTierCatalog.itemTierDefs = All(p => p.itemTierDefs);
            ItemCatalog.itemDefs = Indexed(All(p => p.itemDefs), (d, i) => d.itemIndex = (ItemIndex)i);
            EquipmentCatalog.equipmentDefs = Indexed(All(p => p.equipmentDefs), (d, i) => d.equipmentIndex = (EquipmentIndex)i);
            PickupCatalog.Init(ItemCatalog.itemDefs, EquipmentCatalog.equipmentDefs);
            UnlockableCatalog.unlockableDefs = Indexed(All(p => p.unlockableDefs), (d, i) => d.index = (UnlockableIndex)i);
            NetworkSoundEventCatalog.defs = Indexed(All(p => p.networkSoundEventDefs), (d, i) => d.index = (NetworkSoundEventIndex)i);
            EffectCatalog.effectDefs = Indexed(All(p => p.effectDefs), (d, i) => d.index = (EffectIndex)i);
            SurvivorCatalog.survivorDefs = Indexed(All(p => p.survivorDefs), (d, i) => d.survivorIndex = (SurvivorIndex)i);
            SkinCatalog.Init();
            // An item with no tier def takes the registered one of its tier.
            foreach (ItemDef item in ItemCatalog.itemDefs.Where(d => !d._itemTierDef))
            {
                item._itemTierDef = ItemTierCatalog.GetItemTierDef(item.deprecatedTier);
            }
        }

        private static T[] Indexed<T>(T[] assets, Action<T, int> setIndex)
        {
            for (int i = 0; i < assets.Length; i++) setIndex(assets[i], i);
            return assets;
        }
    }

    public static class BodyCatalog
    {
        private static GameObject[] bodyPrefabs = new GameObject[0];

        public static int bodyCount => bodyPrefabs.Length;

        public static IEnumerable<GameObject> allBodyPrefabs => bodyPrefabs;

        internal static void Init(GameObject[] prefabs)
        {
            bodyPrefabs = prefabs;
            for (int i = 0; i < prefabs.Length; i++)
            {
                CharacterBody body = prefabs[i].GetComponent<CharacterBody>();
                if (body) body.bodyIndex = (BodyIndex)i;
            }
        }

        public static GameObject GetBodyPrefab(BodyIndex bodyIndex) => bodyIndex >= 0 && (int)bodyIndex < bodyPrefabs.Length ? bodyPrefabs[(int)bodyIndex] : null;

        public static string GetBodyName(BodyIndex bodyIndex) => GetBodyPrefab(bodyIndex)?.name;

        public static BodyIndex FindBodyIndex(string bodyName) => (BodyIndex)Array.FindIndex(bodyPrefabs, p => p.name == bodyName);

        public static BodyIndex FindBodyIndex(GameObject bodyObject)
        {
            CharacterBody body = bodyObject ? bodyObject.GetComponent<CharacterBody>() : null;
            return body ? body.bodyIndex : BodyIndex.None;
        }

        public static GameObject FindBodyPrefab(string bodyName) => GetBodyPrefab(FindBodyIndex(bodyName));
    }

    public static class MasterCatalog
    {
        internal static GameObject[] masterPrefabs = new GameObject[0];

        public static IEnumerable<GameObject> allMasters => masterPrefabs;

        public static GameObject FindMasterPrefab(string name) => masterPrefabs.FirstOrDefault(p => p.name == name);
    }

    public static class ProjectileCatalog
    {
        internal static GameObject[] projectilePrefabs = new GameObject[0];

        public static int projectilePrefabCount => projectilePrefabs.Length;

        public static GameObject GetProjectilePrefab(int projectileIndex) => projectileIndex >= 0 && projectileIndex < projectilePrefabs.Length ? projectilePrefabs[projectileIndex] : null;
    }

    public static class EntityStateCatalog
    {
        internal static Type[] stateTypes = new Type[0];

        public static IEnumerable<Type> allStateTypes => stateTypes;
    }

    public static class BuffCatalog
    {
        internal static BuffDef[] buffDefs = new BuffDef[0];

        public static int buffCount => buffDefs.Length;

        public static BuffDef GetBuffDef(BuffIndex buffIndex) => buffIndex >= 0 && (int)buffIndex < buffDefs.Length ? buffDefs[(int)buffIndex] : null;
    }

    public static class ItemTierCatalog
    {
        internal static ItemTierDef[] itemTierDefs = new ItemTierDef[0];

        public static IEnumerable<ItemTierDef> allItemTierDefs => itemTierDefs;

        public static ItemTierDef GetItemTierDef(ItemTier itemTier) => itemTierDefs.FirstOrDefault(d => d.tier == itemTier);
    }

    public static class ItemCatalog
    {
        internal static ItemDef[] itemDefs = new ItemDef[0];

        public static int itemCount => itemDefs.Length;

        public static IEnumerable<ItemIndex> allItems => itemDefs.Select(d => d.itemIndex);

        public static IEnumerable<ItemDef> allItemDefs => itemDefs;

        public static ItemDef GetItemDef(ItemIndex itemIndex) => itemIndex >= 0 && (int)itemIndex < itemDefs.Length ? itemDefs[(int)itemIndex] : null;

        public static ItemIndex FindItemIndex(string itemName) => (ItemIndex)Array.FindIndex(itemDefs, d => d.name == itemName);
    }

    public static class EquipmentCatalog
    {
        internal static EquipmentDef[] equipmentDefs = new EquipmentDef[0];

        public static int equipmentCount => equipmentDefs.Length;

        public static EquipmentDef GetEquipmentDef(EquipmentIndex equipmentIndex) =>
            equipmentIndex >= 0 && (int)equipmentIndex < equipmentDefs.Length ? equipmentDefs[(int)equipmentIndex] : null;
    }

    public static class UnlockableCatalog
    {
        internal static UnlockableDef[] unlockableDefs = new UnlockableDef[0];

        public static int unlockableCount => unlockableDefs.Length;

        public static UnlockableDef GetUnlockableDef(string name) => unlockableDefs.FirstOrDefault(d => d.cachedName == name);
    }

    public static class NetworkSoundEventCatalog
    {
        internal static NetworkSoundEventDef[] defs = new NetworkSoundEventDef[0];

        public static string GetEventNameFromNetworkSoundEventIndex(NetworkSoundEventIndex index) => index >= 0 && (int)index < defs.Length ? defs[(int)index].eventName : null;
    }

    public static class EffectCatalog
    {
        internal static EffectDef[] effectDefs = new EffectDef[0];

        public static int effectCount => effectDefs.Length;

        public static EffectDef GetEffectDef(EffectIndex effectIndex) => effectIndex >= 0 && (int)effectIndex < effectDefs.Length ? effectDefs[(int)effectIndex] : null;
    }

    public static class SurvivorCatalog
    {
        internal static SurvivorDef[] survivorDefs = new SurvivorDef[0];

        public static int survivorCount => survivorDefs.Length;

        public static IEnumerable<SurvivorDef> allSurvivorDefs => survivorDefs;

        public static SurvivorDef GetSurvivorDef(SurvivorIndex survivorIndex) =>
            survivorIndex >= 0 && (int)survivorIndex < survivorDefs.Length ? survivorDefs[(int)survivorIndex] : null;

        public static SurvivorDef FindSurvivorDefFromBody(GameObject bodyPrefab) => bodyPrefab ? survivorDefs.FirstOrDefault(d => d.bodyPrefab == bodyPrefab) : null;
    }

    // Each registered body's skins are those of the skin controller on its model.
    public static class SkinCatalog
    {
        private static SkinDef[][] skinsByBody = new SkinDef[0][];

        internal static void Init()
        {
            int next = 0;
            skinsByBody = BodyCatalog.allBodyPrefabs.Select(b => b.GetComponentInChildren<ModelSkinController>(true)?.skins ?? new SkinDef[0]).ToArray();
            foreach (SkinDef skin in skinsByBody.SelectMany(s => s).Where(s => s && s.skinIndex == SkinIndex.None)) skin.skinIndex = (SkinIndex)next++;
        }

        public static SkinDef[] GetBodySkinDefs(BodyIndex bodyIndex) => bodyIndex >= 0 && (int)bodyIndex < skinsByBody.Length ? skinsByBody[(int)bodyIndex] : new SkinDef[0];

        public static int GetBodySkinCount(BodyIndex bodyIndex) => GetBodySkinDefs(bodyIndex).Length;
    }
}
