/*
 * Connects Android in-app billing through Unity's JNI helpers. OnCreate gives the Java class's
 * static onCreate the current activity and a BillingEventImpl listener. PurchaseItem asks the Java
 * class to buy a product id, and DestroyBilling calls its onDestroy. Results come back through the
 * listener: success forwards the signed data and signature to WebAPIConfig.Purchase.
 */
using UnityEngine;

public class BillingAndroid {

// ------------------------------------- ANDROID ------------------------------
    public static void OnCreate(BillingEventImpl eventHandler)
    {
        // The using blocks dispose the JNI class handles after each call, and currentActivity is
        // read again on every call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            using (AndroidJavaClass jsc = new AndroidJavaClass("com.library.billingandroid.BillingAndroidV3"))
            {
                jsc.CallStatic("onCreate", jo,eventHandler, true);
            }
        }
    }

    public static void PurchaseItem(string itemId)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

            using (AndroidJavaClass jsc = new AndroidJavaClass("com.library.billingandroid.BillingAndroidV3"))
            {
                jsc.CallStatic("BuyItemProduct",jo,itemId);
            }
        }
    }

    public static void DestroyBilling()
    {
        using (AndroidJavaClass jsc = new AndroidJavaClass("com.library.billingandroid.BillingAndroidV3"))
        {
            jsc.CallStatic("onDestroy");
        }
    }
}
public class BillingEventImpl : AndroidJavaProxy 
{
    /// <summary>
    /// The string passed to the base constructor names the Java listener interface. Java calls on
    /// it reach the C# methods below that have the same names.
    /// </summary>
    public BillingEventImpl() : base("com.library.billingandroid.BillingEventListener")
    {
        
    }
    public void OnPurchaseResult(string signedData, string signature)
    {
        // Both result callbacks hide the waiting panel first, so the UI unblocks whether the
        // purchase succeeded or failed.
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        Debug.LogError("signedData: " + signedData);
        Debug.LogError("signature: " + signature);
        Singleton<WebAPIConfig>.Instance.Purchase(1, signedData, signature);
    }
    public void OnError(string error)
    {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        Debug.LogError("Purchase Err: " + error);
    }
    public void OnDebug(string log)
    {}
}
