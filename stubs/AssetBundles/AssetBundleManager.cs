// Stand-in for the asset-bundle manager library (AssetBundles): loads content packs by name through the
// engine's AssetBundle and holds each one, counted, until as many unloads have come as loads.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>A loaded pack and the number of loads that hold it.</summary>
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 1;
        }
    }

    /// <summary>A load that a coroutine waits on; it ends when IsDone.</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    /// <summary>The manifest load of Initialize. The packs here read the engine's assets, which need no manifest, so it is done at once.</summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
        public override bool IsDone() { return true; }
    }

    public static class AssetBundleManager
    {
        static readonly Dictionary<string, LoadedAssetBundle> loadedBundles = new Dictionary<string, LoadedAssetBundle>();
        static readonly Dictionary<string, string> errors = new Dictionary<string, string>();
        static bool initialized;

        /// <summary>Must run before any pack is loaded.</summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            initialized = true;
            return new AssetBundleLoadManifestOperation();
        }

        /// <summary>Loads the pack, or counts one more load of a pack already loaded.</summary>
        public static void LoadAssetBundle(string assetBundleName)
        {
            if (!initialized)
            {
                Debug.LogError("Please initialize AssetBundleManager by calling AssetBundleManager.Initialize()");
                return;
            }
            LoadedAssetBundle bundle;
            if (loadedBundles.TryGetValue(assetBundleName, out bundle))
            {
                bundle.m_ReferencedCount++;
                return;
            }
            errors.Remove(assetBundleName);
            AssetBundle assetBundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, "AssetBundles", assetBundleName));
            if (assetBundle == null) errors[assetBundleName] = "Failed to load the asset bundle " + assetBundleName;
            else loadedBundles[assetBundleName] = new LoadedAssetBundle(assetBundle);
        }

        /// <summary>The pack when it is loaded, else null; error tells why a load failed.</summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            errors.TryGetValue(assetBundleName, out error);
            LoadedAssetBundle bundle;
            loadedBundles.TryGetValue(assetBundleName, out bundle);
            return bundle;
        }

        /// <summary>Takes back one load; the last one unloads the pack (objects made from it stay).</summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (!loadedBundles.TryGetValue(assetBundleName, out bundle)) return;
            if (--bundle.m_ReferencedCount > 0) return;
            bundle.m_AssetBundle.Unload(false);
            loadedBundles.Remove(assetBundleName);
        }
    }
}
