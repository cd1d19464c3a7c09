/*
 * Keeps the caster burrowed. onEnable adds the burrow affect, and on each execute tick, after the
 * base step, burrowInvisible is called whenever that affect is no longer on the caster. No
 * attributes are read.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.solider;

namespace tdpvp.skill.enemy 
{
	public class EnemyBurrowsSkill : BaseSkill
	{
		public EnemyBurrowsSkill(BaseEntity container) : base (container)
		{
		}

		public override void onEnable()
		{
			_baseEntity.addAffect(Affecting.AFFECT_BURROWS, -1);
		}

		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			if (!_baseEntity.haveAffect(Affecting.AFFECT_BURROWS))
			{
				_baseEntity.burrowInvisible();
			}
		}
		
		public override void getAttributes(ISFSObject obj)
		{
		}
	}
}
