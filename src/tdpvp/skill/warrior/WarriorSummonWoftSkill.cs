/*
 * Keeps up to _amount soldiers summoned through the owner's tower. Each onStartExecute drops dead
 * summons from the tracked list. When the skill can activate and the list is below the cap, it
 * spawns the shortfall, scatters the new units near the owner and announces them through the owner
 * player's spawn event. If the owner is a soldier that is not defending, the summons also follow
 * its path. onDie instantly kills every tracked summon.
 */
using System.Collections.Generic;
using tdpvp.manager;
using tdpvp.manager.solider;
using tdpvp.entity;
using tdpvp.util;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.warrior
{
	public class WarriorSummonWoftSkill : BaseSkill
	{
		private int _soldierSpecId;
		private int _amount;

		private List<BaseSolider> _summons;

		public WarriorSummonWoftSkill(BaseEntity container) : base(container)
		{
			_summons = new List<BaseSolider>();
		}

		public override void getAttributes(ISFSObject obj)
		{
			_soldierSpecId = obj.GetInt("specId");
			_amount = obj.GetInt("amount");
			_cooldownTime = obj.GetFloat("cooldown");
			_currentCoolDown = 0;
		}

		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			// Walking backwards keeps RemoveAt from skipping the element that shifts into the
			// removed slot.
			for (int i = _summons.Count - 1; i >= 0; --i)
				if (_summons[i].isDied())
					_summons.RemoveAt(i);

			if (canActive() && _summons.Count < _amount) {
				_isActived = true;

				_currentCoolDown = 0;

				List<IEntity> summons = summon();

				if (summons != null && summons.Count > 0) {
					setPositionRandom(summons);
					_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders<IEntity>(summons);

					if (_baseEntity is BaseSolider && !((BaseSolider)_baseEntity).isDefending()) {
						setMoveAttack(summons, (BaseSolider)_baseEntity);
					}

					foreach (IEntity summon in summons) {
						_summons.Add((BaseSolider)summon);
					}
				}
			}
		}

		private List<IEntity> summon()
		{
			BaseTower tower = null;
			if (_baseEntity is BaseTower) {
				tower = (BaseTower)_baseEntity;
			} else if (_baseEntity is BaseSolider) {
				tower = ((BaseSolider)_baseEntity).getTower();
			}

			if (tower == null) {
				return null;
			}

			SoliderSpecification specf = SoliderSpecificationManager.instance.getSpec(_soldierSpecId, _baseEntity.level);
			List<IEntity> summons = new List<IEntity>();


			// The counter is recomputed from tracked plus new summons; with amount 3 and one live
			// summon, at most two are spawned, and a null spawn stops the loop early.
			for (int i = _summons.Count; i < _amount; ) {
				IEntity entity = tower.spawnSoliderFromOutSide(specf, _baseEntity.level);

				if (entity != null) {
					summons.Add(entity);
				} else {
					break;
				}

				i = _summons.Count + summons.Count;
			}
			return summons;
		}

		private void setPositionRandom(List<IEntity> summons)
		{
			BaseEntity entity;
			foreach (IEntity summon in summons) {
				entity = (BaseEntity)summon;
				// Each summon is offset by up to half a unit on both axes. For a marching soldier
				// with a next path point, it is also pushed one unit toward that point and
				// jittered by up to 0.2 in y.
				Vector2 summonPos = new Vector2(_baseEntity.getPosition());
				summonPos.x += (float)Random.NextDouble() - 0.5f;
				summonPos.y += (float)Random.NextDouble() - 0.5f;
				if (_baseEntity is BaseSolider) {
					BaseSolider solider = (BaseSolider)_baseEntity;
					if (!solider.isDefending() && solider.getMovePathIndex() < solider.getMovePath().Length - 1) {
						Vector2 direction = solider.getMovePath()[solider.getMovePathIndex() + 1].getSub(solider.getMovePath()[solider.getMovePathIndex()]);
						direction.normalize();
						summonPos.add(direction);
						summonPos.y += (float)Random.NextDouble() * 0.4f - 0.2f;
					}
				}
				entity.setPosition(summonPos);
			}
		}

		private void setMoveAttack(List<IEntity> summons, BaseSolider solider)
		{
			BaseSolider entity;
			foreach (IEntity summon in summons) {
				entity = (BaseSolider)summon;
				entity.startMoving(solider.getPathId(), false, solider.getMovePath());
				entity.dispatchEvent(new tdpvp.util.events.Event(tdpvp.util.events.EventCommand.SOLIDER_CONTINUE_MOVE));
			}
		}

		public override void onDie()
		{
			// Kills every tracked summon immediately and then clears the list so none are counted
			// again.
			foreach (BaseSolider solider in _summons) {
				solider.dieInstant();
			}
			_summons.Clear();
		}
	}
}
