/*
 * A tower skill that, on a chance roll during an attack, fires an extra attackTarget at the same
 * target.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;

namespace tdpvp.skill.tower
{
public class TwinShotSkill : BaseSkill
{
	private float _percent;

	public TwinShotSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
	}

	public override bool onAttack (BaseEntity target)
	{
		if (canActive ()) {
			_isActived = true;
			// The extra attack goes at the target's current position. False is returned in both
			// cases.
			_baseEntity.attackTarget (target, target.getPosition ());
		}
		return false;
	}
	#endregion

	/// <summary>
	/// Passes when Random.NextDouble() is at most _percent.
	/// </summary>
	protected override bool canActive()
	{
        return Random.NextDouble() <= _percent;
	}

}
}
