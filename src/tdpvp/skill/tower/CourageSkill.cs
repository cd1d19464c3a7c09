/*
 * A passive tower skill that gives its owner the combat-healing affect, with duration -1 and the
 * "heal" amount as its value.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class CourageSkill : BaseSkill
{
    private int _healHp;

	public CourageSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
        _healHp = SFSUtils.getInt (obj, "heal");
	}

	public override void onEnable ()
	{
        // WarriorHealingSkill checks for this affect to also heal non-idle soldiers, and adds its
        // value to its heal amount.
        _baseEntity.addAffect (Affecting.AFFECT_HEAL_COMBAT, -1f, _healHp);
    }
	#endregion
}
}
