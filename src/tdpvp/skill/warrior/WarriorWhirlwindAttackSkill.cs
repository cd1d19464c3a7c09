/*
 * Gives a chance-based area strike. canActive is overridden to a random roll against _percent.
 * When the roll succeeds during a soldier's attack, every other entity within range is damaged, a
 * targetless attack tagged with the skill name is played and true is returned; otherwise it
 * returns false.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using tdpvp.util;

namespace tdpvp.skill.warrior
{
	public class WarriorWhirlwindAttackSkill : BaseSkill
	{
		private float _percent;
		private float _range;
		private int _damage;
		private int _maxDamage;

		public WarriorWhirlwindAttackSkill(BaseEntity container) : base(container)
		{
		}

		public override void getAttributes(ISFSObject obj)
		{
			_range = obj.GetFloat("range");
			_percent = obj.GetFloat("percent");
			_damage = obj.GetInt("damage");
			_maxDamage = obj.GetInt("maxDamage");
		}

		protected override bool canActive()
		{
			// NextDouble lies in [0, 1), so a percent of 0.25 fires about a quarter of the time
			// and a percent of 1 fires every time.
			return Random.NextDouble() <= _percent;
		}

		public override bool onAttack(BaseEntity target)
		{
			if (_baseEntity is BaseSolider && canActive()) {
				_isActived = true;
				List<BaseEntity> findEntities = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId);
				foreach (BaseEntity entity in findEntities) {
					entity.beingAttacked(_damage, _maxDamage, _baseEntity);
				}
				_baseEntity.attackTarget(null, null, 0, getName());
				return true;
			}

			return false;
		}
	}
}
