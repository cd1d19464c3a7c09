/*
 * Opens a sub-shop for each button, chosen by the button's index in ListShopBtn. The gem, hero and
 * defense-item shops first request their category's items from WebAPIConfig and show their dialog
 * only in that callback. The soldier and free-gem shops open at once.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using TowerDefense.Data;
using TowerDefence;

public class ShopDialog : BaseDialog
{
	public UIButton CloseBtn;
	public UIButton[] ListShopBtn;


	private void Start()
	{
		EventDelegate.Add(CloseBtn.onClick, () => Close());

		for (int index = 0; index < ListShopBtn.Length; index++)
		{
			// Copy the index so each closure keeps its own value instead of the loop's final one.
			int tempI = index;
			EventDelegate.Add(ListShopBtn[index].onClick, () => OpenShopDialog(tempI));
		}
	}

	private void OpenShopDialog(int dialogType)
	{
		// Inspector order of ListShopBtn picks the shop, and an index above 4 does nothing; for
		// example, index 4 requests category 3, then shows SHOP_ITEM_DEFEND.
		switch (dialogType)
		{
			case 0:
				Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(1, 1, (() => DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_GEM_DIALOG)));
				break;
			case 1:
				Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(2, 1, (() => DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_HERO_DIALOG)));
				break;
			case 2:
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_SOLDIER_DIALOG);
				break;
			case 3:
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_FREE_GEM_DIALOG);
				break;
			case 4:
				Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(3, 1, (() => DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_ITEM_DEFEND)));
				break;
		}
	}
}
