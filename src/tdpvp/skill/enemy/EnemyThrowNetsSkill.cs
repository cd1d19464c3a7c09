/*
 * On an attack with the cooldown ready, stuns the target for _affectDuration and returns true.
 * toSFSObject reports affectDuration and the stunned targets' ids.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy{
	public class EnemyThrowNetsSkill : BaseSkill {

		float _affectDuration;
		List<BaseEntity> _targets;

		public EnemyThrowNetsSkill(BaseEntity container) : base(container) {
			_targets = new List<BaseEntity> ();
		}
		
		override public void getAttributes (ISFSObject obj){
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_affectDuration = SFSUtils.getFloat(obj, "affectDuration");
			_currentCoolDown = 0.0f;
		}
		
		public override bool onAttack(BaseEntity target){
			if(canActive()){
				_isActived = true;	
				_currentCoolDown = 0.0f;
				target.stun(_affectDuration);
				// Targets accumulate across activations until the next toSFSObject call.
				_targets.Add (target);
				return true;
			}
			return false;
		}
		
		public override ISFSObject toSFSObject(){
			ISFSObject data = base.toSFSObject();
			data.PutFloat("affectDuration", _affectDuration);
			if(_targets != null && _targets.Count > 0){
				ISFSArray targetIds = new SFSArray();
				foreach(BaseEntity entity in _targets){
					targetIds.AddInt(entity.id);
				}
				data.PutSFSArray("skillTargets",targetIds);
				// Clearing after serialising means each stunned target is reported once.
				_targets.Clear();
			}
			return data;
		}
	}
}
