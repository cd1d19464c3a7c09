using UnityEngine;
using TowerDefense.Data;

/// <summary>
/// The hero packs of the shop, as the web API listed them (WebAPIConfig.GetShopCategoryItemByType
/// fills ShareData.ListHeroItemData before the dialog opens).
/// </summary>
public class ShopHeroDialog : BaseDialog
{
    public GameObject ShopHeroItemPrefab;
    public UIGrid ItemsHolder;
    public UIButton CloseBtn;

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        foreach (WSHeroItemData.Data data in ShareData.ListHeroItemData.data)
        {
            NGUITools.AddChild(ItemsHolder.gameObject, ShopHeroItemPrefab).GetComponent<ShopHeroItem>().SetItemData(data);
        }
        ItemsHolder.Reposition();
    }
}
