/*
 * JSON shape of the shop category list. CATEGOTY_TYPE names three shop values, 1 to 3, while each
 * entry's productType is a plain int.
 */
using System.Collections.Generic;

[System.Serializable]
public class WSShopCategoryData : WSRootData
{
    public enum CATEGOTY_TYPE
    {
        GEM_SHOP = 1,
        HERO_SHOP = 2,
        ITEM_SHOP = 3,
    }


    public List<Data> data;

    public WSShopCategoryData()
    {
        data = new List<Data>();
    }

	[System.Serializable]
	public class Data
	{
		public int productType;
		public string name;
		public string description;
	}
}
