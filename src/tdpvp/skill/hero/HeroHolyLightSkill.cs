/*
 * Heals and revives nearby allies. On each call after the base step, when canActive passes, heal
 * restores up to _healAllies wounded soldiers and revivingFallen may revive recently dead ones.
 * The cooldown is reset, the revive roll re-armed and the skill broadcast only if either step did
 * something. Otherwise the skill tries again on the next call without rolling the revive chance
 * again. toSFSObject reports every soldier the last heal search found, then clears the list.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.manager.solider;
using tdpvp.util;

namespace tdpvp.skill.hero{
	public class HeroHolyLightSkill : BaseSkill {

		float _range;
		float _healPercent;
		float _revivePercent;
		long _reviveTime;
		int _healAllies;
		bool _reviveRolled;
		List<BaseEntity> _targets;

		public HeroHolyLightSkill(BaseEntity container) : base(container) {
			_targets = new List<BaseEntity> ();
		}

		override public void getAttributes (ISFSObject obj){
			_cooldownTime = obj.GetFloat ("cooldown");
			_range = obj.GetFloat ("range");
			_healPercent = obj.GetFloat ("healPercent");
			_healAllies = obj.GetInt ("healAllies");
			_revivePercent = obj.GetFloat ("revivePercent");
			// Scaled by 1000 before use. For example, a reviveTime of 5 becomes 5000.
			_reviveTime = obj.GetInt ("reviveTime") * 1000;
			_currentCoolDown = 0.0f;
		}

		public override void onStartExecute (float  delta) {

			base.onStartExecute (delta);

			if(canActive()){
				heal();
				revivingFallen();
				if(_isActived){
					_currentCoolDown = 0.0f;
					// Clearing the flag here lets the next cooldown roll the revive chance again.
					_reviveRolled = false;
					_baseEntity.attackTarget(null,null,0,getName());  
				}
			}
			
		}

		void heal(){
			int opponentPlayerId = _extension.getOpponentPlayer(_baseEntity.playerId).getPlayerId();
			// Replaced on each ready call and holds every soldier found, not only the healed ones.
			_targets = _extension.findOtherSoliderInRange (_range, _baseEntity.getPosition(), opponentPlayerId, false);
			int count = 0;
			foreach(BaseEntity entity in _targets){
				// Only wounded soldiers count toward _healAllies. With _healAllies 2 and four
				// wounded soldiers, the first two are healed.
				if(entity.getHp() < entity.getMaxHp()){
					count++;
					// Heals a fixed share of max hp, with no cap applied here. For example, max hp
					// 200 at 0.25 adds 50.
					entity.setHp(entity.getHp() + (int)( entity.getMaxHp() * _healPercent));
				}
				if(count >= _healAllies)
					break;
			}

			// The OR means a call that heals nobody never clears an activation already set.
			_isActived = (count > 0) || _isActived;
		}

		void revivingFallen(){
			// The revive chance is rolled once per cooldown, not on each retry. With _revivePercent
			// 0.3, about three activations in ten search for fallen soldiers.
			if(_reviveRolled)
				return;
			_reviveRolled = true;
			if(Random.NextDouble() <= _revivePercent){
				List<BaseSolider> soliders = _extension.getPlayer(_baseEntity.playerId).findDeadSoliderInTime(_reviveTime, _range, _baseEntity.getPosition ());
				if(soliders.Count > 0){
					foreach(BaseSolider solider in soliders){
						solider.revive ();
					}
					// Revived soldiers are announced through the same spawn event used for newly
					// spawned soldiers.
					_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders<BaseSolider>(soliders);
					_isActived = true;
				}
			}
		}

		public override ISFSObject toSFSObject(){
			ISFSObject data = base.toSFSObject();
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
