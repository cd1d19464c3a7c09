/*
 * Temporarily boosts towers near the hero. On each call the base step runs first. When canActive
 * passes, the skill searches for towers in range using the opponent's player id. Each tower found
 * gets timed ATK and MAX_ATK bonuses of _percent. The cooldown is reset and the skill broadcast
 * only when at least one tower is found, otherwise it tries again on the next call. toSFSObject
 * reports the boosted ids once and then clears them.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.hero{
	public class HeroConsecrateSkill : BaseSkill {

		float _range;
		float _affectDuration;
		float _percent;
		List<BaseEntity> _targets;

		public HeroConsecrateSkill(BaseEntity container) : base(container) {
			_targets = new List<BaseEntity> ();
		}

		override public void getAttributes (ISFSObject obj){
			_cooldownTime = obj.GetFloat ("cooldown");
			_affectDuration = obj.GetFloat ("affectDuration");
			_percent = obj.GetFloat ("percent");
			_range = obj.GetFloat ("range");
			_currentCoolDown = 0.0f;
		}

		public override void onStartExecute (float  delta) {

			base.onStartExecute (delta);
			
			if(canActive()){
				int opponentPlayerId = _extension.getOpponentPlayer(_baseEntity.playerId).getPlayerId();
				// Replaced on every ready call, even when the search finds nothing.
				_targets = _extension.findOtherTowersInRange (_range, _baseEntity.getPosition(), opponentPlayerId);

				if(_targets.Count > 0){
					foreach(var entity in _targets){
						// Both bonuses are keyed by the skill name and last _affectDuration.
						entity.addBonus(BonusStats.BONUS_ATK, getName(), new BonusStatsDuration(0, _percent, _affectDuration));
						entity.addBonus(BonusStats.BONUS_MAX_ATK, getName(), new BonusStatsDuration(0, _percent, _affectDuration));
					}
					
					_isActived = true;	
					_currentCoolDown = 0.0f;
					_baseEntity.attackTarget(null,null,0,getName());  
				}
			}
			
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
				_targets.Clear();
			}
			return data;
		}
	}
}
