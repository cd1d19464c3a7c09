/*
 * A boot screen that first fetches the server config. It then either stops on a maintenance or
 * outdated-version dialog, or runs a coroutine that loads asset bundle groups in a fixed order
 * while driving a progress bar from 0 to 100. Mathf.Lerp maps each group's progress callback into
 * that group's own slice of the bar. When the last group finishes, the Login scene is loaded from
 * the scenes bundle.
 */
using UnityEngine;
using System.Collections;
using TowerDefence.Network;
using TowerDefense.Audio;
using System.Collections.Generic;
using AssetBundles;

public class LoadingScene : MonoBehaviour
{

    public UIProgressBar loadingProgressBar;
    public UILabel loadingLbl;

    public GameObject mainDialog;
    public UILabel mainContent;
    public UILabel mainBtnText;
    public UIButton mainBtn;

    // Use this for initialization
    void Start()
    {
        // Keeps the device from dimming or sleeping while the bundles download.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Singleton<ServerConfig>.Instance.LoadConfig(OnLoadConfigComplete);
    }

    void OnLoadConfigComplete() {
        if(Singleton<ServerConfig>.Instance.isServerMaintenance) {
			mainDialog.gameObject.SetActive(true);
            mainContent.text = Singleton<ServerConfig>.Instance.serverMaintenanceMsg;
            mainBtnText.text = "Try again";
			// Set replaces the previous handler rather than adding one, so repeated retries don't
			// stack callbacks; each retry reruns this whole check.
			EventDelegate.Set (mainBtn.onClick, () => {
				Singleton<ServerConfig>.Instance.LoadConfig(OnLoadConfigComplete);
			});
			return;
        }

        // If comparing the installed version with the store version gives a result below zero,
        // loading is blocked and the button only opens the store link.
        if(Utils.CompareVersion(Application.version, Singleton<ServerConfig>.Instance.storeVersion) < 0) {
			Debug.Log("Curr: " + Application.version + " Ser: " + Singleton<ServerConfig>.Instance.storeVersion);
			mainDialog.gameObject.SetActive(true);
            mainContent.text = "An update for 7 Kingdoms is available. Please update to continue.";
            mainBtnText.text = "Update";
            EventDelegate.Set (mainBtn.onClick, () => {
                Application.OpenURL(Singleton<ServerConfig>.Instance.linkStore);
            });
            return;
        }
		mainDialog.gameObject.SetActive(false);
        StartCoroutine(IELoadResourceAndStartGame());
    }

    IEnumerator IELoadResourceAndStartGame() {
        loadingProgressBar.gameObject.SetActive(true);

        yield return StartCoroutine(TWAssetBundleManager.instance.Initialize());

        // The localization bundle loads first and has no progress callback, so the bar stays
        // untouched until the next group starts.
        yield return StartCoroutine(TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.LOCALIZATION));
        Localization.LoadDictionary(
            TWAssetBundleManager.instance.GetAsset<TextAsset>(TWAssetBundleManager.LOCALIZATION, "Localization")
        );

        // Each group owns a fixed, contiguous slice of the bar, so it never moves backward between
        // groups. For example, progress 0.5 in the map group gives Lerp(33, 48, 0.5) = 40.5.
        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.DONT_DESTROY, 
            (progress) => UpdateProgress(Mathf.Lerp(0, 17, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.SOUND_BUNDLE, 
            (progress) => UpdateProgress(Mathf.Lerp(17, 25, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.PREFAB_LOGIN, 
            (progress) => UpdateProgress(Mathf.Lerp(25, 29, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.PREFAB_MAIN, 
            (progress) => UpdateProgress(Mathf.Lerp(29, 33, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.PREFAB_MAP, 
            (progress) => UpdateProgress(Mathf.Lerp(33, 48, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.PREFAB_RANKING, 
            (progress) => UpdateProgress(Mathf.Lerp(48, 52, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.PREFAB_PREPVP, 
            (progress) => UpdateProgress(Mathf.Lerp(52, 60, progress))
        ));

        yield return StartCoroutine(
            TWAssetBundleManager.instance.LoadAllAssetBundle(TWAssetBundleManager.PREFAB_CAMPAIGN, 
            (progress) => UpdateProgress(Mathf.Lerp(60, 100, progress))
        ));

        TWAssetBundleManager.instance.LoadLevel(TWAssetBundleManager.SCENES, "Login");
    }

    /// <summary>
    /// Takes a percentage from 0 to 100, while the bar wants 0 to 1. So 40.5 becomes 0.405, and the
    /// label reads "Loading 40.50%".
    /// </summary>
    void UpdateProgress(float progress) {
        loadingProgressBar.value = progress / 100f;
        loadingLbl.text = "Loading " + progress.ToString("0.00") + "%";
    }
}
