// Stand-in for the game's RoR2.LegacyResourcesAPI: the game's assets by path, read from stubs/assets.txt.
namespace RoR2
{
    public static class LegacyResourcesAPI
    {
        // Null when there is no such asset, like a resource load.
        public static T Load<T>(string path) where T : UnityEngine.Object => Stubs.AssetTable.Game.Load<T>(path);
    }
}
