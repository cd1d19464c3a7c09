/*
 * A passive tower skill that, when enabled, adds a flat soldier-count bonus read from "increase"
 * under this skill's name.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class BootCampSkill : BaseSkill
{
	private int _increase;

	public BootCampSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_increase = SFSUtils.getInt (obj, "increase");
	}

	public override void onEnable ()
	{
		// The increase goes in the flat part, with a zero percentage.
		_baseEntity.addBonus (BonusStats.BONUS_SOLIDERS, getName (), new BonusStats (_increase, 0));
	}
	#endregion
}
}
