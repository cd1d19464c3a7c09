/*
 * JSON shape of a leaderboard reply. Its data holds the caller's own entry and the top list, both
 * using the same player record.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WSTopPlayerData : WSRootData
{
    [System.Serializable]
    public class Data
    {
        public TopPlayerData myRank;
        public List<TopPlayerData> topRank;
    }

    [System.Serializable]
    public class TopPlayerData
    {
        public int userId;
        public string username;
        public int elo;
        public int pvpWin;
        public int pvpWinCombo;
        /// <summary>
        /// rankBattles is text, while requireRankBattles is a number.
        /// </summary>
        public string rankBattles;
        public int requireRankBattles;
        public int ranking;
    }

    public Data data;
}
