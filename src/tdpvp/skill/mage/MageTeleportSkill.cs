namespace tdpvp.skill.mage
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.entity.solider;
	using tdpvp.util;

	using ISFSArray = Sfs2X.Entities.Data.ISFSArray;
	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;
	using SFSArray = Sfs2X.Entities.Data.SFSArray;

	/// <summary>
	/// Mage skill that, on an attack while off cooldown, finds up to count entities around the
	/// target and sends each eligible soldier back along its own move path. Eligible means a
	/// living, non-boss, non-defending soldier, and each one is moved to five points earlier on its
	/// path. The chosen entities are serialised for clients by id and then cleared.
	/// </summary>
	public class MageTeleportSkill : BaseSkill
	{
		private int _count;
		private float _range;

		private List<BaseEntity> _targets;

		public MageTeleportSkill(BaseEntity container)
			: base(container)
		{ }

		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				// When there are more candidates than the count, only the first count are kept.
				// With count 3 and 7 found, the first 3 are used.
				_targets = _extension.findOtherEntitiesInRange(_range, target.getPosition(), _baseEntity.playerId);
				if (_targets.Count >= _count)
				{
					_targets = _targets.GetRange(0, _count);
				}
				if (_targets.Count > 0)
				{
					_currentCoolDown = 0;
					_isActived = true;
					teleportTargets();
				}

				// Returns true whenever the skill was ready, even if no targets were found and the
				// cooldown was not reset.
				return true;
			}
			return false;
		}

		private void teleportTargets()
		{
			Vector2[] path;
			int pathIndex;
			Vector2 targetPoint;
			BaseSolider entity;
			foreach (BaseEntity target in _targets)
			{
				if (!(target is BaseSolider) || target is BaseBossEnemy)
				{
					continue;
				}
				entity = (BaseSolider)target;
				if (entity.isDied() || entity.isDefending())
				{
					continue;
				}
				path = entity.getMovePath();
				// A soldier that is not idle is placed by its nearest path point. An idle one uses
				// its stored path index.
				if (!entity.isIdle())
				{
					pathIndex = nearestPathIndex(path, entity.getPosition());
				}
				else
				{
					pathIndex = entity.getMovePathIndex();
				}
				// The result is clamped at 0. Index 8 goes back to point 3, while index 2 goes to
				// point 0.
				targetPoint = path[UnityEngine.Mathf.Max(0, pathIndex - 5)];
				// Teleporting this way also raises the teleported event that other skills, such as
				// Wings of Light, listen for.
				entity.teleport(targetPoint, 0.5f);
			}
		}

		private int nearestPathIndex(Vector2[] path, Vector2 position)
		{
			// This is a linear scan by squared distance, and on ties it keeps the first index
			// found.
			float min = float.MaxValue;
			int result = 0;
			for (int i = 0, length = path.Length; i < length; i++)
			{
				if (path[i].sqrDistance(position) < min)
				{
					min = path[i].sqrDistance(position);
					result = i;
				}
			}
			return result;
		}

		public override void getAttributes(ISFSObject obj)
		{
			_count = SFSUtils.getInt(obj, "count");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_range = SFSUtils.getFloat(obj, "range");
			_currentCoolDown = _cooldownTime;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject result = base.toSFSObject();
			if (_targets != null && _targets.Count > 0)
			{
				ISFSArray arr = new SFSArray();
				foreach (BaseEntity target in _targets)
				{
					arr.AddInt(target.id);
				}
				result.PutSFSArray("skillTargets", arr);
				_targets.Clear();
			}

			return result;
		}
	}
}
