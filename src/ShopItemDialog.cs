using UnityEngine;
using TowerDefense.Data;

/// <summary>
/// The items of the shop, as the web API listed them (WebAPIConfig.GetShopCategoryItemByType fills
/// ShareData.ListItemItemData before the dialog opens), each with the count the player owns.
/// </summary>
public class ShopItemDialog : BaseDialog
{
    public GameObject ShopItemItemPrefab;
    public UIGrid ItemsHolder;
    public UIButton CloseBtn;

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        foreach (WSItemItemData.Data data in ShareData.ListItemItemData.data)
        {
            NGUITools.AddChild(ItemsHolder.gameObject, ShopItemItemPrefab).GetComponent<ShopItemItem>().SetItemData(data);
        }
        ItemsHolder.Reposition();
    }
}
