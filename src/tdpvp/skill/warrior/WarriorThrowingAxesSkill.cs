/*
 * Adds a thrown axe to a soldier's normal attack. When the skill is ready, it takes the first
 * other entity found in range, excluding the current target, and fires a projectile tagged with
 * the skill's name. onBulletArrived applies the damage only to projectiles carrying that tag.
 * onAttack always returns false.
 */
using System;
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.warrior
{
	public class WarriorThrowingAxesSkill : BaseSkill
	{
		private int _damage;
		private int _maxDamage;
		private float _bulletSpeed;
		private float _range;

		public WarriorThrowingAxesSkill(BaseEntity container) : base(container)
		{
		}

		public override void getAttributes(ISFSObject obj)
		{
			_damage = obj.GetInt("damage");
			_maxDamage = obj.GetInt("maxDamage");
			_bulletSpeed = obj.GetFloat("bulletSpeed");
			_range = obj.GetFloat("range");
			_cooldownTime = obj.GetFloat("cooldown");
			// The cooldown starts full, unlike the summon skill, which starts it at zero.
			_currentCoolDown = _cooldownTime;
		}

		public override bool onAttack(BaseEntity target)
		{
			if (_baseEntity is BaseSolider && canActive()) {
				List<BaseEntity> findEntities = _extension.findOtherEntitiesInRange(_range, 
					_baseEntity.getPosition(), _baseEntity.playerId);
				findEntities.Remove(target);

				if (findEntities.Count > 0) {
					BaseEntity entity = findEntities[0];
					_isActived = true;
					_currentCoolDown = 0;
					// Flight time is distance divided by bullet speed, so 3 units at speed 6 give
					// 0.5.
					_baseEntity.attackTarget(entity, 
						entity.getPosition(), 
						_baseEntity.getPosition().distance(entity.getPosition())/_bulletSpeed, getName());
				}
			}

			return false;
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (_baseEntity is BaseSolider && skill.Equals(getName())) {
				target.beingAttacked(_damage, _maxDamage, _baseEntity);
				return true;
			}

			return false;
		}
	}
}
