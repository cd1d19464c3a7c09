using System.Collections.Generic;

namespace tdpvp.manager.tower
{
    /// <summary>
    /// Which soldiers each tower specification spawns, by tower specification id.
    /// </summary>
    public class TowerSolider : BaseManager
    {
        public static TowerSolider instance = new TowerSolider();

        private Dictionary<int, TowerSoliderInfo> _towerSoliders = new Dictionary<int, TowerSoliderInfo>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _towerSoliders = CreateDataFromJson<TowerSoliderInfo>(key, jsonData);
        }

        /// <summary>
        /// -1 for a tower specification without soldiers.
        /// </summary>
        public int getSoliderSpecId(int towerSpecId)
        {
            TowerSoliderInfo info;
            return _towerSoliders.TryGetValue(towerSpecId, out info) ? info.soliderSpecId : -1;
        }
    }
}
