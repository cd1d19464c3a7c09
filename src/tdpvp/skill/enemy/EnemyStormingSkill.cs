/*
 * Replaces an attack with a storm when the cooldown allows. onAttack places a StormSkillEntity at
 * the target's position and registers it with the extension. It records the towers in range of the
 * storm, then broadcasts the skill at that spot. toSFSObject adds the duration and those tower
 * ids. It does not clear _targets, so the same ids are sent on every call until the next
 * activation replaces the list.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy{
	public class EnemyStormingSkill : BaseSkill {

		float _duration;
		float _range;
		float _dpsPercent;
		int _heal;		
		List<BaseEntity> _targets;

		public EnemyStormingSkill(BaseEntity container) : base(container) {
			_targets = new List<BaseEntity> ();
		}
		
		override public void getAttributes (ISFSObject obj){
			_duration = SFSUtils.getFloat(obj, "duration");
			_dpsPercent = SFSUtils.getFloat(obj, "dpsPercent");
			_heal = SFSUtils.getInt (obj, "heal");
			_range = SFSUtils.getFloat(obj, "range");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_currentCoolDown = 0.0f;
		}
		
		public override bool onAttack(BaseEntity target){
			if(canActive()){
				_isActived = true;	
				_currentCoolDown = 0.0f;
				BaseEntity storm = createStorm (_baseEntity.playerId, target.getPosition());
				_extension.addEntity (storm);
				// Passes the owner's player id. The result replaces the previous list even when
				// empty.
				_targets = _extension.findOtherTowersInRange (_range, storm.getPosition (), _baseEntity.playerId);
				_baseEntity.attackTarget (null, storm.getPosition(), 0.0f, getName ());
				return true;
			}
			return false;
		}

		BaseEntity createStorm(int playerId, Vector2 position){
			// The storm's per-tick damage is the owner's attack damage times _dpsPercent,
			// truncated. For example, 40 damage at 0.33 gives 13.2, which becomes 13.
			BaseEntity storm = new StormSkillEntity (_duration, _range, (int)(_baseEntity.getAttackDamage () * _dpsPercent), _heal);
			storm.playerId = playerId;
			storm.setPosition (position);
			return storm;
		}

		public override ISFSObject toSFSObject(){
			ISFSObject data = base.toSFSObject();
			data.PutFloat("duration", _duration);
			if(_targets != null && _targets.Count > 0){
				ISFSArray targetIds = new SFSArray();
				foreach(BaseEntity entity in _targets){
					targetIds.AddInt(entity.id);
				}
				data.PutSFSArray("skillTargets",targetIds);
			}
			return data;
		}
	}
}
