/*
 * When the caster dies, every entity the extension finds within _range of its position takes a
 * share of its attack damage, truncated per target: 0.6 of 45 attack gives 27 each. No cooldown or
 * activation check is involved.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.manager.effect;

namespace tdpvp.skill.enemy 
{
	public class EnemyCurseSkill : BaseSkill
	{
		private float _range;
		private float _damagePercent;

		public EnemyCurseSkill(BaseEntity container) : base (container)
		{
			
		}
		
		public override void getAttributes(ISFSObject obj)
		{
			_range = SFSUtils.getFloat(obj, "range");
			_damagePercent = SFSUtils.getFloat(obj, "damagePercent");
		}
		
		public override void onDie()
		{
			List<BaseEntity> listTarget = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
			foreach(BaseEntity target in listTarget)
			{
				target.directDamage((int)(_baseEntity.getAttackDamage() * _damagePercent));
			}
		}
	}
}
