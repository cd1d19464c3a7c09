/*
 * A tower skill that, on a chance roll per bullet hit, lands an extra hit on the target with the
 * tower's max attack damage.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using tdpvp.game;

namespace tdpvp.skill.tower
{
public class AlchemicalPowerSkill:BaseSkill
{
    private float _percent;

	public AlchemicalPowerSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
	}

 	public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
	{
		if (canActive()) {

            // Both damage bounds are the max attack damage, so this hit has a fixed size.
            target.beingAttacked (_baseEntity.getMaxAttackDamage(), _baseEntity.getMaxAttackDamage(), _baseEntity);
			return true;
		}

		return false;
	}
	#endregion

    /// <summary>
    /// Passes when Random.NextDouble() is at most _percent. For example, with 0.3 a roll of 0.2
    /// passes and 0.5 fails.
    /// </summary>
    protected override bool canActive ()
    {
        return Random.NextDouble() <= _percent;
    }

}
}
