/*
 * Blood-draining attack: onAttack fires a named attack, only at a BaseSolider target and only when
 * canActive allows, and restarts the cooldown. When onBulletArrived sees that attack by skill
 * name, it deals a share of the caster's attack damage to the target and heals the caster by half
 * of that. Basic damage is skipped for this attack.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.solider;
using tdpvp.manager.effect;

namespace tdpvp.skill.enemy 
{
	public class EnemyBloodRainSkill : BaseSkill
	{
		private float _damagePercent;
		
		public EnemyBloodRainSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
		}
		
		public override bool onAttack(BaseEntity target)
		{
			if (target is BaseSolider && canActive())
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
				// The product is truncated to int and the heal uses integer halving: attack 85
				// with damagePercent 1.5 gives 127 damage and a 63 HP heal.
				int damage = (int)(_baseEntity.getAttackDamage() * _damagePercent);
				target.directDamage(damage);

				_baseEntity.setHp(_baseEntity.getHp() + damage / 2);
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
