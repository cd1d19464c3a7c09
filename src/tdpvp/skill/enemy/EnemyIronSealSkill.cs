/*
 * Makes the caster immune to physical damage: onDamage returns 0 when the attacker's damage type
 * is physical and passes other types through unchanged. No attributes are read.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyIronSealSkill : BaseSkill
	{
		public EnemyIronSealSkill(BaseEntity container) : base (container)
		{
		}

		public override void getAttributes(ISFSObject obj)
		{
			
		}

		public override int onDamage(BaseEntity attacker, int damage)
		{
			if (attacker.getDamageType() == BaseEntity.DAMAGE_TYPE_PHYSIC)
			{
				return 0;
			}

			return damage;
		}
	}
}
