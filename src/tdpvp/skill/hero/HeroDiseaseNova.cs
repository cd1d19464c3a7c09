/*
 * A close-range burst. When the cooldown allows and the target is closer than 0.5, it fires a
 * skill projectile and stuns the hero itself for 2. On arrival, every entity found in _range of
 * the projectile's landing point takes _damagePercent times a damage roll.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.exception;
using tdpvp.extensions;
using tdpvp.manager.solider;
using tdpvp.reflection;
using tdpvp.util;

namespace tdpvp.skill.hero{
	public class HeroDiseaseNova : BaseSkill {
		
		float _range;
		float _damagePercent;
		
		public HeroDiseaseNova(BaseEntity container) : base(container) {
			
		}
		
		override public void getAttributes(ISFSObject obj){
			_range = obj.GetFloat ("range");
			_damagePercent = obj.GetFloat ("damagePercent");
			_cooldownTime = obj.GetFloat ("cooldown");
			_currentCoolDown = 0.0f;
		}
		
		public override bool onAttack(BaseEntity target){
			// The comparison is strict, so a distance of exactly 0.5 does not trigger.
			if(canActive() && target.getPosition().distance(_baseEntity.getPosition()) < 0.5f){
				_isActived = true;	
				_currentCoolDown = 0.0f;

				_baseEntity.attackTarget(target, target.getPosition(), 0.5f, getName());  
				_baseEntity.stun(2);
				return true;
			}
			return false;
		}

		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, String skill) {
			if(skill.CompareTo(getName()) == 0){	
				// Centres on bulletPosition rather than on the target's position.
				List<BaseEntity> ls = _extension.findOtherEntitiesInRange(_range, bulletPosition, (int)_baseEntity.playerId, true);
				// One roll is shared by all entities hit, truncated to an int.
				int dps = (int)(_damagePercent * Random.Next(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
				
				foreach(BaseEntity entity in ls){
					entity.directDamage (dps);
				}
				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage (){
			return true;
		}

	}
}
