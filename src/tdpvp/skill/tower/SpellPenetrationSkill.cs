/*
 * A tower skill that, on a chance roll per bullet hit, gives the target the ignore-resistance
 * affect.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using tdpvp.game;

namespace tdpvp.skill.tower
{
public class SpellPenetrationSkill : BaseSkill
{
	private float _percent;

	public SpellPenetrationSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
	}

	public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
	{
		if (canActive()) {
			// The affect is added with zero duration and zero value.
			target.addAffect(Affecting.AFFECT_IGNORE_RESIS, 0, 0);
		}

		// False is returned whether or not the affect was added.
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
