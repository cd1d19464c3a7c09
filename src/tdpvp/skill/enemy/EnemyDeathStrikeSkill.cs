/*
 * Area execution: when canActive allows, onAttack restarts the cooldown and fires a named attack
 * with a 0.5 delay argument. When that attack arrives, every soldier found within _range of the
 * caster dies instantly.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyDeathStrikeSkill : BaseSkill
	{
		private float _range;

		public EnemyDeathStrikeSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_range = SFSUtils.getFloat(obj, "range");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");

			_currentCoolDown = 0;
		}
		
		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				_isActived = true;
				_currentCoolDown = 0;

				_baseEntity.attackTarget(target, target.getPosition(), 0.5f, getName());

				return true;
			}
			
			return false;
		}
		
		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo(getName()) == 0)
			{
				// The area is centred on the caster's position, not on the target or
				// bulletPosition, and there is no limit on how many die.
				List <BaseEntity> listTarget = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
				foreach(BaseEntity bEntity in listTarget)
				{
					bEntity.dieInstant();
				}

				return true;
			}

			return false;
		}
	}
}
