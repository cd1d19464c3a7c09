/*
 * Shows one hero pack in the shop and sends a buy request on click. Item id 1 is treated as the
 * free pack. For it, SetButtonType swaps the price for a free label, and Update polls the shared
 * user info every frame to show a cooldown or disable the button. Update reads ItemData, so
 * SetItemData must run before the first frame.
 */
using UnityEngine;
using TowerDefence.Network;
using TowerDefense.Data;

public class ShopHeroItem : MonoBehaviour 
{
	public UILabel			PackageName;
	public UISprite			Icons; 
	public UILabel			PackageContent;
	public UISprite			DiamondIco;
	public UILabel			PriceLbl;
	public UILabel			FreeLbl;
	public UIButton			BuyBtn;
	public UILabel 			discountLbl;
	public WSHeroItemData.Data	ItemData;

	public void SetItemData(WSHeroItemData.Data data)
	{
		ItemData = data;
		// Uses only the last character of the icon string, so an icon ending in "3" gives
		// "rank_3".
		Icons.spriteName = "rank_" + data.icon[data.icon.Length - 1];
		PackageName.text = data.packageName;
		PackageContent.text = data.description;
		SetButtonType(data.heroItemId == 1);
		PriceLbl.text = Utils.FormatCurrency(data.price);
		if (data.discount > 0)
		{
			// Hides the parent of the discount label, so everything under that parent goes with
			// it.
			discountLbl.transform.parent.gameObject.SetActive(true);
			discountLbl.text = "-" + data.discount + "%";
		}
		else discountLbl.transform.parent.gameObject.SetActive(false);

		// The handler reads ItemData when clicked, so it buys whichever pack is set at that
		// moment.
		EventDelegate.Add(BuyBtn.onClick, delegate {	MyNetworkHandler.Instance.BuyHero(ItemData.heroItemId);
		});
	}

	private void SetButtonType(bool isFreeItem)
	{
		if (isFreeItem)
		{
			FreeLbl.gameObject.SetActive(true);
			PriceLbl.gameObject.SetActive(false);
			DiamondIco.gameObject.SetActive(false);
		}
		else
		{
			FreeLbl.gameObject.SetActive(false);
			PriceLbl.gameObject.SetActive(true);
			DiamondIco.gameObject.SetActive(true);
		}
	}
	
	void Update()
	{
		if (ItemData.heroItemId == 1)
		{
			// Having no free opens left takes priority over the timer. With opens remaining, a
			// positive remaining time disables the button and shows a countdown; only a time of
			// zero or less enables it.
			if (ShareData.MyUserInfo.FreeItemInfo.numRemainOpenHeroPack <= 0)
			{
				FreeLbl.text = string.Empty;
				BuyBtn.isEnabled = false;
			}
			else
			{
				if (ShareData.MyUserInfo.FreeItemInfo.GetTimeOpenRemain() > 0)
				{
					BuyBtn.isEnabled = false;
					FreeLbl.text = Utils.FormatTime(ShareData.MyUserInfo.FreeItemInfo.GetTimeOpenRemain());
				}
				else
				{
					BuyBtn.isEnabled = true;
					FreeLbl.text = "Open for FREE";
				}
			}
		}
			
	}
}
