/*
 * A melee strike. When the cooldown allows and the target is within 0.4, it may mark the target
 * for an instant kill, then fires a skill projectile. On arrival, a marked target dies and its
 * mark is removed. Any other target takes _damagePercent times a damage roll. toSFSObject reports
 * pending marks without clearing them, so the list shrinks only as projectiles arrive.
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
	public class HeroFeastSkill : BaseSkill {
		
		float _damagePercent;
		float _killPercent;
		List<BaseEntity> _killTargets;

		public HeroFeastSkill(BaseEntity container) : base(container) {
			_killTargets = new List<BaseEntity>();
		}
		
		override public void getAttributes(ISFSObject obj){
			_cooldownTime = obj.GetFloat ("cooldown");
			_damagePercent = obj.GetFloat ("damagePercent");
			_killPercent = obj.GetFloat ("killPercent");
			_currentCoolDown = 0.0f;
		}
		
		public override bool onAttack(BaseEntity target){
			if(canActive() && target.getPosition().distance(_baseEntity.getPosition()) <= 0.4f){
				_isActived = true;	
				_currentCoolDown = 0.0f;
				// The mark is decided when the attack starts. For example, a draw of 0.15 against
				// _killPercent 0.2 marks the target.
				if(Random.NextDouble() <= _killPercent){
					_killTargets.Add(target);
				}
				_baseEntity.attackTarget(target, target.getPosition(), 0.25f, getName());  
				return true;
			}
			return false;
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, String skill) {
			if(skill.CompareTo(getName()) == 0){	

				// Each arrival removes one mark. A target marked twice before arrival keeps its
				// second mark for the next projectile.
				if(_killTargets.Contains(target)){
					_killTargets.Remove(target);
					target.dieInstant();
				}else{
					// For example, a roll of 30 with _damagePercent 0.5 deals 15.
					int dps = (int)(_damagePercent * Random.Next(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
					target.directDamage (dps);
				}

				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage (){
			return true;
		}

		public override ISFSObject toSFSObject(){
			ISFSObject data = base.toSFSObject();
			if(_killTargets != null && _killTargets.Count > 0){
				ISFSArray targetIds = new SFSArray();
				foreach(BaseEntity entity in _killTargets){
					targetIds.AddInt(entity.id);
				}
				data.PutSFSArray("skillTargets",targetIds);
			}
			return data;
		}
	}
}
