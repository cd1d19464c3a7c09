/*
 * Lets the caster evade melee hits. Damage from a melee BaseSolider is cancelled, and a named
 * dodge action is sent, when the roll passes. All other damage is returned unchanged.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.solider;

namespace tdpvp.skill.enemy 
{
	public class EnemyDodgeMeleeSkill : BaseSkill
	{
		private float _percent;

		public EnemyDodgeMeleeSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_percent = SFSUtils.getFloat(obj, "percent");
		}
		
		public override int onDamage(BaseEntity attacker, int damage)
		{
			if (attacker is BaseSolider && ((BaseSolider)attacker).isMeleeAttack() && canActive())
			{
				_isActived = true;
				_baseEntity.attackTarget(null, null, 0, getName());
				return 0;
			}
			
			return damage;
		}

		/// <summary>
		/// Replaces the inherited check, so activation is only a roll of NextDouble against
		/// _percent.
		/// </summary>
		protected override bool canActive()
		{
			return Random.NextDouble() <= _percent;
		}
	}
}
