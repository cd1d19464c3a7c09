/*
 * Ray sacrifice: spends one bone skull per cast to fire a slow projectile that explodes around its
 * target for a share of a random attack roll. onStartExecute drives casting each tick and
 * activeSkill picks and fires at a target. onBulletArrived applies the explosion to bullets tagged
 * with this skill.
 */
using System;
using System.Collections.Generic;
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
    public class HeroRaySacrificeSkill : BaseSkill
    {
		private float _damagePercent;
		private float _range;
		private float _explodeRange;
        public HeroRaySacrificeSkill(BaseEntity container) : base (container)
        {
			
        }

		public override void getAttributes (ISFSObject obj)
        {
			_cooldownTime = obj.GetFloat ("cooldown");
			_damagePercent = obj.GetFloat ("damagePercent");
			_range = obj.GetFloat ("range");
			_explodeRange = obj.GetFloat ("explodeRange");
			_currentCoolDown = 0;
        }

		public override void onStartExecute (float delta)
		{
			// The base per-tick step runs only while the hero holds at least one skull.
			if(_baseEntity.haveAffect(Affecting.AFFECT_BONE_SKULLS) && _baseEntity.getAffect(Affecting.AFFECT_BONE_SKULLS).getAffectValue() > 0)
			{
				base.onStartExecute (delta);
			}
			if(canActive())
			{
				// The cooldown restarts whenever it is ready, even if no skull is held or no
				// target is found.
				_currentCoolDown = 0;
				int amount = (int)_baseEntity.getAffect(Affecting.AFFECT_BONE_SKULLS).getAffectValue();
				if(amount > 0)
				{
					// The hero's own attack target is used only when the entity's exact type is
					// BaseSolider. Otherwise activeSkill searches for one.
					BaseEntity solider = (_baseEntity.GetType() == typeof(BaseSolider)) ? ((BaseSolider)_baseEntity).getAttackTarget() : null;
					if(activeSkill(solider))
					{
						amount --;
						// A skull is spent only when a shot is fired, so 3 skulls become 2.
						_baseEntity.addAffect(Affecting.AFFECT_BONE_SKULLS, -1, amount);
					}
				}
			}
		}

		private bool activeSkill(BaseEntity target)
		{
			if(target == null)
			{
				List<BaseEntity> entities = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition (), _baseEntity.playerId, false);
				if(entities.Count > 0)
				{
					target = entities[0];
				}
			}
			
			if(target != null)
			{
				_isActived = true;
				_baseEntity.attackTarget (target, target.getPosition (), 1f, getName());
				return true;
			}
			return false;
		}
		
		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if(skill.CompareTo(getName ()) == 0)
			{
				List<BaseEntity> entities = _extension.findOtherEntitiesInRange (_explodeRange, target.getPosition (), _baseEntity.playerId, true);
				int damage = (int)(_damagePercent * Random.Next (_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
				foreach (BaseEntity entity in entities) {
					entity.directDamage (damage);
				}
			}
			return false;
		}

		public override bool isIgnoreBasicDamage ()
		{
			return true;
		}
	}
}
