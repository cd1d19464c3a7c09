/*
 * A passive tower skill that raises the armor and resistance of its tower's soldier specification
 * by the same "armorPercent" value.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class DefensiveSkill : BaseSkill
{
    private float _armorPercent;

	public DefensiveSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
        _armorPercent = obj.GetFloat ("armorPercent");
	}

	/// <summary>
	/// Both stats get a zero flat part and the same percentage. The casts throw
	/// InvalidCastException if the owner is not a BaseTower.
	/// </summary>
	public override void onEnable ()
	{
        ((BaseTower)_baseEntity).bonusSoliderSpec(BonusStats.BONUS_ARMOR, 0, _armorPercent);
        ((BaseTower)_baseEntity).bonusSoliderSpec(BonusStats.BONUS_RESIS, 0, _armorPercent);
    }
	#endregion
}
}
