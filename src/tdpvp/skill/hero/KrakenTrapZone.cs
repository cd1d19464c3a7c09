/*
 * Area entity that traps soldiers for a limited time. After active() sets its duration, each game
 * loop counts down and then works on soldiers in range. The first maxTarget new soldiers are
 * stunned indefinitely and marked with the kraken affect. Any other soldier in range is slowed for
 * a short moment, and this repeats on every loop while it stays inside. When time runs out,
 * dieInstant leads to onDie, which removes the stun and kraken affect from every trapped soldier.
 * Combat and movement overrides are empty, and stat getters return fixed values.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.entity.solider;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class KrakenTrapZone : BaseEntity
	{
		private float _range;
		private float _duration;
		private float _slowRate;
		private List<BaseEntity> _targets;
		private int _maxTarget;
		public KrakenTrapZone(int maxTarget, float range, float slowRate)
		{
			_maxTarget = maxTarget;
			_range = range;
			_slowRate = slowRate;
			_duration = 0;
			_targets = new List<BaseEntity>();
		}

		public void active(float duration)
		{
			_isEnable = true;
			_duration = duration;
			// Clearing the targets lets a reused zone trap a fresh set of units.
			_targets.Clear();
		}

		public override void gameLoop(float delta)
		{
			_duration -= delta;
			if (_duration <= 0)
			{
				dieInstant();
			}
			else
			{
				trapAndSlow();
			}
		}

		private void trapAndSlow()
		{
			List<BaseEntity> list = _extension.findOtherEntitiesInRange(_range, _position, playerId, true);
			foreach (BaseEntity entity in list)
			{
				if (entity is BaseSolider)
				{
					// Trapped units stay in the list even after they leave the range, so the count
					// of trapped units never goes down during one activation.
					if (_targets.Count < _maxTarget && !_targets.Contains(entity))
					{
						_targets.Add(entity);
						entity.stun(-1);
						entity.addAffect(Affecting.AFFECT_KRAKEN, -1);
					}
					else
					{
						// A 0.1 slow is reapplied on every loop. It lasts only as long as the unit
						// stays in the zone, plus at most that short tail.
						entity.slow(0.1f, _slowRate, this.GetType().Name);
					}
				}
			}
		}

		protected override void onDie()
		{
			// Trapped units are released by removing their affects here, because the stun of -1
			// set in trapAndSlow has no expiry of its own.
			foreach (BaseEntity entity in _targets)
			{
				entity.removeAffect(Affecting.AFFECT_STUN);
				entity.removeAffect(Affecting.AFFECT_KRAKEN);
			}
			_isEnable = false;
		}

		public override void move(float dt)
		{ }

		public override void attack(float dt)
		{ }

		public override void setMoveToTarget(BaseEntity target)
		{ }

		public override void setAttackTarget(BaseEntity target)
		{ }

		/// <summary>
		/// The fixed stats below keep the zone from fighting, moving or giving rewards.
		/// </summary>
		public override int getMaxHp()
		{
			return 1;
		}

		public override int getLive()
		{
			return 0;
		}

		public override int getCoin()
		{
			return 0;
		}

		public override int getAttackDamage()
		{
			return 0;
		}

		public override int getMaxAttackDamage()
		{
			return 0;
		}

		public override int getArmor()
		{
			return 0;
		}

		public override int getResistance()
		{
			return 0;
		}

		public override float getBulletSpeed()
		{
			return 0;
		}

		public override float getRange()
		{
			return 0;
		}

		public override float getBoundingRange()
		{
			return 0;
		}

		public override bool isIdle()
		{
			return false;
		}

		public override bool isDied()
		{
			return true;
		}

		public override ISFSObject toSFSObject()
		{
			return null;
		}

	}
}
