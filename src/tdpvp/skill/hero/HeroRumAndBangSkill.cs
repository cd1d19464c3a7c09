/*
 * Rum and bang: each tick, once ready, throws a projectile at the hero's attack target or at the
 * first soldier in find range, and it explodes where it lands. onStartExecute checks readiness,
 * and activeSkill picks the target, resets the cooldown and fires. onBulletArrived damages
 * everything within the explode range of the landing point.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.http;
using tdpvp.manager.entity;
using tdpvp.manager.map;
using tdpvp.manager.network;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero
{
    public class HeroRumAndBangSkill : BaseSkill
    {
		private float _damagePercent;
		private float _findRange;
		private float _explodeRange;
        public HeroRumAndBangSkill(BaseEntity container) : base (container)
        {
			
        }

		public override void getAttributes (ISFSObject obj)
        {
			_cooldownTime = obj.GetFloat ("cooldown");
			_damagePercent = obj.GetFloat ("damagePercent");
			_explodeRange = obj.GetFloat ("explodeRange");
			_findRange = obj.GetFloat ("findRange");
        }

		public override void onStartExecute (float delta)
		{
			base.onStartExecute (delta);
			if(canActive())
			{
				BaseEntity solider = (_baseEntity is BaseSolider)?((BaseSolider)_baseEntity).getAttackTarget() : null;
				activeSkill(solider);
			}
		}

		private bool activeSkill(BaseEntity target)
		{
			if(target == null)
			{
				// This search runs only when no attack target is available, and the first entry is
				// used.
				List<BaseEntity> entities = _extension.findOtherSoliderInRange(_findRange, _baseEntity.getPosition (), _baseEntity.playerId, false);
				if(entities.Count > 0)
				{
					target = entities[0];
				}
			}
			
			if(target != null)
			{
				_currentCoolDown = 0;
				_isActived = true;
				// Flight time is the distance divided by 2.5, so a target 5 away gives 2.
				float duration = target.getPosition().distance(_baseEntity.getPosition()) / 2.5f;
				_baseEntity.attackTarget (target, target.getPosition (), duration, getName());
				return true;
			}
			return false;
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if(skill.CompareTo(getName ()) == 0)
			{
				// The blast is centred on the bullet position rather than the target, and every
				// entity in it takes the same rolled damage.
				List<BaseEntity> entities = _extension.findOtherEntitiesInRange (_explodeRange, bulletPosition, _baseEntity.playerId, true);
				int damage = (int)(_damagePercent * Random.Next (_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
				foreach (BaseEntity entity in entities) {
					entity.directDamage (damage);
				}
				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage ()
		{
			return true;
		}
	}
}
