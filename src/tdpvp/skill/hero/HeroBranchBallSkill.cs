/*
 * Finishes off weakened targets: when the cooldown allows and the target's hp fraction is below
 * _killHp, fires a skill projectile that kills the target instantly on arrival.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.manager.solider;
using tdpvp.util;

namespace tdpvp.skill.hero{
	public class HeroBranchBallSkill : BaseSkill {

		float _killHp;

		public HeroBranchBallSkill(BaseEntity container) : base(container) {
			
		}
		
		override public void getAttributes (ISFSObject obj){
			_killHp = obj.GetFloat ("killHp");
			_cooldownTime = obj.GetFloat ("cooldown");
			// Starts the cooldown counter at _cooldownTime instead of 0.
			_currentCoolDown = _cooldownTime;
		}
		
		public override bool onAttack(BaseEntity target){
			// The float cast avoids integer division. For example, hp 30 of 100 gives 0.3, which
			// passes a _killHp of 0.4.
			if(canActive() && ((float)target.getHp())/target.getMaxHp() < _killHp){
				_isActived = true;	
				_currentCoolDown = 0.0f;
				_baseEntity.attackTarget(target, target.getPosition(), 0.25f, getName());  
				return true;
			}
			return false;
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, String skill) {
			if(skill.CompareTo(getName()) == 0){
				target.dieInstant();
				return true;
			}
			return false;
		}
		
		public override bool isIgnoreBasicDamage (){
			return true;
		}
	}
}
