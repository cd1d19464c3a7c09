/*
 * Mage skill that is always active. Every bullet that reaches a target applies a negative
 * resistance bonus of the configured percent, keyed by the skill's name.
 */
namespace tdpvp.skill.mage
{
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class MageTearAmorSkill : BaseSkill
	{
		private float _percent;
		private BonusStatsDuration _bonus;

		public MageTearAmorSkill(BaseEntity container)
			: base(container)
		{
			_isActived = true;
			_percent = 0;
			_bonus = null;
		}

		public override void onEndExecute()
		{
		}
		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (target != null)
			{
				// The same bonus object, built once in getAttributes, is handed to every target.
				target.addBonus(BonusStats.BONUS_RESIS, getName(), _bonus);
				return true;
			}
			return false;
		}

		public override void getAttributes(ISFSObject obj)
		{
			_percent = SFSUtils.getFloat(obj, "percent");
			// Percent 0.25 becomes a -25% resistance modifier with a duration argument of 0.
			_bonus = new BonusStatsDuration(0, -_percent, 0);
		}
	}
}
