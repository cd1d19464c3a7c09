namespace TowerDefence.Network
{
    /// <summary>
    /// The keys of the client's messages: the battle's keys of CommandKey, which both sides share,
    /// and the keys that only the client and the game server exchange.
    /// </summary>
    public class ParamId : tdpvp.util.CommandKey
    {
        public const string elo = eloPoint;
        public const string pvpWin = pvpWins;
        public const string token = "token";
        public const string clientOffset = "clientOffset";
        public const string mapInfo = "mapInfo";

        // The game tables of the user info: each is an object holding its key field and its JSON.
        public const string dbKey = "dbKey";
        public const string dbData = "dbData";
        public const string towerTypeDB = "towerTypeDB";
        public const string itemDB = "itemDB";
        public const string soliderTypeDB = "soliderTypeDB";
        public const string soliderStatsFB = "soliderStatsDB";
        public const string soliderSpecDB = "soliderSpecDB";
        public const string towerStatsDB = "towerStatsDB";
        public const string towerSpecDB = "towerSpecDB";
        public const string skillTypeDB = "skillTypeDB";
        public const string upgradeTowerDB = "upgradeTowerDB";
        public const string upgradeTowerSpecDB = "upgradeTowerSpecDB";
        public const string classTypeDB = "classTypeDB";
        public const string towerSoliderDB = "towerSoliderDB";
    }
}
