/*
 * Lethal strike: when the cooldown allows, an attack becomes a delayed strike. The strike either
 * kills the target outright or deals a percentage of a random attack roll. onAttack starts the
 * strike and resets the cooldown, and onBulletArrived resolves it only for bullets carrying this
 * skill's name.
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
    public class HeroLethalStrikeSkill : BaseSkill
    {
		private float _damagePercent;
		private float _killPercent;

        public HeroLethalStrikeSkill(BaseEntity container) : base (container)
        {

        }

		public override void getAttributes (ISFSObject obj)
        {
			_killPercent = obj.GetFloat ("killPercent");
			_damagePercent = obj.GetFloat ("damagePercent");
			_cooldownTime = obj.GetFloat ("cooldown");
			_currentCoolDown = 0;
        }
        
		public override bool onAttack (BaseEntity target)
		{
			if (canActive ()) {
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget (target, target.getPosition (), 0.5f, getName ());
				return true;
			}
			return false;
		}

		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo (getName ()) == 0) {
				// One roll picks the branch: with killPercent 0.1, about one strike in ten calls
				// dieInstant and the rest deal direct damage.
				if (Random.NextDouble () <= _killPercent) {
					target.dieInstant ();
				} else {
					int damage = (int)(_damagePercent * Random.Next (_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
					target.directDamage (damage);
				}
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
