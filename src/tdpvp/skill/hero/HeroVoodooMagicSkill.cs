/*
 * Hero skill that, on an attack while off cooldown, finds units in range around the hero and fires
 * a skill-tagged attack. When that skill's bullet arrives, it deals one shared damage roll to
 * every unit found. The found units are kept between onAttack and onBulletArrived and are also
 * sent to clients by id.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSArray = Sfs2X.Entities.Data.ISFSArray;
	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;
	using SFSArray = Sfs2X.Entities.Data.SFSArray;

	public class HeroVoodooMagicSkill : BaseSkill
	{
		private float _range;
		private float _damagePercent;
		private List<BaseEntity> _targets;

		public HeroVoodooMagicSkill(BaseEntity container)
			: base(container)
		{ }

		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = obj.GetFloat("cooldown");
			_damagePercent = obj.GetFloat("damagePercent");
			_range = obj.GetFloat("range");
			// The cooldown counter starts at 0 here, so the first cast waits a full cooldown.
			_currentCoolDown = 0;
		}

		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				// The list is kept so the later bullet arrival can damage these same units, even
				// if they have moved out of range.
				_targets = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
				if (_targets != null && _targets.Count > 0)
				{
					_isActived = true;
					_currentCoolDown = 0;
					_baseEntity.attackTarget(null, null, 1, this.getName());
					return true;
				}
			}
			return false;
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			// Only a bullet tagged with this skill's name triggers the area damage. Every target
			// takes the same roll, for example 0.8 × 50 = 40.
			if (skill.CompareTo(getName()) == 0 && _targets.Count > 0)
			{
				int damage = (int)(_damagePercent * Random.Next(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
				foreach (BaseEntity target2 in _targets)
				{
					target2.directDamage(damage);
				}
				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage()
		{
			return true;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject result = base.toSFSObject();
			// The target ids are written whenever the list is non-empty and are left in the list
			// afterwards.
			if (_targets != null && _targets.Count > 0)
			{
				ISFSArray arr = new SFSArray();
				foreach (BaseEntity target in _targets)
				{
					arr.AddInt(target.id);
				}
				result.PutSFSArray("skillTargets", arr);
			}

			return result;
		}
	}
}
