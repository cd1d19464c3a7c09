// Stand-in for the device's push-notification plugin (the Java class com.library.pushnotification.
// PushNotification that PushNotification calls): a plain stand-in that registers the device at once and
// hands the receiver a device token made from the device id.
using UnityEngine;

namespace Push
{
    public static class PushService
    {
        internal static object Call(string member, object[] args)
        {
            if (member == "onCreate")
            {
                GameObject receiver = GameObject.Find((string)args[1]);
                if (receiver != null) receiver.SendMessage((string)args[2], "push-" + SystemInfo.deviceUniqueIdentifier);
            }
            return null;
        }
    }
}
