/*
 * Gives nearby soldiers timed ATK, MAX_ATK and ARMOR bonuses of _percent. The search passes the
 * opponent's player id and leaves the hero itself out. Unlike a search that waits for targets, the
 * cooldown resets on every ready call even when no soldier is found. The broadcast is sent only
 * when at least one soldier was boosted. toSFSObject reports the boosted ids once and then clears
 * them.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;

namespace tdpvp.skill.hero{
	public class HeroCourageSkill : BaseSkill {

		float _affectDuration;
		float _percent;
		float _range;
		/// <summary>
		/// Stays null until the first activation, which is why toSFSObject checks for null.
		/// </summary>
		List<BaseEntity> _targets;

		public HeroCourageSkill(BaseEntity container) : base(container) {
			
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
				_isActived = true;	
				_currentCoolDown = 0.0f;
				int playerId = _extension.getOpponentPlayer (_baseEntity.playerId).getPlayerId ();
				_targets = _extension.findOtherSoliderInRange (_range, _baseEntity.getPosition(), playerId, true);
				// The search can include the hero, and removing it here keeps the hero from
				// buffing itself.
				_targets.Remove (_baseEntity);

				foreach(var entity in _targets){
					entity.addBonus(BonusStats.BONUS_ATK, getName(), new BonusStatsDuration(0, _percent, _affectDuration));
					entity.addBonus(BonusStats.BONUS_MAX_ATK, getName(), new BonusStatsDuration(0, _percent, _affectDuration));
					entity.addBonus(BonusStats.BONUS_ARMOR, getName(), new BonusStatsDuration(0, _percent, _affectDuration));
				}

				if(_targets.Count > 0){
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
