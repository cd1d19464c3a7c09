/*
 * Fills one top-up card row from gem item data.
 */
using UnityEngine;

public class CardTopupItem : MonoBehaviour
{
    public UILabel costLbl;
    public UILabel discountLbl;
    public UILabel discountBonusLbl;
    public UILabel valueLbl;

    public void SetData(WSGemItemData.Data data)
    {
        costLbl.text = Utils.FormatCurrency((int) data.price) + " VNĐ";
        discountLbl.text = data.discount + "%";
        // The bonus is the discounted share of amount: discount 20 and amount 120 give 20*120/120
        // = 20, and integer division truncates.
        discountBonusLbl.text = "+" + Utils.FormatCurrency(data.discount*data.amount/(100 + data.discount));
        valueLbl.text = Utils.FormatCurrency(data.amount);
    }
}
