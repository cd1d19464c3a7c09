/*
 * Periodically surrounds the caster with copies of itself whose HP is scaled by _hpPercent. init
 * builds the copy spec from the caster's spec. Each tick that canActive allows kills earlier
 * copies, creates new ones near the caster's next path point, pauses the caster and sends the
 * action. About a second later, while the caster is stopped, an idle caster resumes and idle
 * copies head along the group's paths. Copies die with the caster.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Exceptions;
using tdpvp.entity;
using tdpvp.manager.solider;
using tdpvp.manager.map;
using tdpvp.util;
using tdpvp.manager;
using tdpvp.util.events;

namespace tdpvp.skill.enemy 
{
	public class EnemyMirageSkill : BaseSkill
	{
		private int _amount;
		private float _delayContinueMove;
		private List <IEntity> _summons;
		private Event _eventContinueMove;

		private SoliderSpecification _cloneSpec;
		/// <summary>
		/// Stays at full HP until getAttributes overwrites it.
		/// </summary>
		private float _hpPercent = 1f;

		public EnemyMirageSkill(BaseEntity container) : base (container)
		{
			_summons = new List <IEntity>();
		}

		public override void getAttributes(ISFSObject obj)
		{
			_amount = SFSUtils.getInt(obj, "amount");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");

			_currentCoolDown = 0;
			_hpPercent = SFSUtils.getFloat(obj, "hpPercent");

		}

		public override void init()
		{
			base.init();
			_eventContinueMove = new Event(EventCommand.SOLIDER_CONTINUE_MOVE);
			// getAttributes must run first, or _hpPercent is still 1 and the copies keep full HP.
			// With the value set, hp 800 at 0.5 gives 400.
			_cloneSpec = ((BaseSolider) _baseEntity).getSoliderSpecification().clone();
			_cloneSpec.specialSkill = "[]";
			_cloneSpec.hp = (int) (_cloneSpec.hp * _hpPercent);
		}
		
		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			if (canActive())
			{
				killSummons();
				_isActived = true;
				_currentCoolDown = 0;
				// Restarts the one-second wait before the caster and the copies move on.
				_delayContinueMove = 1f;

				_summons = summon();
				
				if (_summons != null && _summons.Count > 0)
				{
					setPositionRandom(_summons);
					_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders(_summons);
					_baseEntity.pauseMove();
					_baseEntity.attackTarget(null, null, 0, getName());
				}
			}

			// Runs on every tick, not only on activation. The delay keeps dropping below zero, and
			// setMoveAttack repeats while the caster stays stopped.
			if (!_baseEntity.isMoving() && _summons != null && _summons.Count > 0)
			{
				_delayContinueMove -= delta;
				if (_delayContinueMove <= 0)
				{
					if (_baseEntity.isIdle())
					{
						_baseEntity.resumeMove();
						_baseEntity.dispatchEvent(_eventContinueMove);
					}
					setMoveAttack(_summons, (BaseSolider) _baseEntity);
				}
			}
		}

		private List <IEntity> summon()
		{
			Player player = _extension.getPlayer(_baseEntity.playerId);
			List <IEntity> listOfBullets = new List<IEntity>();

			for (int i = 0; i < _amount; i ++)
			{
				IEntity entity = player.createSolider(_cloneSpec, _baseEntity.level);
				if (entity != null)
				{
					listOfBullets.Add(entity);
				}
				else
				{
					break;
				}
			}
			
			return listOfBullets;
		}

		private void setPositionRandom(List <IEntity> summons)
		{
			BaseSolider soild = (BaseSolider) _baseEntity;
			// Uses the next path point, clamped to the last one: a caster at index 4 of a 5-point
			// path uses point 4.
			int currentPathStep = UnityEngine.Mathf.Min(soild.getMovePath().Length - 1, soild.getMovePathIndex() + 1);
			Vector2 currentPos = soild.getMovePath()[currentPathStep];
			Vector2 pos;

			foreach (IEntity summon in summons)
			{
				pos = ((BaseEntity) summon).getPosition();
				pos.set(currentPos);
				pos.x += ((float)(Random.NextDouble() * 0.3f) - 0.15f);
				pos.y += ((float)(Random.NextDouble() * 0.3f) - 0.15f);
			}
		}

		private void setMoveAttack(List <IEntity> summons, BaseSolider solider)
		{
			BaseSolider entity;
			int group = solider.getPathId() / MapInfo.GROUP_MULTIPLY;
			List <Vector2 []> listPath = _extension.getMapInfo().getListPaths(group);
			int index = 0;
			bool facingLeft = ! _extension.getPlayer(solider.playerId).isPlayerOne();

			foreach (IEntity summon in summons)
			{
				entity = (BaseSolider) summon;
				// Only idle copies are started, so repeated calls leave moving copies on their
				// path while the round-robin index still advances.
				if (entity.isIdle())
				{
					entity.startMoving(group * MapInfo.GROUP_MULTIPLY + index, facingLeft, listPath[index]);
					entity.dispatchEvent(_eventContinueMove);
				}
				index = (index >= listPath.Count - 1) ? 0 : index + 1;
			}
		}

		public override void onDie()
		{
			base.onDie();
			killSummons();
		}

		private void killSummons()
		{
			foreach (IEntity summon in _summons)
			{
				((BaseEntity) summon).dieInstant();
			}
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject sfsObject = base.toSFSObject();

			if (_summons != null && _summons.Count > 0)
			{
				ISFSArray targets = new SFSArray();
				foreach (IEntity summon in _summons)
				{
					targets.AddInt(((BaseEntity) summon).id);
				}
				// The list is not cleared here, so the same ids repeat on every call until the
				// next activation replaces it.
				sfsObject.PutSFSArray("skillTargets", targets);
			}

			return sfsObject;
		}
	}
}
