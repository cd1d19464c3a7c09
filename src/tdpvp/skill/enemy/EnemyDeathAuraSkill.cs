/*
 * Timed aura with revival. While inactive, execute ticks run the base step and, once canActive
 * allows, switch the aura on for _duration seconds. While active, the base step is skipped. Each
 * tick counts the duration down, damages entities in range once per second and periodically
 * revives recently dead soldiers of the caster's player near it. When time runs out, the affect is
 * removed.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyDeathAuraSkill : BaseSkill
	{
		private float _duration;
		private float _range;
		private float _damagePercent;

		private long _reviveTime;
		private float _reviveColdDown;

		private float _revivalTimer;
		private float _dpsTimer;
		private float _activeDuration;

		public EnemyDeathAuraSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_duration = SFSUtils.getFloat(obj, "duration");
			_range = SFSUtils.getFloat(obj, "range");
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
			// Seconds are scaled by 1000, so a reviveTime of 5 becomes 5000.
			_reviveTime = SFSUtils.getInt(obj, "reviveTime") * 1000;
			_reviveColdDown = SFSUtils.getFloat(obj, "reviveCoolDown");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");

			_currentCoolDown = 0;
		}

		public override void onStartExecute(float delta)
		{
			if (_isActived)
			{
				activeSkills(delta);
			}
			else
			{
				base.onStartExecute(delta);
				if (canActive())
				{
					_isActived = true;
					_currentCoolDown = 0;
					_activeDuration = _duration;

					_baseEntity.addAffect(Affecting.AFFECT_DEATH_AURA, -1);
					_baseEntity.attackTarget(null, null, 0f, getName());
				}
			}
		}

		private void activeSkills(float delta)
		{
			_activeDuration -= delta;
			if (_activeDuration <= 0)
			{
				_isActived = false;
				_baseEntity.removeAffect(Affecting.AFFECT_DEATH_AURA);
			}
			else
			{
				dps(delta);
				revive(delta);
			}
		}

		private void dps(float delta)
		{
			_dpsTimer -= delta;
			if (_dpsTimer <= 0)
			{
				// Both timers keep their leftover values across activations. Starting at zero, the
				// first damage pulse and revive pass happen on the first active tick.
				_dpsTimer = 1f;
				List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
				foreach (BaseEntity enemy in enemies)
				{
					enemy.directDamage((int)(_damagePercent * _baseEntity.getAttackDamage()));
				}
			}
		}

		private void revive(float delta)
		{
			_revivalTimer -= delta;
			if (_revivalTimer <= 0)
			{
				_revivalTimer = _reviveColdDown;
				Player player = _extension.getPlayer(_baseEntity.playerId);
				List<BaseSolider> soliders = player.findDeadSoliderInTime(_reviveTime, _range, _baseEntity.getPosition());
				foreach (BaseSolider solider in soliders)
				{
					solider.revive();
				}
				// The spawn event is raised even when no soldier was revived.
				player.raiseEventSpawnSoliders(soliders);
			}
		}


		/// <summary>
		/// Empty override, so nothing runs at the end of execution for this skill.
		/// </summary>
		public override void onEndExecute()
		{
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject sfsObject = base.toSFSObject();
			sfsObject.PutFloat("duration", _duration);

			return sfsObject;
		}
	}
}
