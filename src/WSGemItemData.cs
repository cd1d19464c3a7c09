/*
 * JSON shape of a web-service reply listing gem shop entries. The two getters split the same list
 * by category: 0 for gem items and 1 for card items. Entries with any other category appear in
 * neither list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WSGemItemData : WSRootData
{
    public List<Data> data;

    /// <summary>
    /// Starts with an empty list so the getters work before any data is filled in.
    /// </summary>
    public WSGemItemData()
    {
        data = new List<Data>();
    }

	[System.Serializable]
	public class Data
    {
		public int gemItemId;
		public int amount;
		public float price;
		public string iapItemKey;
		public int discount;
		public string image;
		public int category;
	}

	public List<Data> GetListGemData()
	{
		List<Data> result = new List<Data>();
		foreach (Data item in data)
		{
			if (item.category == 0)
			{
				result.Add(item);
			}
		}
		return result;
	}

	public List<Data> GetListCardData()
	{
		List<Data> result = new List<Data>();
		foreach (Data item in data)
		{
			if (item.category == 1)
			{
				result.Add(item);
			}
		}
		return result;
	}
}
