/*
 * An active mage skill that spawns a MageTornado soldier at the target's position and orders it to
 * attack through the caster's player. getAttributes sets the tornado's target cap, range, lifetime
 * and damage share. It also loads the soldier specification once by specId. onAttack builds the
 * tornado with createTornado, raises the spawn event, and then issues the attack.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using System.Collections.Generic;
using tdpvp.ability;
using tdpvp.manager;
using tdpvp.manager.solider;

namespace tdpvp.skill.mage
{
	public class MageTwisterSkill: BaseSkill
	{
		private int _maxTargets;
		private float _range;
		private float _duration;
		private float _damagePercent;

		private SoliderSpecification _tornadoSpec;

		public MageTwisterSkill(BaseEntity container) : base(container) {}

		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_maxTargets = SFSUtils.getInt(obj, "maxTarget");
			_range = SFSUtils.getFloat(obj, "range");
			_duration = SFSUtils.getFloat(obj, "duration");
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
			_currentCoolDown = _cooldownTime;
			// The spec is looked up once here, with 0 as the second argument, and given to every
			// tornado this skill creates.
			_tornadoSpec = SoliderSpecificationManager.instance.getSpec(SFSUtils.getInt(obj, "specId"), 0);
		}

		private BaseSolider createTornado(Vector2 position)
		{

			// Damage is the caster's current attack damage times _damagePercent, truncated. For
			// example, 41 attack at 0.5 gives 20.
			int damage = (int)(_baseEntity.getAttackDamage() * _damagePercent);

			MageTornado tornado = new MageTornado(_maxTargets, _range, _duration, damage);
			tornado.playerId = _baseEntity.playerId;
			tornado.setPosition(position);
			tornado.setSoliderSpecification(_tornadoSpec);

			return tornado;
		}

		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				_isActived = true;
				_currentCoolDown = 0;

				BaseSolider tornado = createTornado(target.getPosition());
				// The spawn event is raised before the attack order; both go to the player who
				// owns the caster.
				_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders(tornado);
				_extension.getPlayer(_baseEntity.playerId).attack(new List<BaseSolider>(){tornado});

				// No target or position is passed; the call only reports the skill by name.
				_baseEntity.attackTarget(null, null, 0, getName());

				return true;
			}
				
			return false;
		}

	}


}
