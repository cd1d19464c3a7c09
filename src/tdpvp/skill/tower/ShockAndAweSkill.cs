/*
 * A tower skill that stuns a bullet's target for _affectDuration when a chance roll passes.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using tdpvp.game;

namespace tdpvp.skill.tower
{
public class ShockAndAweSkill : BaseSkill
{
	private float _percent;
	private float _affectDuration;

	public ShockAndAweSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
		_affectDuration = obj.GetFloat ("affectDuration");
	}

	public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
	{
		if (canActive ()) {
			target.stun (_affectDuration);
		}
		// Returns false whether or not the stun landed.
		return false;
	}
	#endregion

    /// <summary>
    /// Passes when Random.NextDouble() is at most _percent. With 0.25, a roll of 0.3 fails.
    /// </summary>
    protected override bool canActive ()
    {
        return Random.NextDouble() <= _percent;
    }
}
}
