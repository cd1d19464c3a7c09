/*
 * Shows one consumable item in the shop with the quantity the player owns, and sends a buy request
 * on click. From Start until OnDestroy it listens for UPDATE_ITEM_QUANTITY and recomputes the
 * owned count from the shared user info each time.
 */
using UnityEngine;
using TowerDefense.Data;
using TowerDefence.Network;

public class ShopItemItem : MonoBehaviour 
{
	public UILabel						ItemName;
	public UISprite						Icons;
	public UISprite						ImageDesc;
	public UILabel						Desc;
	public UILabel						PriceLbl;
	public UIButton						BuyBtn;
	public WSItemItemData.Data 			ItemData;

	void Start()
	{
		EventManager.AddHandler (EventName.UPDATE_ITEM_QUANTITY,	UpdateQuantity);
	}
	public void SetItemData(WSItemItemData.Data data)
	{
		ItemData 				= data;   
		// The quantity is also refreshed here so the label is correct before any event arrives.
		UpdateQuantity();
		Icons.spriteName 		= data.image;
		Icons.MakePixelPerfect();
		ImageDesc.spriteName 	= data.image + "_Desc";
		ImageDesc.MakePixelPerfect();
		Desc.text 				= ItemData.description;
		PriceLbl.text 			= data.price.ToString();

		EventDelegate.Add(BuyBtn.onClick, delegate {
			MyNetworkHandler.Instance.BuyItem(ItemData.itemType);
		});
	}

	private void UpdateQuantity()
	{
		SkillItemData item = ShareData.MyUserInfo.GetItemByType(ItemData.itemType);
		// An item the player doesn't own shows as 0, and the [00FF00] tag colours the count green.
		ItemName.text = ItemData.name + ": [00FF00]" + (item == null ? 0 : item.quantity);
	}

	void OnDestroy()
	{
		EventManager.RemoveHandler (EventName.UPDATE_ITEM_QUANTITY, UpdateQuantity);
	}
}
