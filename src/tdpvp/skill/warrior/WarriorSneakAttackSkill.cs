/*
 * A warrior skill that, on a chance roll per bullet arrival for a soldier owner, deals extra
 * direct damage within a configured range.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.warrior
{
public class WarriorSneakAttackSkill : BaseSkill
{
	private float _percent;
	private int _damage;
	private int _maxDamage;

	public WarriorSneakAttackSkill (BaseEntity container) : base (container) {}

    #region implemented abstract members of BaseSkill

	public override void getAttributes(ISFSObject obj)
	{
		_percent = obj.GetFloat("percent");
		_damage = obj.GetInt("damage");
		_maxDamage = obj.GetInt("maxDamage");
	}

	protected override bool canActive ()
	{
        // Passes when Random.NextDouble() is at most _percent.
        return Random.NextDouble() <= _percent;
	}

	public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
	{
		if (_baseEntity is BaseSolider && canActive()) {
			// Passes _maxDamage + 1 as the upper argument. If Next excludes its upper bound, as
			// System.Random does, 10 and 15 give 10 to 15 inclusive.
			target.directDamage(Random.Next(_damage, _maxDamage+1));
			return true;
		}

		return false;
	}
	#endregion
}
}
