/*
 * Area entity that damages each unit entering its radius once. On every game loop it searches for
 * other soldiers within its bounding range of 0.6. Units not yet hit take the damage set by
 * setDamage and are recorded. When its lifetime ends, the entity disables itself and forgets which
 * units it hit.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;
	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class PlagueSkillEntity : BaseEntity
	{
		private List<BaseEntity> _targets;
		/// <summary>
		/// Stays 0 unless setDamage is called before the first game loop.
		/// </summary>
		private int _damage;

		public PlagueSkillEntity()
		{
			_targets = new List<BaseEntity>();
		}


		public override void gameLoop(float delta)
		{
			// The hit radius is the bounding range, so changing getBoundingRange changes the area
			// of effect.
			List<BaseEntity> list = _extension.findOtherSoliderInRange(getBoundingRange(), _position, playerId, true);
			foreach (BaseEntity item in list)
			{
				// The hit list makes damage apply once per unit for the entity's whole life, not
				// on every loop.
				if (!_targets.Contains(item))
				{
					_targets.Add(item);
					item.directDamage(_damage);
				}
			}
		}

		protected override void onEndOfLifeTime()
		{
			_isEnable = false;
			_targets.Clear();
		}

		public override bool canAction()
		{
			return true;
		}

		public void setDamage(int damage)
		{
			_damage = damage;
		}

		public override void setMoveToTarget(BaseEntity target)
		{ }

		public override void setAttackTarget(BaseEntity target)
		{ }

		public override int getMaxHp()
		{
			return 0;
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
			return 0.6f;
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

		/// <summary>
		/// Returning null here and from toSFSObject means this entity produces no sync data of its
		/// own.
		/// </summary>
		public override ISFSObject fetchDirtyData()
		{
			return null;
		}
	}
}
