// Stand-in for the game's RoR2.ContentManagement: content packs, their providers, and the collect step that fills the catalogs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RoR2.Skills;
using UnityEngine;

namespace RoR2.ContentManagement
{
    public interface IContentPackProvider
    {
        string identifier { get; }

        IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);

        IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);

        IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    public class ContentPackLoadArgs
    {
        public float progress;

        public void ReportProgress(float value) => progress = value;
    }

    public class LoadStaticContentAsyncArgs : ContentPackLoadArgs
    {
    }

    public class GetContentPackAsyncArgs : ContentPackLoadArgs
    {
        public ContentPack output;
    }

    public class FinalizeAsyncArgs : ContentPackLoadArgs
    {
    }

    public class NamedAssetCollection<T> : IEnumerable<T>
    {
        private readonly List<T> assets = new List<T>();

        public void Add(T[] newAssets) => assets.AddRange(newAssets.Where(a => a != null && !assets.Contains(a)));

        public IEnumerator<T> GetEnumerator() => assets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => assets.GetEnumerator();
    }

    public class ContentPack
    {
        public string identifier;
        public NamedAssetCollection<GameObject> bodyPrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<GameObject> masterPrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<GameObject> projectilePrefabs = new NamedAssetCollection<GameObject>();
        public NamedAssetCollection<EffectDef> effectDefs = new NamedAssetCollection<EffectDef>();
        public NamedAssetCollection<SurvivorDef> survivorDefs = new NamedAssetCollection<SurvivorDef>();
        public NamedAssetCollection<SkillDef> skillDefs = new NamedAssetCollection<SkillDef>();
        public NamedAssetCollection<SkillFamily> skillFamilies = new NamedAssetCollection<SkillFamily>();
        public NamedAssetCollection<Type> entityStateTypes = new NamedAssetCollection<Type>();
        public NamedAssetCollection<BuffDef> buffDefs = new NamedAssetCollection<BuffDef>();
        public NamedAssetCollection<ItemDef> itemDefs = new NamedAssetCollection<ItemDef>();
        public NamedAssetCollection<ItemTierDef> itemTierDefs = new NamedAssetCollection<ItemTierDef>();
        public NamedAssetCollection<EquipmentDef> equipmentDefs = new NamedAssetCollection<EquipmentDef>();
        public NamedAssetCollection<UnlockableDef> unlockableDefs = new NamedAssetCollection<UnlockableDef>();
        public NamedAssetCollection<NetworkSoundEventDef> networkSoundEventDefs = new NamedAssetCollection<NetworkSoundEventDef>();

        // Adds every asset of src to dest, collection by collection.
        public static void Copy(ContentPack src, ContentPack dest)
        {
            dest.identifier = src.identifier;
            foreach (var f in typeof(ContentPack).GetFields().Where(f => f.FieldType.IsGenericType))
            {
                object from = f.GetValue(src), to = f.GetValue(dest);
                var items = ((IEnumerable)from).Cast<object>().ToArray();
                Array typed = Array.CreateInstance(f.FieldType.GetGenericArguments()[0], items.Length);
                Array.Copy(items, typed, items.Length);
                f.FieldType.GetMethod("Add").Invoke(to, new object[] { typed });
            }
        }
    }

    public static class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);

        public static event Action<AddContentPackProviderDelegate> collectContentPackProviders;

        // Host side: asks for the providers, runs each one's three steps to completion in order,
        // then gives every catalog its content with indices. The game's own content comes first.
        internal static void Collect()
        {
            var providers = new List<IContentPackProvider>();
            collectContentPackProviders?.Invoke(providers.Add);
            var packs = new List<ContentPack> { GameContent.Pack() };
            // All three provider steps run to completion within this one call, unlike the game,
            // which spreads content loading over frames during its loading screen.
            foreach (IContentPackProvider p in providers) Complete(p.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()));
            foreach (IContentPackProvider p in providers)
            {
                var args = new GetContentPackAsyncArgs { output = new ContentPack { identifier = p.identifier } };
                Complete(p.GenerateContentPackAsync(args));
                packs.Add(args.output);
            }
            foreach (IContentPackProvider p in providers) Complete(p.FinalizeAsync(new FinalizeAsyncArgs()));
            Catalogs.Init(packs);
        }

        private static void Complete(IEnumerator e)
        {
            while (e != null && e.MoveNext())
            {
                if (e.Current is IEnumerator inner) Complete(inner);
            }
        }
    }
}
