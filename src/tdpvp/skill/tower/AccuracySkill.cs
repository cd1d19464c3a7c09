/*
 * A passive tower skill that, when enabled, raises its owner's attack, max attack and range by
 * percentages read from config.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class AccuracySkill : BaseSkill
{
	private float _damagePercent;
	private float _rangePercent;

	public AccuracySkill (BaseEntity container): base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_damagePercent = obj.GetFloat ("damagePercent");
		_rangePercent = obj.GetFloat ("rangePercent");
	}
	#endregion

	public override void onEnable ()
	{
		// All three bonuses use this skill's name and a zero flat part. Attack and max attack
		// share _damagePercent, and range gets _rangePercent.
		_baseEntity.addBonus (BonusStats.BONUS_ATK, getName (), new BonusStats (0f, _damagePercent));
		_baseEntity.addBonus (BonusStats.BONUS_MAX_ATK, getName (), new BonusStats (0f, _damagePercent));
		_baseEntity.addBonus (BonusStats.BONUS_RANGE, getName (), new BonusStats (0f, _rangePercent));
	}
}

}
