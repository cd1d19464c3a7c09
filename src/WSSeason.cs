/*
 * JSON shape of a web-service reply listing seasons. Start and end times are kept as raw strings
 * and are not parsed here.
 */
using System.Collections.Generic;
using Ultility;

[System.Serializable]
public class WSSeason : WSRootData
{
    public List<Data> data;

    public WSSeason()
    {
        data = new List<Data>();
    }

    [System.Serializable]
    public class Data
    {
        public int id;
        public string name;
        public string startTime;
        public string endTime;
        public string imageUrl;
        public string desc;
    }

}
