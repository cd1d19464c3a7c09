/*
 * A passive tower skill that gives its owner the decrease-cost affect, using the configured
 * percentage as its value.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class LumberMillSkill : BaseSkill
{
	private float _percent;

	public LumberMillSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
	}

	public override void onEnable ()
	{
		// Passes duration -1, as the other passive affects here do, with _percent as the value.
		_baseEntity.addAffect (Affecting.AFFECT_DECREASE_COST, -1, _percent);
	}
	#endregion
}
}
