/*
 * Reign of fire: every bullet arrival that has a target, whatever its skill name, sets that target
 * burning for the configured duration. The burn damage is damagePercent times a random roll
 * between minimum and maximum attack.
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
	public class HeroReignOfFireSkill : BaseSkill
    {
		private float _damagePercent;
		private float _affectDuration;
        
		public HeroReignOfFireSkill(BaseEntity container) : base (container)
        {
			
        }

		public override void getAttributes (ISFSObject obj)
        {
			_damagePercent = obj.GetFloat ("damagePercent");
			_affectDuration = obj.GetFloat ("affectDuration");
		}

		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if(target != null)
			{
				int damage = (int)(_damagePercent * Random.Next (_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage ()));
				target.burning(_affectDuration, damage);
			}
			return false;
		}
	}
}
