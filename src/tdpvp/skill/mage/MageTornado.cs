namespace tdpvp.skill.mage
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.entity.solider;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	/// <summary>
	/// Moving soldier entity that picks up soldiers along its path for a set duration. On each loop
	/// it counts down. Until it holds maxTargets units, it damages any new non-boss soldier in
	/// range and puts that soldier into the tornado state. When time runs out or it reaches the end
	/// of its path, dieInstant drops every surviving captive near the tornado's position and sends
	/// it back onto the tornado's path.
	/// </summary>
	public class MageTornado : BaseSolider
	{
		private float _range;
		private float _duration;
		private int _damage;
		private int _maxTargets;
		private List<BaseEntity> _targets;
		public MageTornado(int maxTarget, float range,
			float duration, int damage)
		{
			_range = range;
			_maxTargets = maxTarget;
			_duration = duration;
			_damage = damage;
			_targets = new List<BaseEntity>();
		}

		public override void attack(float delta)
		{ }

		public override void affectUpdate(float delta)
		{ }

		public override void gameLoop(float delta)
		{
			_duration -= delta;
			if (_duration <= 0)
			{
				dieInstant();
			}
			else
			{
				// Once the capacity is full, no further range searches are made.
				if (_targets.Count < _maxTargets)
				{
					takeOther();
				}
			}
		}

		public override bool canAction()
		{
			return true;
		}

		private void takeOther()
		{
			List<BaseEntity> list = _extension.findOtherEntitiesInRange(_range, _position, playerId, true);
			foreach (BaseEntity entity in list)
			{
				// Each unit is taken and damaged only once per tornado.
				if (entity is BaseSolider &&
					!(entity is BaseBossEnemy) &&
					!_targets.Contains(entity))
				{
					_targets.Add(entity);
					entity.directDamage(_damage);
					entity.inTornado();
					// The break stops capture mid-list when capacity is hit, so later units in the
					// same search are left alone.
					if (_targets.Count >= _maxTargets)
					{
						break;
					}
				}
			}
		}

		protected override void onMoveEndOfPath()
		{
			dieInstant();
		}

		public override void dieInstant()
		{
			// Captives must be released here, before base.dieInstant, while _movePath and the path
			// id still describe this tornado.
			foreach (BaseEntity target in _targets)
			{
				if (!target.isDied())
				{
					// Each axis gets an offset between -0.25 and 0.75 from the tornado's position.
					target.setPosition(new Vector2(_position.x + (float)Random.NextDouble() - 0.25f, _position.y + (float)Random.NextDouble() - 0.25f));
					target.endTornado(getPathId(), _movePath);
				}
			}
			base.dieInstant();
		}

		protected override void onDie()
		{
			_isEnable = false;
		}

		public override int getMovePathIndex()
		{
			return _movePathIndex;
		}

		public override bool isDefending()
		{
			return false;
		}

		public override bool isDied()
		{
			return true;
		}

		public override int getArmor()
		{
			return 0;
		}

		public override int getResistance()
		{
			return 0;
		}

		public override float getBoundingRange()
		{
			return 0.0f;
		}
	}
}
