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

    public enum SkinIndex
    {
        None = -1
    }

    public enum NetworkSoundEventIndex
    {
        Invalid = -1
    }

    public class NetworkSoundEventDef : ScriptableObject
    {
        public NetworkSoundEventIndex index = NetworkSoundEventIndex.Invalid;
        public string eventName;
    }

    public class EffectDef
    {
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
            EntityStateCatalog.stateTypes = All(p => p.entityStateTypes);
            ItemTierCatalog.itemTierDefs = All(p => p.itemTierDefs);
            ItemCatalog.itemDefs = Indexed(All(p => p.itemDefs), (d, i) => d.itemIndex = (ItemIndex)i);
            EquipmentCatalog.equipmentDefs = Indexed(All(p => p.equipmentDefs), (d, i) => d.equipmentIndex = (EquipmentIndex)i);
            PickupCatalog.Init(ItemCatalog.itemDefs, EquipmentCatalog.equipmentDefs);
            UnlockableCatalog.unlockableDefs = All(p => p.unlockableDefs);
            Indexed(All(p => p.networkSoundEventDefs), (d, i) => d.index = (NetworkSoundEventIndex)i);
            SurvivorCatalog.survivorDefs = All(p => p.survivorDefs);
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

        public static IEnumerable<GameObject> allBodyPrefabs => bodyPrefabs;

        internal static void Init(GameObject[] prefabs)
        {
            // Bodies are numbered in pack order here, while the game sorts body prefabs by name
            // before numbering them, so a body's index here can differ from its index in the game.
            bodyPrefabs = prefabs;
            for (int i = 0; i < prefabs.Length; i++)
            {
                CharacterBody body = prefabs[i].GetComponent<CharacterBody>();
                if (body) body.bodyIndex = (BodyIndex)i;
            }
        }

        public static GameObject GetBodyPrefab(BodyIndex bodyIndex) => bodyIndex >= 0 && (int)bodyIndex < bodyPrefabs.Length ? bodyPrefabs[(int)bodyIndex] : null;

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

    public static class EntityStateCatalog
    {
        internal static Type[] stateTypes = new Type[0];

        public static IEnumerable<Type> allStateTypes => stateTypes;
    }

    public static class ItemTierCatalog
    {
        internal static ItemTierDef[] itemTierDefs = new ItemTierDef[0];

        public static ItemTierDef GetItemTierDef(ItemTier itemTier) => itemTierDefs.FirstOrDefault(d => d.tier == itemTier);
    }

    public static class ItemCatalog
    {
        internal static ItemDef[] itemDefs = new ItemDef[0];

        public static IEnumerable<ItemDef> allItemDefs => itemDefs;

        public static ItemDef GetItemDef(ItemIndex itemIndex) => itemIndex >= 0 && (int)itemIndex < itemDefs.Length ? itemDefs[(int)itemIndex] : null;
    }

    public static class EquipmentCatalog
    {
        internal static EquipmentDef[] equipmentDefs = new EquipmentDef[0];
    }

    public static class UnlockableCatalog
    {
        internal static UnlockableDef[] unlockableDefs = new UnlockableDef[0];

        public static UnlockableDef GetUnlockableDef(string name) => unlockableDefs.FirstOrDefault(d => d.cachedName == name);
    }

    public static class SurvivorCatalog
    {
        internal static SurvivorDef[] survivorDefs = new SurvivorDef[0];

        public static IEnumerable<SurvivorDef> allSurvivorDefs => survivorDefs;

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
    }
}
