/*
 * Lets the caster evade ranged hits. Damage from a non-melee BaseSolider or from a BaseTower is
 * cancelled, and a named dodge action is sent, when a roll against _percent passes. Anything else
 * returns the damage unchanged.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyDodgeRangeSkill : BaseSkill
	{
		private float _percent;

		public EnemyDodgeRangeSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_percent = SFSUtils.getFloat(obj, "percent");
		}
		
		public override int onDamage(BaseEntity attacker, int damage)
		{
			if (((attacker is BaseSolider && !((BaseSolider)attacker).isMeleeAttack() && canActive())
			     || (attacker is BaseTower && canActive())))
			{
				_isActived = true;
				_baseEntity.attackTarget(null, null, 0, getName());
				return 0;
			}
			
			return damage;
		}

		/// <summary>
		/// A roll alone decides activation: a _percent of 0.2 passes when NextDouble returns at
		/// most 0.2.
		/// </summary>
		protected override bool canActive()
		{
			return Random.NextDouble() <= _percent;
		}
	}
}
