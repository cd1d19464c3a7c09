/*
 * JSON shape of a web-service reply listing room types. Each has a fee, play time, user size,
 * avatar, minimum elo and a range of ranks allowed to join.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WSRoomData : WSRootData
{
    public List<Data> data;

    public WSRoomData()
    {
        data = new List<Data>();
    }

	[System.Serializable]
	public class Data
    {
		public int roomType;
		public string name;
		public int minElo;
		public int fee;
		public int playTime;
		public int userSize;
		public string avatar;
        public int minRankJoin;
        public int maxRankJoin;
	}
}
