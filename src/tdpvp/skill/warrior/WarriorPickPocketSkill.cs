/*
 * A warrior skill that gives a soldier owner the pickpocket affect, with "coinPercent" as its
 * value; other owners get nothing.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.warrior
{
public class WarriorPickPocketSkill : BaseSkill
{
    private float _percent;
    private float _coinPercent;

	public WarriorPickPocketSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill

	public override void getAttributes(ISFSObject obj)
	{
		_percent = obj.GetFloat("percent");
		_coinPercent = obj.GetFloat("coinPercent");
	}

	public override void onEnable()
	{
		if (_baseEntity is BaseSolider) {
			// Passes duration -1, as the other passive affects here do.
			_baseEntity.addAffect (Affecting.AFFECT_PICKPOCKET, -1, _coinPercent);
		}
	}

	/// <summary>
	/// Passes when Random.NextDouble() is at most _percent.
	/// </summary>
	protected override bool canActive()
	{
        return Random.NextDouble() <= _percent;
	}
	#endregion
}
}
