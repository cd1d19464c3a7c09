/*
 * Freezes nearby towers. On each execute tick, after the base step and once canActive allows,
 * every tower within _range is frozen. The cooldown, a _delay stun on the caster and the action
 * follow only when a tower was hit; otherwise the check repeats next tick. toSFSObject sends
 * _tapTime as numOfBullets plus the frozen ids.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyFrozenStompingSkill : BaseSkill
	{
		private float _delay;
		private float _range;
		private int _tapTime;

		private List<BaseEntity> _targets;

		public EnemyFrozenStompingSkill(BaseEntity container) : base (container)
		{
		}

		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_range = SFSUtils.getFloat(obj, "range");
			_delay = SFSUtils.getFloat(obj, "delay");
			_tapTime = SFSUtils.getInt(obj, "tapTime");

			_currentCoolDown = 0;
		}
		
		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			if (canActive())
			{
				_targets = _extension.findOtherTowersInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId);
				foreach (BaseEntity target in _targets)
				{
					target.frozen();
				}
				if (_targets.Count > 0)
				{
					_isActived = true;
					_currentCoolDown = 0;

					_baseEntity.stun(_delay);
					_baseEntity.attackTarget(null, null, 0, getName());
				}
			}
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject sfsObject = base.toSFSObject();
			sfsObject.PutInt("numOfBullets", _tapTime);

			if (_targets != null && _targets.Count > 0)
			{
				ISFSArray targets = new SFSArray();
				foreach (BaseEntity target in _targets)
				{
					targets.AddInt(target.id);
				}
				sfsObject.PutSFSArray("skillTargets", targets);
				// Clearing makes each set of frozen tower ids go out once.
				_targets.Clear();
			}

			return sfsObject;
		}
	}
}
