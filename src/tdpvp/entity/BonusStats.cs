/*
 * Holds a flat bonus and a multiplier bonus for a stat, together with the integer ids (BONUS_ATK
 * through BONUS_SPAWN_SOLIDERS) that callers such as getRealStats and bonusSoliderSpec use to name
 * the stat.
 */
namespace tdpvp.entity
{
	public class BonusStats
	{
		public double rawBonus;
		public float multiplyBonus;

		public BonusStats()
		{
			rawBonus = 0;
			multiplyBonus = 0;
		}

		public BonusStats(double raw, float multiply)
		{
			rawBonus = raw;
			multiplyBonus = multiply;
		}

		/// <summary>
		/// These ids are compared with ==, so each must stay distinct.
		/// </summary>
		public static int BONUS_ATK = 1;
		public static int BONUS_MAX_ATK = 2;
		public static int BONUS_ARMOR = 3;
		public static int BONUS_RESIS = 4;
		public static int BONUS_RANGE = 5;
		public static int BONUS_SPEED = 6;
		public static int BONUS_HP = 7;
		public static int BONUS_ATK_SPEED = 8;
		public static int BONUS_SOLIDERS = 9;
		public static int BONUS_SPAWN_SOLIDERS = 10;
	}

	public class BonusStatsDuration : BonusStats
	{
		/// <summary>
		/// Length of time this bonus lasts, kept next to the inherited raw and multiplier values.
		/// </summary>
		public float duration;

		public BonusStatsDuration(double raw, float multiply, float duration)
			: base(raw, multiply)
		{
			this.duration = duration;
		}
	}
}
