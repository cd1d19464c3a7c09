/*
 * Fills one top-up history row with the cash paid (with a VNĐ suffix), the card type, the gems
 * received and the creation date string as given.
 */
using UnityEngine;

public class TopupHistoryItem : MonoBehaviour
{
	public UILabel	priceLbl;
	public UILabel	cardTypeLbl;
	public UILabel	totalGemLbl;
	public UILabel	timeLbl;

	public void SetData(WSTopupHistory.Data data)
	{
		priceLbl.text = Utils.FormatCurrency(data.cash) + " VNĐ";
		cardTypeLbl.text = data.cardTypeName;
		totalGemLbl.text = Utils.FormatCurrency(data.gem);
		timeLbl.text = data.createDate;
	}
}
