/*
 * Serializable record of one room category: Elo and rank entry limits, fee, play time, player
 * count, avatar and a list of waiting-user strings.
 */
using System;
using System.Collections.Generic;

namespace tdpvp.manager.roomtype
{
    [Serializable]
    public class RoomType
    {
        public int roomType;
        public string name;
        public int minElo;
        public int fee;
        public int playTime;
        public string avatar;
        public int userSize;
        public int maxRankJoin;
        public int minRankJoin;
        public List<string> waitingUsers;

        public RoomType()
        {
        }
    }

}
