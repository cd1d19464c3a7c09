/*
 * Cuts magic damage taken by _percent, rounding the removed part down: 100 at 0.35 becomes 65, and
 * 7 at 0.3 becomes 5. Other damage types are unchanged.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyMagicShieldKSkill : BaseSkill
	{
		private float _percent;

		public EnemyMagicShieldKSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_percent = SFSUtils.getFloat(obj, "percent");
		}

		public override int onDamage(BaseEntity attacker, int damage)
		{
			if (attacker.getDamageType() == BaseEntity.DAMAGE_TYPE_MAGIC)
			{
				return damage - (int)(damage * _percent);
			}

			return damage;
		}
	}
}
