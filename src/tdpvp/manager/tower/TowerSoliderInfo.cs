using System;

namespace tdpvp.manager.tower
{
    /// <summary>
    /// The soldier specification that a tower specification spawns; holds data only.
    /// </summary>
    [Serializable]
    public class TowerSoliderInfo
    {
        public int towerSpecId;
        public int soliderSpecId;

        public TowerSoliderInfo()
        {
        }
    }
}
