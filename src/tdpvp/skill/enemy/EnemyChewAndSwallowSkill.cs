/*
 * Area devour attack: when canActive allows, onAttack restarts the cooldown and fires a named
 * attack with a 0.5 delay argument. When that attack arrives, up to _amount soldiers found near
 * the caster die instantly, and the caster is stunned for _delay.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.effect;

namespace tdpvp.skill.enemy 
{
	public class EnemyChewAndSwallowSkill : BaseSkill
	{
		private float _delay;
		private float _range;
		private int _amount;

		public EnemyChewAndSwallowSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_delay = SFSUtils.getFloat(obj, "delay");
			_amount = SFSUtils.getInt(obj, "amount");
			_range = SFSUtils.getFloat(obj, "range");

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
				// The search is centred on the caster, not on bulletPosition, and the first
				// _amount entries die in list order: with amount 2 and five soldiers found, two
				// die.
				List<BaseEntity> listTarget = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, false);
				for (int i = 0; i < _amount && i < listTarget.Count; i ++)
				{
					listTarget[i].dieInstant();
				}
				// The caster is stunned whenever anyone was found, even when _amount is zero.
				if (listTarget.Count > 0)
				{
					_baseEntity.stun(_delay);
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
