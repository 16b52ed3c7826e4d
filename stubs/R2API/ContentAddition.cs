// Stand-in for R2API's ContentAddition: content given by plug-ins, handed to the game as one content pack.
using System.Collections;
using System.Linq;
using R2API.ContentManagement;
using RoR2;
using RoR2.ContentManagement;
using UnityEngine;

namespace R2API
{
    public static class ContentAddition
    {
        public static bool AddBody(GameObject bodyPrefab) => Add(R2APIContentPackProvider.pending.bodyPrefabs, bodyPrefab);

        public static bool AddMaster(GameObject masterPrefab) => Add(R2APIContentPackProvider.pending.masterPrefabs, masterPrefab);

        public static bool AddItemTierDef(ItemTierDef itemTierDef) => Add(R2APIContentPackProvider.pending.itemTierDefs, itemTierDef);

        // False when the asset was already added.
        private static bool Add<T>(NamedAssetCollection<T> collection, T asset)
        {
            if (collection.Contains(asset))
            {
                return false;
            }
            collection.Add(new[] { asset });
            return true;
        }
    }
}

namespace R2API.ContentManagement
{
    public class R2APIContentPackProvider : IContentPackProvider
    {
        internal static ContentPack pending = new ContentPack { identifier = "R2API" };

        static R2APIContentPackProvider()
        {
            ContentManager.collectContentPackProviders += add => add(new R2APIContentPackProvider());
        }

        public string identifier => pending.identifier;

        public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args)
        {
            yield break;
        }

        public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args)
        {
            ContentPack.Copy(pending, args.output);
            yield break;
        }

        public IEnumerator FinalizeAsync(FinalizeAsyncArgs args)
        {
            yield break;
        }
    }
}
