/*
 * Mage skill that is always active. Every bullet that reaches a target applies a timed negative
 * percentage bonus to both its armor and its resistance, keyed by the skill's name.
 */
namespace tdpvp.skill.mage
{
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class MageDecreaseArmor : BaseSkill
	{
		private float _affectDuration;
		private float _decreasePercent;

		public MageDecreaseArmor(BaseEntity container)
			: base(container)
		{
			// Marked active at construction, and onEndExecute is overridden to do nothing, so the
			// skill stays on permanently.
			_isActived = true;
		}

		public override void getAttributes(ISFSObject obj)
		{
			_decreasePercent = SFSUtils.getFloat(obj, "percent");
			_affectDuration = SFSUtils.getFloat(obj, "affectDuration");
		}

		public override void onEndExecute()
		{
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (target != null)
			{
				// For example, percent 0.3 gives -30% armor and -30% resistance for affectDuration
				// seconds.
				target.addBonus(BonusStats.BONUS_ARMOR, getName(), new BonusStatsDuration(0, -_decreasePercent, _affectDuration));
				target.addBonus(BonusStats.BONUS_RESIS, getName(), new BonusStatsDuration(0, -_decreasePercent, _affectDuration));
				return true;
			}
			return false;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject result = base.toSFSObject();
			result.PutFloat("affectDuration", _affectDuration);
			return result;
		}
	}
}
