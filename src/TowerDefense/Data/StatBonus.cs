namespace TowerDefense.Data
{
    /// <summary>
    /// What a hero or a minion gains per level (see BaseData.ExtrackStatBonus).
    /// </summary>
    public class StatBonus
    {
        public int hp;
        public int armor;
        public int minDamage;
        public int maxDamage;

        /// <summary>
        /// The text the server sends and ExtrackStatBonus reads: hp, armor, resistance (not kept
        /// here), min and max damage.
        /// </summary>
        public override string ToString()
        {
            return hp + "," + armor + ",0," + minDamage + "," + maxDamage;
        }
    }
}
