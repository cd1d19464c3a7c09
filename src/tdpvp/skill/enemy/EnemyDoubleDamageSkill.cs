/*
 * Chance-based heavy hit. onAttack rolls against _percent and, on success, fires a named attack
 * that replaces basic damage. When that attack arrives, the target takes twice a random value
 * drawn between the caster's attack and max attack damage.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp;
using tdpvp.manager.effect;
using tdpvp.entity;
using tdpvp.entity.tower;
using tdpvp.util;
using tdpvp.manager.solider;

namespace tdpvp.skill.enemy 
{
	public class EnemyDoubleDamageSkill : BaseSkill
	{
		private float _percent;

		public EnemyDoubleDamageSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_percent = SFSUtils.getFloat(obj, "percent");
		}
		
		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				_isActived = true;
				_baseEntity.attackTarget(target, target.getPosition(), getName());

				return true;
			}
			
			return false;
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo(getName()) == 0)
			{
				// Example: a draw of 30 with bounds 25 and 40 deals 60 direct damage.
				target.directDamage(Random.Next(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()) * 2);
				return false;
			}

			return true;
		}

		protected override bool canActive()
		{
			return Random.NextDouble() <= _percent;
		}

		public override bool isIgnoreBasicDamage()
		{
			return true;
		}
	}
}
