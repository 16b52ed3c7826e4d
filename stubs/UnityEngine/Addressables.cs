// Stand-in for Unity's Addressables loading: the game's assets by key, read from stubs/assets.txt.
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) where T : Object
        {
            T asset = Stubs.AssetTable.Game.Load<T>(key.ToString());
            // A missing key throws here at once, while Addressables reports it through a failed
            // handle.
            if (asset == null) throw new KeyNotFoundException("Addressables: no " + typeof(T).Name + " '" + key + "' in assets.txt");
            return new AsyncOperationHandle<T>(asset);
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        private readonly TObject result;

        internal AsyncOperationHandle(TObject result)
        {
            this.result = result;
        }

        public TObject WaitForCompletion() => result;
    }
}
