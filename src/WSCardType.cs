/*
 * JSON shape of a web-service reply listing card types with their names and images, plus
 * vndPerGem, nested under data.
 */
using System.Collections.Generic;
using UnityEngine;

public class WSCardType : WSRootData
{
    [System.Serializable]
    public class RootData
    {
        public int vndPerGem;
        public List<Data> cardType;
    }

    [System.Serializable]
    public class Data
    {
        public string cardType;
        public string name;
        public string imageUrl;
    }

    public RootData data;
}
