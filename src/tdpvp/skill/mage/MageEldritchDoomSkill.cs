/*
 * Mage skill whose bullets deal the mage's normal damage range to the target. If that hit kills
 * the target, the target is marked with the eldritch doom affect and explodes, dealing flat damage
 * to every other entity within range of where it died.
 */
namespace tdpvp.skill.mage
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class MageEldritchDoomSkill : BaseSkill
	{
		private int _damage;
		private float _range;

		public MageEldritchDoomSkill(BaseEntity container)
			: base(container)
		{ }

		public override void getAttributes(ISFSObject obj)
		{
			_damage = SFSUtils.getInt(obj, "damage");
			_range = SFSUtils.getFloat(obj, "range");
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (target != null && target.isEnable() && !target.isDied())
			{
				// The skill applies the hit itself, which is why isIgnoreBasicDamage returns true.
				target.beingAttacked(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage(), _baseEntity);
				if (target.isDied())
				{
					// A zero duration is passed to this affect.
					target.addAffect(Affecting.AFFECT_ELDRITCH_DOOM, 0);
					explode(target.getPosition(), _baseEntity.playerId);
				}
			}

			// Returns true even when the target was null, disabled or already dead.
			return true;
		}

		private void explode(Vector2 position, int playerId)
		{
			List<BaseEntity> list = _extension.findOtherEntitiesInRange(_range, position, playerId, true);
			foreach (BaseEntity entity in list)
			{
				entity.directDamage(_damage);
			}
		}

		public override bool isIgnoreBasicDamage()
		{
			return true;
		}
	}
}
