/*
 * Release kraken: each tick, once ready, drops one reusable slowing trap zone on the hero's attack
 * target or on the first soldier found nearby. onStartExecute checks readiness, and activeSkill
 * picks the target and resets the cooldown only when one exists. createTrapZone builds the zone
 * once, then re-activates and moves it. toSFSObject adds the zone duration.
 */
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
    public class HeroReleaseKrakenSkill : BaseSkill
    {
		private float _slowRate;
		private float _findRange;
		private int _trapAmount;
		private float _duration;
		private float _trapRange;
		private KrakenTrapZone _trapZone;

		public HeroReleaseKrakenSkill(BaseEntity container) : base (container)
        {
			_trapZone = null;
        }

		public override void getAttributes (ISFSObject obj)
        {
			_slowRate = obj.GetFloat ("slowRate");
			_findRange = obj.GetFloat ("findRange");
			_trapAmount = obj.GetInt ("traps");
			_cooldownTime = obj.GetFloat ("cooldown");
			_duration = obj.GetFloat ("duration");
			_trapRange = obj.GetFloat ("trapRange");
			_currentCoolDown = 0;
        }

		public override void onStartExecute (float delta)
		{
			base.onStartExecute (delta);
			if(canActive())
			{
				// Only soldier heroes supply their own attack target; other entity types always
				// search.
				BaseEntity solider = (_baseEntity is BaseSolider)?((BaseSolider)_baseEntity).getAttackTarget() : null;
				activeSkill(solider);
			}
		}

		private bool activeSkill(BaseEntity target)
		{
			if(target == null)
			{
				// The search order decides the pick, because the first entry becomes the target.
				List<BaseEntity> entities = _extension.findOtherSoliderInRange(_findRange, _baseEntity.getPosition (), _baseEntity.playerId, true);
				if(entities.Count > 0)
				{
					target = entities[0];
				}
			}
			
			if(target != null)
			{
				_currentCoolDown = 0;
				_isActived = true;
				createTrapZone(target.getPosition());
				_baseEntity.attackTarget (null, target.getPosition (), 0.25f, getName ());
				return true;
			}
			return false;
		}
		
		private BaseEntity createTrapZone(Vector2 position)
		{
			// Trap count, range and slow rate are fixed when the zone is created, so later
			// attribute changes do not reach an existing zone.
			if(_trapZone == null) {
				_trapZone = new KrakenTrapZone(_trapAmount, _trapRange, _slowRate);
				_trapZone.playerId = _baseEntity.playerId;
				_extension.addEntity(_trapZone);
			}
			_trapZone.active(_duration);
			_trapZone.setPosition(position);
			return _trapZone;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject obj = base.toSFSObject();
			obj.PutFloat ("duration", _duration);
			return obj;
		}
	}
}
