/*
 * Serializable bonus to a soldier spec's hp, armor, resistance and damage range.
 */
using System;

namespace tdpvp.manager.solider
{
    [Serializable]
    public class SoliderStatsBonus
    {
        public int soliderSpecId;
        public int hp;
        public int armor;
        public int resistance;
        public int damage;
        public int maxDamage;

        public SoliderStatsBonus()
        {
        }

        /// <summary>
        /// Joins the five bonuses without soliderSpecId: hp 10, armor 2, resistance 0, damage 5,
        /// maxDamage 8 gives "10,2,0,5,8".
        /// </summary>
        public string getString()
        {
            return string.Format("{0},{1},{2},{3},{4}", hp, armor, resistance, damage, maxDamage);
        }
    }

}
