/*
 * ItemInfo is a user's quantity of one item type. ItemType is a serializable catalog record
 * describing an item.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using tdpvp.item;
using Sfs2X.Entities.Data;

namespace tdpvp.item {
  public class ItemInfo
    {
        public int itemId;
        public int userId;
        public int itemType;
        public int quantity;
        public ISFSObject toSFSObject()
        {
            // Only type and quantity are written, under the keys itemType and itemQuantity; itemId
            // and userId are left out.
            ISFSObject item = new SFSObject();
            item.PutInt("itemType", itemType);
            item.PutInt("itemQuantity", quantity);
            return item;
        }
    }
}
namespace tdpvp.item {
    [Serializable]
    public class ItemType {
        public int itemType;
        public int category;
        public String name;
        public String attributes;
        public int price;
        public int discount;
        public String image;
        public Boolean buyable;
        public String className;
        public String description;
    }
}
