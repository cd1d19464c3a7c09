/// <summary>
/// In-app purchases through the Android billing plugin (BillingAndroid). The plugin is started on
/// first use with a BillingEventImpl, which takes the result on to the web API.
/// </summary>
public class IAPManager
{
    private static IAPManager _instance;

    public static IAPManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IAPManager();
            }
            return _instance;
        }
    }

    private IAPManager()
    {
        BillingAndroid.OnCreate(new BillingEventImpl());
    }

    /// <summary>
    /// Shows the waiting panel until the plugin answers (BillingEventImpl hides it).
    /// </summary>
    public void Purchase(string itemKey)
    {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        BillingAndroid.PurchaseItem(itemKey);
    }
}
