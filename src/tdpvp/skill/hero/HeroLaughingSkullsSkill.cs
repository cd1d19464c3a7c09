/*
 * Turns the hero's bone-skull count into a burst of extra skill attacks, then resolves each
 * arriving skull as a scaled hit. onAttack queues the burst, and onBulletArrived applies damage
 * only to bullets tagged with this skill's name.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.http;
using tdpvp.manager.entity;
using tdpvp.manager.map;
using tdpvp.manager.network;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero
{
	public class HeroLaughingSkullsSkill : BaseSkill
	{
		private float _percent;
		
		public HeroLaughingSkullsSkill (BaseEntity container) : base (container)
		{
			
		}

		public override void getAttributes (ISFSObject obj)
		{
			_percent = obj.GetFloat ("percent");
		}
		
		public override bool onAttack (BaseEntity target)
		{
			// The skull value is truncated to an int. With 3 skulls the attacks leave after 0.1,
			// 0.2 and 0.3.
			int amount = (int)_baseEntity.getAffect (Affecting.AFFECT_BONE_SKULLS).getAffectValue();
			float interval = 0;
			for(int i = 0; i < amount; i ++)
			{
				interval += 0.1f;
				_baseEntity.attackTarget(target, null, interval, getName());
			}
			return false;
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if(skill.CompareTo(getName()) == 0)
			{
				// Both bounds are scaled, so attack 40–60 at percent 0.5 gives a hit range of
				// 20–30.
				target.beingAttacked((int)(_baseEntity.getAttackDamage() * _percent), (int)(_baseEntity.getMaxAttackDamage() * _percent), _baseEntity);
				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage ()
		{
			return true;
		}
	}
}
