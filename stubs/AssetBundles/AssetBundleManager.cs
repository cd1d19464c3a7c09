// Stand-in for the asset-bundle manager library (AssetBundles).
namespace AssetBundles
{
    public static class AssetBundleManager
    {
        public static void UnloadAssetBundle(string assetBundleName) { }
    }
}
