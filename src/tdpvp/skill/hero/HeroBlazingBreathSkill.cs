/*
 * When the cooldown allows, replaces the hero's attack with a projectile tagged with the skill
 * name. When it arrives, every entity found in _range around the target takes one shared damage
 * roll. isIgnoreBasicDamage returns true.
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
	public class HeroBlazingBreathSkill : BaseSkill {
		
		float _range;
		float _damagePercent;
		
		public HeroBlazingBreathSkill(BaseEntity container) : base(container) {
			
		}
		
		override public void getAttributes(ISFSObject obj){
			_cooldownTime = obj.GetFloat ("cooldown");
			_damagePercent = obj.GetFloat ("damagePercent");
			_range = obj.GetFloat ("range");
			_currentCoolDown = 0.0f;
		}
		
		public override bool onAttack(BaseEntity target){
			if(canActive()){
				_isActived = true;	
				_currentCoolDown = 0.0f;
				_baseEntity.attackTarget(target, target.getPosition(), 0.25f, getName());  
				return true;
			}
			return false;
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, String skill) {
			// Only projectiles tagged with this skill's name are handled. Others return false and
			// are left to other handlers.
			if(skill.CompareTo(getName()) == 0){	
				// The search centres on the target's current position, not on bulletPosition.
				List<BaseEntity> ls = _extension.findOtherEntitiesInRange(_range, target.getPosition(), (int)_baseEntity.playerId, true);
				// One roll per arrival is shared by every entity hit. For example, a roll of 25
				// with _damagePercent 1.5 gives 37.5, which becomes 37.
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
