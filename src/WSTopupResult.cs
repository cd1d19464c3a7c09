/*
 * JSON shape of a top-up reply, giving the cash amount and gems under data.
 */
using UnityEngine;

public class WSTopupResult : WSRootData
{
    [System.Serializable]
    public class Data
    {
        public int cash;
        public int gem;
    }

    public Data data;
}
