/*
 * JSON shape of a web-service reply listing shop items by item type and category, with name,
 * price, discount, image and description. The list starts empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class WSItemItemData : WSRootData
{
    public List<Data> data;

    public WSItemItemData()
    {
        data = new List<Data>();
    }

    [System.Serializable]
    public class Data
    {
        public int itemType;
        public int category;
        public string name;
        public int price;
        public int discount;
        public string image;
        public string description;
    }
}
