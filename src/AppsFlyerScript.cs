/*
 * Configures the AppsFlyer SDK on Start with the key, the Android package as app id, and a GCM
 * project number.
 */
using UnityEngine;

public class AppsFlyerScript : MonoBehaviour {
    public string appsFlyerKey;
    public string iOSAppID;
    public string androidPackage;

    void Start()
    {
        AppsFlyer.setAppsFlyerKey (appsFlyerKey);
        AppsFlyer.setAppID (androidPackage);
        AppsFlyer.setGCMProjectNumber("YOUR_GCM_PROJECT_NUMBER");
    }
}
