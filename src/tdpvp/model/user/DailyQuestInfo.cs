/*
 * Per-user daily quest counters and timestamps.
 */
namespace tdpvp.model.user
{
    public class DailyQuestInfo
    {
        public int userId;
        public long lastTimeLogin;
        public int pvpWinGames;
        public int countWatchVideoAds;
        public long lastTimeFreeGems;
        public int countGetFreeGems;
        public string completedQuests;

        public DailyQuestInfo()
        {
        }

        /// <summary>
        /// Zeroes the win and ad-view counters, stamps lastTimeLogin in DateTime ticks, and sets
        /// completedQuests to an empty JSON array; the free-gem fields are left as they were.
        /// </summary>
        public void reset()
        {
            pvpWinGames = 0;
            countWatchVideoAds = 0;
            lastTimeLogin = System.DateTime.Now.Ticks;
            completedQuests = "[]";
        }
    }
}
