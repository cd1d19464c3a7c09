/*
 * JSON shape of a top-up history reply, with one entry per top-up holding cash, card type name,
 * gems and creation date as a string. The list starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class WSTopupHistory : WSRootData
{
    [System.Serializable]
    public class Data
    {
        public int cash;
        public string cardTypeName;
        public int gem;
        public string createDate;
    }

    public List<Data> data;
    public WSTopupHistory()
    {
        data = new List<Data>();
    }

}
