/*
 * Second form at low health. When a hit would leave the caster at or below _hpPercent of max HP,
 * that hit is cancelled, the caster is stunned for _delay and its soldier spec is swapped for spec
 * _specId at the same level.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.manager.solider;
using tdpvp.util;

namespace tdpvp.skill.enemy 
{
	public class EnemyDoubleLifeSkill : BaseSkill
	{
		private int _specId;
		private float _hpPercent;
		private float _delay;

		public EnemyDoubleLifeSkill(BaseEntity container) : base (container)
		{
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_specId = SFSUtils.getInt(obj, "specId");
			_hpPercent = SFSUtils.getFloat(obj, "hpPercent");

			_delay = SFSUtils.getFloat(obj, "delay");
		}
		
		public override int onDamage(BaseEntity attacker, int damage)
		{
			// The division is done in float: hp 300, damage 150 and max HP 1000 give 0.15, which
			// triggers at an hpPercent of 0.2.
			float hp = _baseEntity.getHp() - damage;

			if (hp / _baseEntity.getMaxHp() <= _hpPercent)
			{
				_isActived = true;
				_baseEntity.attackTarget(null, null, 0, getName());
				_baseEntity.stun(_delay);

				// The cast requires the caster to be a BaseSolider.
				SoliderSpecification soliderSpec = SoliderSpecificationManager.instance.getSpec(_specId, _baseEntity.level);
				((BaseSolider)_baseEntity).setSoliderSpecification(soliderSpec);

				return 0;
			}

			return damage;
		}
	}
}
