/*
 * Mage skill that, once per cooldown, fires a skill-tagged attack at a non-hero soldier. When that
 * bullet arrives, the target is killed outright.
 */
namespace tdpvp.skill.mage
{
	using tdpvp.entity;
	using tdpvp.entity.solider;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class MageDeathRaySkill : BaseSkill
	{
		public MageDeathRaySkill(BaseEntity container)
			: base(container)
		{ }

		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			// Starting at full cooldown makes the skill usable on the first attack.
			_currentCoolDown = _cooldownTime;
		}

		public override bool onAttack(BaseEntity target)
		{
			// Hero soldiers and non-soldier entities are excluded, so the skill cannot one-shot
			// them.
			if (canActive() && target is BaseSolider && !(target is BaseHeroSolider))
			{
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget(target, target.getPosition(), this.getName());
				return true;
			}
			return false;
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo(getName()) == 0)
			{
				// dieInstant bypasses HP, armor and resistance entirely.
				target.dieInstant();
				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage()
		{
			return true;
		}
	}
}
