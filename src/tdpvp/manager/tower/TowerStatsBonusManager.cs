using System.Collections.Generic;

namespace tdpvp.manager.tower
{
    /// <summary>
    /// The stats a tower specification gains for each level of the player who builds it.
    /// </summary>
    public class TowerStatsBonusManager : BaseManager
    {
        public static TowerStatsBonusManager instance = new TowerStatsBonusManager();

        private Dictionary<int, TowerStatsBonus> _bonus = new Dictionary<int, TowerStatsBonus>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _bonus = CreateDataFromJson<TowerStatsBonus>(key, jsonData);
        }

        /// <summary>
        /// Null when the specification gains nothing.
        /// </summary>
        public TowerStatsBonus getStatsBonus(int towerSpecId)
        {
            TowerStatsBonus bonus;
            _bonus.TryGetValue(towerSpecId, out bonus);
            return bonus;
        }
    }
}
