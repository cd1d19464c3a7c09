using System;
using System.Collections;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's content packs through the asset-bundle manager and hands out their assets and
/// scenes. Lives across scene loads.
/// </summary>
public class TWAssetBundleManager : Singleton<TWAssetBundleManager>
{
    public const string LOCALIZATION = "localization";
    public const string DONT_DESTROY = "dontdestroy";
    public const string SOUND_BUNDLE = "sound";
    public const string PREFAB_LOGIN = "prefab_login";
    public const string PREFAB_MAIN = "prefab_main";
    public const string PREFAB_MAP = "prefab_map";
    public const string PREFAB_RANKING = "prefab_ranking";
    public const string PREFAB_PREPVP = "prefab_prepvp";
    public const string PREFAB_CAMPAIGN = "prefab_campaign";
    public const string SCENES = "scenes";

    /// <summary>
    /// The DONT_DESTROY pack's prefabs that live for the whole run: made once, when the pack is
    /// first loaded, and kept across scene loads.
    /// </summary>
    static readonly string[] KeptPrefabs = { "DontDestroy", "DialogManager", "SoundManager", "Toast", "CampaignNetworkHandler" };

    bool keptObjectsMade;

    public static TWAssetBundleManager instance
    {
        get { return Instance; }
    }

    public IEnumerator Initialize()
    {
        AssetBundleLoadOperation request = AssetBundleManager.Initialize();
        if (request != null)
        {
            yield return StartCoroutine(request);
        }
    }

    /// <summary>
    /// Loads the whole pack and reports its progress from 0 to 1. A pack that fails to load is
    /// logged and reports nothing more.
    /// </summary>
    public IEnumerator LoadAllAssetBundle(string assetBundleName, Action<float> onProgress = null)
    {
        if (onProgress != null)
        {
            onProgress(0);
        }
        AssetBundleManager.LoadAssetBundle(assetBundleName);
        string error;
        while (AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error) == null)
        {
            if (!string.IsNullOrEmpty(error))
            {
                MyDebug.LogError(error);
                yield break;
            }
            yield return null;
        }
        if (onProgress != null)
        {
            onProgress(1);
        }
        if (assetBundleName == DONT_DESTROY && !keptObjectsMade)
        {
            keptObjectsMade = true;
            foreach (string prefabName in KeptPrefabs)
            {
                DontDestroyOnLoad(Instantiate(GetAsset<GameObject>(DONT_DESTROY, prefabName)));
            }
        }
    }

    /// <summary>
    /// Null, with an error logged, when the pack is not loaded.
    /// </summary>
    public T GetAsset<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
    {
        string error;
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error);
        if (bundle == null)
        {
            MyDebug.LogError("Asset bundle " + assetBundleName + " is not loaded" + (string.IsNullOrEmpty(error) ? "" : ": " + error));
            return null;
        }
        return bundle.m_AssetBundle.LoadAsset<T>(assetName);
    }

    /// <summary>
    /// Loads the scene from its pack, loading the pack first when it is not loaded.
    /// </summary>
    public void LoadLevel(string assetBundleName, string sceneName)
    {
        StartCoroutine(IELoadLevel(assetBundleName, sceneName));
    }

    IEnumerator IELoadLevel(string assetBundleName, string sceneName)
    {
        string error;
        if (AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out error) == null)
        {
            yield return StartCoroutine(LoadAllAssetBundle(assetBundleName));
        }
        SceneManager.LoadScene(sceneName);
    }
}
