using UnityEngine;

/// <summary>
/// Registers the device with the push service through the Android push plugin. The plugin answers
/// by sending the device token to the receiver's object (OnRegisterPushToken), which hands it to
/// the web API.
/// </summary>
public class PushNotification
{
    public static void OnCreate(MonoBehaviour receiver)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            using (AndroidJavaClass jsc = new AndroidJavaClass("com.library.pushnotification.PushNotification"))
            {
                jsc.CallStatic("onCreate", jo, receiver.gameObject.name, "OnRegisterPushToken");
            }
        }
    }
}
