using System.Collections.Generic;

namespace tdpvp.manager.solider
{
    /// <summary>
    /// The stats a soldier specification gains for each of its levels.
    /// </summary>
    public class SoliderStatsBonusManager : BaseManager
    {
        public static SoliderStatsBonusManager instance = new SoliderStatsBonusManager();

        private Dictionary<int, SoliderStatsBonus> _bonus = new Dictionary<int, SoliderStatsBonus>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _bonus = CreateDataFromJson<SoliderStatsBonus>(key, jsonData);
        }

        /// <summary>
        /// Null when the specification gains nothing.
        /// </summary>
        public SoliderStatsBonus getStatsBonus(int soliderSpecId)
        {
            SoliderStatsBonus bonus;
            _bonus.TryGetValue(soliderSpecId, out bonus);
            return bonus;
        }
    }
}
