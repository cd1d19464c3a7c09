using System.Collections.Generic;
using tdpvp.manager.tower;

namespace tdpvp.manager.solider
{
    /// <summary>
    /// The soldier specifications of the game tables (enemies, tower soldiers, heroes and
    /// minions), by id. A look-up returns a copy at the asked level: the base stats plus the
    /// bonus once per level, e.g. hp 50 with bonus 5 gives 60 at level 2. The spec's own level
    /// (the tower level its soldiers belong to) stays as the table has it.
    /// </summary>
    public class SoliderSpecificationManager : BaseManager
    {
        public static SoliderSpecificationManager instance = new SoliderSpecificationManager();

        private Dictionary<int, SoliderSpecification> _specs = new Dictionary<int, SoliderSpecification>();

        public override void SetDataFromJson(string key, string jsonData)
        {
            _specs = CreateDataFromJson<SoliderSpecification>(key, jsonData);
        }

        /// <summary>
        /// With the bonus of SoliderStatsBonusManager; null for an unknown id.
        /// </summary>
        public SoliderSpecification getSpec(int soliderSpecId, int level)
        {
            return getSpecWithBonus(soliderSpecId, level, SoliderStatsBonusManager.instance.getStatsBonus(soliderSpecId));
        }

        /// <summary>
        /// A hero: with its own bonus, given as SoliderStatsBonus.getString writes it
        /// ("hp,armor,resistance,damage,maxDamage"), and the hero's level as the spec's level.
        /// </summary>
        public SoliderSpecification getSpec(int soliderSpecId, int level, string bonusStats)
        {
            SoliderStatsBonus bonus = null;
            if (!string.IsNullOrEmpty(bonusStats))
            {
                string[] values = bonusStats.Split(',');
                bonus = new SoliderStatsBonus();
                bonus.hp = int.Parse(values[0]);
                bonus.armor = int.Parse(values[1]);
                bonus.resistance = int.Parse(values[2]);
                bonus.damage = int.Parse(values[3]);
                bonus.maxDamage = int.Parse(values[4]);
            }
            SoliderSpecification spec = getSpecWithBonus(soliderSpecId, level, bonus);
            if (spec != null)
            {
                spec.level = level;
            }
            return spec;
        }

        /// <summary>
        /// The soldiers that the tower specification spawns (see TowerSolider), or null when it
        /// spawns none.
        /// </summary>
        public SoliderSpecification getSpecByTowerSpecId(int towerSpecId, int level)
        {
            return getSpec(TowerSolider.instance.getSoliderSpecId(towerSpecId), level);
        }

        private SoliderSpecification getSpecWithBonus(int soliderSpecId, int level, SoliderStatsBonus bonus)
        {
            SoliderSpecification spec;
            if (!_specs.TryGetValue(soliderSpecId, out spec))
            {
                return null;
            }
            spec = spec.clone();
            if (bonus != null)
            {
                spec.hp += bonus.hp * level;
                spec.amor += bonus.armor * level;
                spec.resistance += bonus.resistance * level;
                spec.dame += bonus.damage * level;
                spec.maxDame += bonus.maxDamage * level;
            }
            return spec;
        }
    }
}
