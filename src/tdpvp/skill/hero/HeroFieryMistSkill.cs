/*
 * When the cooldown allows, replaces the hero's attack with a skill projectile. On arrival, every
 * entity found in _range of the target is slowed by _slowRate for _affectDuration, keyed by the
 * skill name. No damage is dealt, because isIgnoreBasicDamage returns true and the arrival handler
 * only slows.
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
	public class HeroFieryMistSkill : BaseSkill {
		
		float _slowRate;
		float _affectDuration;
		float _range;		

		public HeroFieryMistSkill(BaseEntity container) : base(container) {
			
		}
		
		override public void getAttributes(ISFSObject obj){
			_cooldownTime = obj.GetFloat ("cooldown");
			_slowRate = obj.GetFloat ("slowRate");
			_affectDuration = obj.GetFloat ("affectDuration");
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
			if(skill.CompareTo(getName()) == 0){	
				// The search centres on the target's position, not on bulletPosition, and passes
				// the hero's player id.
				List<BaseEntity> ls = _extension.findOtherEntitiesInRange(_range, target.getPosition(), (int)_baseEntity.playerId, true);
				foreach(BaseEntity entity in ls){
					entity.slow (_affectDuration, _slowRate, getName ());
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
