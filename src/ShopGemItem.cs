/*
 * Shows one gem pack in the shop and starts an in-app purchase for it. Start adds the buy handler
 * once, and the handler reads ItemData at click time, so SetItemData can be called again without
 * adding handlers. A click before any data is set does nothing.
 */
using UnityEngine;

public class ShopGemItem : MonoBehaviour 
{
	public UISprite 			Icons;
	public UILabel 				RewardLbl;
	public UILabel 				SaleDesc;
	public UILabel 				PriceLbl;
	public UILabel				percentDiscount;
	public UILabel 				discountAmount;
	public UIButton				BuyBtn;
	public WSGemItemData.Data 	ItemData;

	void Start ()
	{
		EventDelegate.Add (BuyBtn.onClick, delegate {	
			if (ItemData != null)
				IAPManager.instance.Purchase(ItemData.iapItemKey);
		});
	}
	public void SetItemData(WSGemItemData.Data data)
	{
		ItemData = data;
		Icons.spriteName = data.image;
		// These two icons get a fixed position; other icons keep their current position, including
		// one set by an earlier call for these two.
		if (data.image.Equals("shop_gem_5") || data.image.Equals("shop_gem_6"))
		{
			Vector3 iconPos = Icons.transform.localPosition;
			iconPos.x = -79f;
			iconPos.y = -8f;
			Icons.transform.localPosition = iconPos;
		}
		Icons.MakePixelPerfect();
		RewardLbl.text = Utils.FormatCurrency(data.amount) + " gems";
		PriceLbl.text = data.price + "$";
		if (data.discount > 0)
		{
			percentDiscount.gameObject.SetActive(true);
			discountAmount.gameObject.SetActive(true);
			percentDiscount.text = data.discount + "%";
			// Treats amount as already including the bonus: with amount 1100 and discount 10, the
			// bonus shown is 10 * 1100 / 110 = 100.
			discountAmount.text = "+" + Utils.FormatCurrency(data.discount * data.amount / (100 + data.discount));
		
		}
		else
		{
			percentDiscount.gameObject.SetActive(false);
			discountAmount.gameObject.SetActive(false);
		}
	}
}
