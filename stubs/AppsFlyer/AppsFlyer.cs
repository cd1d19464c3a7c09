// Stand-in for the analytics library (AppsFlyer): a plain stand-in that logs what the game reports.
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { Debug.Log("AppsFlyer key " + key); }
    public static void setAppID(string appId) { Debug.Log("AppsFlyer app " + appId); }
    public static void setGCMProjectNumber(string number) { Debug.Log("AppsFlyer GCM project " + number); }
}
