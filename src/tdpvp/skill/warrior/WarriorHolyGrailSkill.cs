/*
 * A warrior skill that, on a chance roll, cancels a hit that would bring a soldier owner to zero
 * HP or below.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;

namespace tdpvp.skill.warrior
{

public class WarriorHolyGrailSkill: BaseSkill
{
	private float _percent;

	public WarriorHolyGrailSkill(BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes(ISFSObject obj)
	{
		_percent = obj.GetFloat("percent");
	}

	protected override bool canActive()
	{
        return Random.NextDouble() <= _percent;
	}

	public override int onDamage(BaseEntity attacker, int damage)
	{
		// The roll is made only for lethal hits, where damage is at least the current HP. For
		// example, 30 damage on 30 HP qualifies.
		if (_baseEntity is BaseSolider && damage >= _baseEntity.getHp () && canActive()) {
			return 0;
		}
		return damage;
	}
	#endregion
}

}
