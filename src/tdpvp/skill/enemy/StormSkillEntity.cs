/*
 * A short-lived area entity that affects every soldier in range once per accumulated second of
 * delta, and removes itself when its lifetime runs out. Soldiers of other players take _dps as
 * direct damage, and soldiers of the storm's own player gain _heal hp. The stat getters other than
 * getRange return 0, the move and attack setters do nothing, toSFSObject returns null and isDied
 * returns true.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy{
	public class StormSkillEntity : BaseEntity {


		float _lifeTime;
		float _range;
		float _timer; 
		int _dps;
		int _heal;
		
		
		public StormSkillEntity(float lifeTime, float range, int dps, int heal) {
			_timer = 0.0f;
			_lifeTime = lifeTime;
			_range = range;
			_dps = dps;
			_heal = heal;
		}
	

		/// <summary>
		/// Worked trace with lifetime 3 and delta 0.4: the timer reaches 1.2 on frames 3 and 6,
		/// firing each time. On frame 8 the lifetime drops to -0.2 and the storm is removed, so it
		/// fires twice.
		/// </summary>
		public override void gameLoop(float delta) {
			_lifeTime -= delta;
			if(_lifeTime <= 0){
				_extension.removeEntity(this);
			}else{
				_timer += delta;
				if(_timer >= 1.0f){
					// Reset to 0 rather than reduced by 1, so the excess (0.2 in the trace above)
					// is dropped.
					_timer = 0;
					activeSkill();
				}
			}
		}

		void activeSkill(){
			// Passes -1 as the player id and then splits the result by playerId.
			List<BaseEntity> ls = _extension.findOtherSoliderInRange(getRange(), _position, -1, true);
			foreach(BaseEntity entity in ls){
				if(entity.playerId != playerId){
					entity.directDamage (_dps);
				}else{
					// Adds _heal directly to current hp. No clamp is applied here.
					entity.setHp(entity.getHp() + _heal);
				}
			}
		}
		
		public override void setMoveToTarget(BaseEntity target){
			
		}
		
		public override void setAttackTarget(BaseEntity target){
			
		}
		
		public override int getMaxHp(){
			return 0;
		}
		
		public override int getLive(){
			return 0;
		}

		public override int getCoin(){
			return 0;
		}
		
		public override int getAttackDamage(){
			return 0;
		}
		
		public override int getMaxAttackDamage(){
			return 0;
		}
		
		public override int getArmor(){
			return 0;
		}

		public override int getResistance(){
			return 0;
		}
		
		public override float getBulletSpeed(){
			return 0;
		}
		
		public override float getRange(){
			return _range;
		}
		
		public override float getBoundingRange(){
			return 0;
		}
		
		public override bool isIdle(){
			return false;
		}
		
		public override ISFSObject toSFSObject(){
			return null;
		}
		
		public override bool isDied(){
			return true;
		}
	}
}
