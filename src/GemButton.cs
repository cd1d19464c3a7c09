/*
 * Shows the player's gem count and opens the gem shop on click. The label refreshes in Start and
 * on each UPDATE_GEM event, and the handler is removed in OnDestroy.
 */
using UnityEngine;
using TowerDefense.Data;
using UnityEngine.SocialPlatforms;

public class GemButton : MonoBehaviour
{
    public UILabel gemLbl;
	
    void Start()
    {
        EventDelegate.Add(GetComponent<UIButton>().onClick, () =>
        {
            // Acts only while no gem shop dialog exists: the shop items for the category are
            // fetched first, and the dialog opens in the completion callback.
            if ( DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_GEM_DIALOG) == null)
            {
                Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(1,1, () =>
                {
                    DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_GEM_DIALOG);
                } );
            }
        });
        EventManager.AddHandler(EventName.UPDATE_GEM, UpdateUI );
        UpdateUI();
    }

    private void OnDestroy()
    {
        EventManager.RemoveHandler(EventName.UPDATE_GEM, UpdateUI);
    }

    private void UpdateUI()
    {
        gemLbl.text = Utils.FormatCurrency(ShareData.MyUserInfo.gems);
    }
}
