/*
 * Lets a moving soldier periodically summon a batch of soldiers, drop them near its next waypoint
 * and send them along its group's paths. On each onStartExecute call where canActive passes,
 * summon creates the soldiers through the owner's player and setPositionRandom scatters them. The
 * owner then pauses and broadcasts the skill, the player raises a spawn event, and setMoveAttack
 * starts each summon moving. On later calls, _delayContinueMove counts down while the owner stands
 * still, then resumes it and dispatches SOLIDER_CONTINUE_MOVE. onDie instantly kills the most
 * recent batch.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.exception;
using tdpvp.manager.map;
using tdpvp.manager.solider;
using tdpvp.reflection;
using tdpvp.util;
using tdpvp.util.events;
using tdpvp.extensions;

namespace tdpvp.skill.enemy{
	public class EnemySpawnWaspsSkill : BaseSkill {
		
		int _soldierSpecId;
		int _amount;
		float _delayContinueMove;
		/// <summary>
		/// Created in init, so init must run before onStartExecute and setMoveAttack dispatch it.
		/// The same instance goes to the owner and to every summon.
		/// </summary>
		Event _eventContinueMove;
		/// <summary>
		/// Holds only the latest batch. Each activation replaces it, so onDie kills just that
		/// batch.
		/// </summary>
		List<IEntity> _summons;
		
		public EnemySpawnWaspsSkill(BaseEntity container) : base(container) {
			_summons = null;
		}
	
		public override void init () {
			base.init ();
			_eventContinueMove = new Event (EventCommand.SOLIDER_CONTINUE_MOVE);
		}

		override public void getAttributes(ISFSObject obj){
			_soldierSpecId = SFSUtils.getInt (obj, "specId");
			_amount = SFSUtils.getInt (obj, "amount");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_currentCoolDown = 0.0f;
		}
		
		public override void onStartExecute(float  delta){

			// The base step runs only while the owner moves, so it is skipped while the owner is
			// paused after a summon.
			if(_baseEntity.isMoving())
				base.onStartExecute(delta);
			
			if(canActive()){
				_isActived = true;
				_currentCoolDown = 0.0f;
				// Decreased by delta on each later call while the owner is stopped. With delta
				// 0.25, it reaches 0 on the fourth such call and the owner resumes.
				_delayContinueMove = 1;
				_summons = summon();

				// summon never returns null, but it returns an empty list if the first
				// createSolider fails. In that case the cooldown is still reset, but the owner
				// neither pauses nor broadcasts.
				if (_summons != null && _summons.Count > 0) {
					
					setPositionRandom (_summons);
					_baseEntity.pauseMove();
					_baseEntity.attackTarget(null,null,0, getName());  
					_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders<IEntity>(_summons);
					setMoveAttack(_summons, (BaseSolider)_baseEntity);

				}
			}
			
			// The countdown runs only while the owner is stopped and a batch exists.
			if(!_baseEntity.isMoving() && _delayContinueMove > 0 && _summons != null && _summons.Count > 0){
				_delayContinueMove -= delta;
				if(_delayContinueMove <= 0){
					_baseEntity.resumeMove();
					_baseEntity.dispatchEvent(_eventContinueMove);
				}
			}
		}
		
		List<IEntity> summon(){
			Player player = _extension.getPlayer(_baseEntity.playerId);
			SoliderSpecification spec = SoliderSpecificationManager.instance.getSpec(_soldierSpecId,_baseEntity.level);

			List<IEntity> summons = new List<IEntity>();			
			// Stops at the first null from createSolider, so fewer than _amount soldiers may be
			// returned.
			for (int i = 0; i < _amount; i++) {
				IEntity solider = player.createSolider(spec, _baseEntity.level);
				if(solider != null)
					summons.Add(solider);
				else
					break;
			}
			return summons;
		}

		void setPositionRandom (List<IEntity> summons){
			BaseSolider entity = ((BaseSolider)_baseEntity);
			// Targets the waypoint after the current one, clamped to the path's first and last
			// waypoints.
			int index = UnityEngine.Mathf.Clamp (entity.getMovePathIndex () + 1, 0, entity.getMovePath ().Length - 1);
			Vector2 vector = entity.getMovePath () [index];
			Vector2 position;
			// Each summon starts at the waypoint and is shifted on each axis by
			// NextDouble()*0.3-0.15. A draw of 0.5 leaves the axis unchanged, and a draw of 0
			// shifts it by -0.15.
			foreach(IEntity solider in summons){
				position = ((BaseEntity)solider).getPosition ();
				position.set (vector);
				position.x += ((float)Random.NextDouble ()) * 0.3f - 0.15f;
				position.y += ((float)Random.NextDouble ()) * 0.3f - 0.15f;
			}
		}

		void setMoveAttack (List<IEntity> summons, BaseSolider solider){
			// Summons take path ids of the form group*GROUP_MULTIPLY+index, and index cycles
			// through the group's paths. With 3 paths and 5 summons, the indexes are 0,1,2,0,1.
			// The group needs at least one path.
			int group = solider.getPathId() / MapInfo.GROUP_MULTIPLY;
			List<Vector2[]> listPaths = _extension.getMapInfo().getListPaths(group);
			int index = 0;
			// True when the owner's player is not player one.
			bool playerAtBottom =  !_extension.getPlayer (solider.playerId).isPlayerOne();
			BaseSolider solider1;
			foreach(IEntity s in summons){
				solider1 = (BaseSolider)s;
				solider1.startMoving (group * MapInfo.GROUP_MULTIPLY + index, playerAtBottom, listPaths[index]);
				solider1.dispatchEvent (_eventContinueMove);
				index = index >= listPaths.Count - 1 ? 0: index + 1;
			}
		}

		public override void onDie () {
			if (_summons != null && _summons.Count > 0) {
				foreach (IEntity solider in _summons) {
					((BaseEntity)solider).dieInstant ();
				}
			}
		}
	}
}
