/*
 * Spawns reinforcements on death. onDie creates up to _amount soldiers of spec _soldierSpecId at
 * the caster's level for its player and places them around the caster's current path point. It
 * then raises the spawn event and sends them along the paths of the caster's path group. The
 * continue-move event is built once in init and dispatched to each summon.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.solider;
using tdpvp.manager.map;
using tdpvp.util.events;

namespace tdpvp.skill.enemy 
{
	public class EnemyFalconDropSkill : BaseSkill
	{
		private int _soldierSpecId;
		private int _amount;
		private Event _eventContinueMove;

		private List <IEntity> _summons;

		public EnemyFalconDropSkill(BaseEntity container) : base (container)
		{
			_summons = null;
		}

		public override void init()
		{
			base.init();
			_eventContinueMove = new Event(EventCommand.SOLIDER_CONTINUE_MOVE);
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_soldierSpecId = SFSUtils.getInt(obj, "specId");
			_amount = SFSUtils.getInt(obj, "amount");
		}
		
		public override void onDie()
		{
			_summons = summon();
			if (_summons != null && _summons.Count > 0)
			{
				setPositionRandom(_summons);
				_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders(_summons);
				setMoveAttack(_summons, (BaseSolider) _baseEntity);
			}
		}

		private List <IEntity> summon()
		{
			Player player = _extension.getPlayer(_baseEntity.playerId);
			SoliderSpecification soliderSpec = SoliderSpecificationManager.instance.getSpec(_soldierSpecId, _baseEntity.level);
			List <IEntity> listOfBullets = new List<IEntity>();

			for (int i = 0; i < _amount; i ++)
			{
				IEntity entity = player.createSolider(soliderSpec, _baseEntity.playerId);
				if (entity != null)
				{
					listOfBullets.Add(entity);
				}
				else
				{
					// Creation stops at the first null from createSolider, so the list may hold
					// fewer than _amount soldiers.
					break;
				}
			}
			
			return listOfBullets;
		}

		private void setPositionRandom(List <IEntity> summons)
		{
			BaseSolider soild = (BaseSolider) _baseEntity;
			int currentPathStep = soild.getMovePathIndex();
			Vector2 currentPos = soild.getMovePath()[currentPathStep];
			Vector2 pos;

			foreach (IEntity summon in summons)
			{
				pos = ((BaseEntity) summon).getPosition();
				// Writes the path point into the vector getPosition returns, then adds NextDouble
				// times 0.3 minus 0.15 to each axis.
				pos.set(currentPos);
				pos.x += ((float)(Random.NextDouble() * 0.3f) - 0.15f);
				pos.y += ((float)(Random.NextDouble() * 0.3f) - 0.15f);
			}
		}

		private void setMoveAttack(List <IEntity> summons, BaseSolider solider)
		{
			BaseSolider entity;
			// The group is the path id divided by GROUP_MULTIPLY. Each summon gets path id group
			// times GROUP_MULTIPLY plus index, with the index cycling round-robin, so five summons
			// over three paths take 0, 1, 2, 0, 1.
			int group = solider.getPathId() / MapInfo.GROUP_MULTIPLY;
			List <Vector2 []> listPath = _extension.getMapInfo().getListPaths(group);
			int index = 0;
			bool facingLeft = ! _extension.getPlayer(solider.playerId).isPlayerOne();

			foreach (IEntity summon in summons)
			{
				entity = (BaseSolider) summon;
				entity.startMoving(group * MapInfo.GROUP_MULTIPLY + index, facingLeft, listPath[index]);
				entity.dispatchEvent(_eventContinueMove);
				index = (index >= listPath.Count - 1) ? 0 : index + 1;
			}
		}
	}
}
