/*
 * Mage skill that, on each attack, rolls a chance. On success it deals flat damage to every other
 * entity in range around the target, then fires the skill-tagged attack at the target.
 */
namespace tdpvp.skill.mage
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class MageCriticalMassSkill : BaseSkill
	{
		private float _percent;
		private int _damage;
		private float _range;
		public MageCriticalMassSkill(BaseEntity container)
			: base(container)
		{ }

		public override void getAttributes(ISFSObject obj)
		{
			_percent = SFSUtils.getFloat(obj, "percent");
			_damage = SFSUtils.getInt(obj, "damage");
			_range = SFSUtils.getFloat(obj, "range");
		}

		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				_isActived = true;
				// The area damage is applied right away in onAttack, before the attack is fired.
				List<BaseEntity> list = _extension.findOtherEntitiesInRange(_range, target.getPosition(), _baseEntity.playerId, true);
				foreach(BaseEntity entity in list)
				{
					entity.directDamage(_damage);
				}
				_baseEntity.attackTarget(target, target.getPosition(), this.getName());
				return true;
			}
			return false;
		}

		protected override bool canActive()
		{
			// This chance roll replaces the base cooldown check, so with percent 0.2 about one
			// attack in five triggers the skill.
			return Random.NextDouble() <= _percent;
		}
	}
}
