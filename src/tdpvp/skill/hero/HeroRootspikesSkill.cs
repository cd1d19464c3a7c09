/*
 * Root spikes: when the cooldown is ready, an attack becomes a strike that lands after 0.5 and
 * hits every enemy within range of the target with the same direct damage. Damage is rolled once
 * per arrival from damagePercent and a random attack value. Only bullets carrying this skill's
 * name are handled.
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
    public class HeroRootspikesSkill : BaseSkill
    {
		private float _damagePercent;
		private float _range;

        public HeroRootspikesSkill(BaseEntity container) : base (container)
        {
			
        }

		public override void getAttributes (ISFSObject obj)
        {
			_damagePercent = obj.GetFloat ("damagePercent");
			_range = obj.GetFloat ("range");
			_cooldownTime = obj.GetFloat ("cooldown");
			_currentCoolDown = 0;
        }
        
		public override bool onAttack (BaseEntity target)
		{
			if (canActive ()) {
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget (target, target.getPosition (), 0.5f, getName ());
				return true;
			}
			return false;
		}

		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo (getName ()) == 0) {
				// The area is centred on the target's position at arrival.
				List<BaseEntity> entities = _extension.findOtherEntitiesInRange (_range, target.getPosition (), _baseEntity.playerId, true);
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
