using System.Collections.Generic;

namespace tdpvp.manager.tower
{
    /// <summary>
    /// The tower specifications of the game tables: one per tower type, level and sub-level (the
    /// branch chosen at an upgrade). Each look-up returns a copy, so a tower may change its own.
    /// </summary>
    public class TowerSpecificationManager : BaseManager
    {
        public static TowerSpecificationManager instance = new TowerSpecificationManager();

        private Dictionary<int, TowerSpecification> _specs = new Dictionary<int, TowerSpecification>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _specs = CreateDataFromJson<TowerSpecification>(key, jsonData);
        }

        /// <summary>
        /// The base stats, or null when the type has no such level and sub-level.
        /// </summary>
        public TowerSpecification getSpec(int towerType, int level, int supLevel)
        {
            foreach (TowerSpecification spec in _specs.Values)
            {
                if (spec.towerType == towerType && spec.level == level && spec.supLevel == supLevel)
                {
                    return spec.clone();
                }
            }
            return null;
        }

        /// <summary>
        /// The stats of a tower built by a player of userLevel: the spec's bonus of
        /// TowerStatsBonusManager once for every user level, e.g. hp 100 with bonus 10 gives 130 at
        /// level 3.
        /// </summary>
        public TowerSpecification getSpec(int towerType, int level, int supLevel, int userLevel)
        {
            TowerSpecification spec = getSpec(towerType, level, supLevel);
            if (spec == null)
            {
                return null;
            }
            TowerStatsBonus bonus = TowerStatsBonusManager.instance.getStatsBonus(spec.towerSpecId);
            if (bonus != null)
            {
                spec.hp += bonus.hp * userLevel;
                spec.dame += bonus.damage * userLevel;
                spec.maxDame += bonus.maxDamage * userLevel;
            }
            return spec;
        }
    }
}
