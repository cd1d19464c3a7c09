/*
 * JSON shape of a web-service reply listing hero packages with icon, price, discount and
 * description. The list starts empty.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class WSHeroItemData : WSRootData
{
    public List<Data> data;

    public WSHeroItemData()
    {
        data = new List<Data>();
    }

	[System.Serializable]
	public class Data
    {
		public int heroItemId;
		public string packageName;
		public string icon;
		public int price;
		public int discount;
		public string description;
	}
}
