/*
 * A passive tower skill that raises its owner's attack and max attack by one configured percentage
 * under this skill's name.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class FocusAimSkill : BaseSkill
{
    private float _damagePercent;

	public FocusAimSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
        _damagePercent = obj.GetFloat ("damagePercent");
	}

	public override void onEnable ()
	{
        // Both stats get the same bonus with no flat part, so the low and high ends of the damage
        // range move together.
        _baseEntity.addBonus (BonusStats.BONUS_ATK, getName (), new BonusStats (0, _damagePercent));
        _baseEntity.addBonus (BonusStats.BONUS_MAX_ATK, getName (), new BonusStats (0, _damagePercent));
    }
	#endregion
}
}
