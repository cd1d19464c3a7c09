/*
 * Area stun on attack: when canActive allows, onAttack immediately damages and stuns every entity
 * within _range of the caster, then sends the named action toward the target. The hit list stays
 * in _targets until toSFSObject writes the ids and clears it.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyEartquakeSkill : BaseSkill
	{
		private float _damagePercent;
		private float _range;
		private float _affectDuration;

		private List<BaseEntity> _targets;

		public EnemyEartquakeSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
			_range = SFSUtils.getFloat(obj, "range");
			_affectDuration = SFSUtils.getFloat(obj, "affectDuration");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");

			_currentCoolDown = 0;
		}
		
		public override bool onAttack(BaseEntity target)
		{
			// The base result is ignored, and this skill's own return decides.
			base.onAttack(target);

			if (canActive())
			{
				_isActived = true;
				_currentCoolDown = 0;

				_targets = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
				foreach (BaseEntity enemy in _targets)
				{
					// Damage is truncated per enemy: attack 50 with damagePercent 0.75 gives 37,
					// followed by a stun lasting _affectDuration.
					enemy.directDamage((int)(_baseEntity.getAttackDamage() * _damagePercent));
					enemy.stun(_affectDuration);
				}

				_baseEntity.attackTarget(target, target.getPosition(), 0, getName());
				return true;
			}

			return false;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject sfsObject = base.toSFSObject();
			// affectDuration is written on every call, even when there are no targets.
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
