/*
 * Periodic war cry for a group of soldiers. On each execute tick, once canActive allows, it
 * collects soldiers in range and heals those with a spec different from the caster's. It gives
 * them all timed attack, armor and speed bonuses, plus range for non-melee ones, under this
 * skill's name, and marks them with the zeal affect. The list stays in _targets until toSFSObject
 * writes their ids and clears it, so each activation's targets are sent once.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyChieftainZealSkill : BaseSkill
	{
		private float _affectDuration;
		private float _range;
		private int _heal;
		private float _damagePercent;
		private float _bonusSpeed;
		private float _bonusRange;
		private float _bonusArmorPercent;

		private List<BaseEntity> _targets;

		private int _playerId;


		public EnemyChieftainZealSkill(BaseEntity container) : base (container)
		{
		}

		public override void init()
		{
			base.init();
			// Stores the opponent's id, which the range search below passes in place of the
			// caster's own playerId.
			_playerId = _baseEntity.getExtension().getOpponentPlayer(_baseEntity.playerId).getPlayerId();
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_range = SFSUtils.getFloat(obj, "range");
			_affectDuration = SFSUtils.getFloat(obj, "affectDuration");
			_heal = SFSUtils.getInt(obj, "heal");
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
			_bonusSpeed = SFSUtils.getFloat(obj, "speed");
			_bonusRange = SFSUtils.getFloat(obj, "addRange");
			_bonusArmorPercent = SFSUtils.getFloat(obj, "armorPercent");

			_currentCoolDown = 0;
		}
		
		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			if (canActive())
			{
				_isActived = true;
				_currentCoolDown = 0;

				// Every found entity and the caster are cast to BaseSolider, so a non-soldier in
				// the result would throw InvalidCastException.
				_targets = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition(), _playerId, false);
				foreach (BaseEntity target in _targets)
				{
					// Soldiers that share the caster's spec id get no heal but still receive every
					// bonus.
					if (((BaseSolider)target).getSoliderSpecification().soliderSpecId != ((BaseSolider)_baseEntity).getSoliderSpecification().soliderSpecId)
					{
						target.setHp(target.getHp() + _heal);
					}
					target.addBonus(BonusStats.BONUS_ATK, getName(), new BonusStatsDuration(0, _damagePercent, _affectDuration));
					target.addBonus(BonusStats.BONUS_MAX_ATK, getName(), new BonusStatsDuration(0, _damagePercent, _affectDuration));
					target.addBonus(BonusStats.BONUS_ARMOR, getName(), new BonusStatsDuration(0, _bonusArmorPercent, _affectDuration));
					target.addBonus(BonusStats.BONUS_SPEED, getName(), new BonusStatsDuration(_bonusSpeed, 0, _affectDuration));
					if (!((BaseSolider)target).isMeleeAttack())
					{
						target.addBonus(BonusStats.BONUS_RANGE, getName(), new BonusStatsDuration(_bonusRange, 0, _affectDuration));
					}
					target.addAffect(Affecting.AFFECT_ZEAL, _affectDuration);
				}

				if (_targets.Count > 0)
				{
					// The action is only sent when at least one soldier was affected, although the
					// cooldown restarts either way.
					_baseEntity.attackTarget(null, null, 0.5f, getName());
				}
			}
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject sfsObject = base.toSFSObject();
			sfsObject.PutFloat("affectDuration", _affectDuration);

			if (_targets != null && _targets.Count > 0)
			{
				ISFSArray targets = new SFSArray();
				foreach (BaseEntity target in _targets)
				{
					targets.AddInt(target.id);
				}
				sfsObject.PutSFSArray("skillTargets", targets);
				_targets.Clear();
			}

			return sfsObject;
		}
	}
}
