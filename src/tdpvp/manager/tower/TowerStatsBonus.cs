/*
 * Serializable bonus to a tower spec's hp and damage range.
 */
using System;

namespace tdpvp.manager.tower
{
    [Serializable]
    public class TowerStatsBonus
    {
        public int towerSpecId;
        public int hp;

        public int damage;
        public int maxDamage;

        public TowerStatsBonus()
        {
        }
    }
}
