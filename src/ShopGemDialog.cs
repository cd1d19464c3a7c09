using UnityEngine;
using TowerDefense.Data;
using TowerDefence.Network;

/// <summary>
/// Gems: the packs bought in the store (category 0 of ShareData.ListGemItemData, which the web API
/// filled before the dialog opened), and the phone-card top-up: the gems each card value gives
/// (category 1), the card types of the web API, a card's pin and serial, and the player's past
/// top-ups.
/// </summary>
public class ShopGemDialog : BaseDialog
{
    /// <summary>The toggle group of the card types.</summary>
    const int TOGGLE_CARD_TYPE = 4;

    public UIButton CloseBtn;

    [Header("Gem packs")]
    public GameObject ShopGemItemPrefab;
    public UIGrid GemsHolder;

    [Header("Card top-up")]
    public GameObject CardTopupItemPrefab;
    public UIGrid CardValuesHolder;
    public GameObject CardTypePrefab;
    public UIGrid CardTypesHolder;
    public UIInput PinInput;
    public UIInput SerialInput;
    public UIButton TopupBtn;

    [Header("Top-up history")]
    public GameObject TopupHistoryItemPrefab;
    public UIGrid HistoryHolder;
    public UIButton HistoryBtn;

    private string _cardType;

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        foreach (WSGemItemData.Data data in ShareData.ListGemItemData.GetListGemData())
        {
            NGUITools.AddChild(GemsHolder.gameObject, ShopGemItemPrefab).GetComponent<ShopGemItem>().SetItemData(data);
        }
        GemsHolder.Reposition();
        foreach (WSGemItemData.Data data in ShareData.ListGemItemData.GetListCardData())
        {
            NGUITools.AddChild(CardValuesHolder.gameObject, CardTopupItemPrefab).GetComponent<CardTopupItem>().SetData(data);
        }
        CardValuesHolder.Reposition();
        EventDelegate.Add(TopupBtn.onClick, Topup);
        EventDelegate.Add(HistoryBtn.onClick, () => Singleton<WebAPIConfig>.Instance.GetTopupHistory(ShareData.Token, 1, ShowHistory));
        Singleton<WebAPIConfig>.Instance.GetListCardType(ShareData.Token, ShowCardTypes);
    }

    /// <summary>One toggle a card type, named after it; the first is chosen.</summary>
    private void ShowCardTypes(WSCardType cardTypes)
    {
        if (cardTypes.code != (int)WSRootData.MsgCodeStatus.SUCCESS)
        {
            Toast.Instance.ShowToast(cardTypes.msg);
            return;
        }
        foreach (WSCardType.Data card in cardTypes.data.cardType)
        {
            GameObject item = NGUITools.AddChild(CardTypesHolder.gameObject, CardTypePrefab);
            item.name = card.cardType;
            UIToggle toggle = item.GetComponent<UIToggle>();
            toggle.group = TOGGLE_CARD_TYPE;
            string cardType = card.cardType;
            EventDelegate.Add(toggle.onChange, () =>
            {
                if (toggle.value)
                {
                    _cardType = cardType;
                }
            });
            toggle.value = _cardType == null;
        }
        CardTypesHolder.Reposition();
    }

    /// <summary>The server turns the card's value into gems; the gem count is then asked for again.</summary>
    private void Topup()
    {
        Singleton<WebAPIConfig>.Instance.Topup(ShareData.Token, _cardType, PinInput.value, SerialInput.value, (WSTopupResult result) =>
        {
            if (result.code == (int)WSRootData.MsgCodeStatus.SUCCESS)
            {
                Toast.Instance.ShowToast(Localization.Get("Toast.ThankForYourPurchase") + " " + result.data.gem + " gems");
                MyNetworkHandler.Instance.UpdateGem();
            }
            else
            {
                Toast.Instance.ShowToast(result.msg);
            }
        });
    }

    /// <summary>The top-ups of every page, newest first; none yet leaves the list empty.</summary>
    private void ShowHistory()
    {
        for (int i = HistoryHolder.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(HistoryHolder.transform.GetChild(i).gameObject);
        }
        if (ShareData.ListTopupHistory != null)
        {
            foreach (WSTopupHistory.Data data in ShareData.ListTopupHistory.data)
            {
                NGUITools.AddChild(HistoryHolder.gameObject, TopupHistoryItemPrefab).GetComponent<TopupHistoryItem>().SetData(data);
            }
        }
        HistoryHolder.Reposition();
    }
}
