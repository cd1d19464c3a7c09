/*
 * Settings and player list for one room. createdTime is taken at construction from local
 * DateTime.Now ticks (100 ns units). The challenge flag starts false and is read and set only
 * through its two methods.
 */
using System.Collections.Generic;

namespace tdpvp.model.room
{
    public class RoomInfo
    {
        public int roomType;
        public int mapId;
        public int fee;
        public int playTime;
        public long createdTime;
        public List<string> usernames;
        private bool _challengeBattle;

        public RoomInfo()
        {
            createdTime = System.DateTime.Now.Ticks;
            usernames = new List<string>();
            _challengeBattle = false;
        }

        //Challenge Type
        public bool isChallengeBattle()
        {
            return _challengeBattle;
        }

        public void setChallengeBattle(bool challengeBattle)
        {
            _challengeBattle = challengeBattle;
        }
    }
}
