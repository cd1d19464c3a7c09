/*
 * Splash hit: when canActive allows, onAttack restarts the cooldown and fires a named attack that
 * replaces basic damage. On arrival, every entity within _range of the caster takes a truncated
 * share of the caster's attack damage.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.effect;

namespace tdpvp.skill.enemy 
{
	public class EnemyHammerSmashSkill : BaseSkill
	{
		private float _damagePercent;
		private float _range;

		public EnemyHammerSmashSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
			_range = SFSUtils.getFloat(obj, "range");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");

			_currentCoolDown = 0;
		}
		
		public override bool onAttack(BaseEntity target)
		{
			// The base result is discarded before the cooldown check.
			base.onAttack(target);
			if (canActive())
			{
				_isActived = true;
				_currentCoolDown = 0;

				_baseEntity.attackTarget(target, target.getPosition(), getName());
				return true;
			}
			
			return false;
		}
		
		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo(getName()) == 0)
			{
				// The splash is centred on the caster, not on bulletPosition: attack 60 with
				// damagePercent 1.2 gives 72 to each enemy.
				List <BaseEntity> listTarget = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
				foreach (BaseEntity enemy in listTarget)
				{
					enemy.directDamage((int)(_baseEntity.getAttackDamage() * _damagePercent));
				}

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
