/*
 * A warrior skill that, when a soldier hits its owner and a chance roll passes, reflects part of
 * the damage to the attacker. The owner takes the rest.
 */
using System;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;

namespace tdpvp.skill.warrior
{

public class WarriorBladeMailSkill: BaseSkill
{
	private float _percent;
	private float _reflect;

	public WarriorBladeMailSkill(BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill

	public override void getAttributes(ISFSObject obj)
	{
		_reflect = obj.GetFloat("reflect");
		_percent = obj.GetFloat ("percent");
	}

	public override int onDamage(BaseEntity attacker, int damage)
	{
		if (attacker is BaseSolider && canActive()) {
			// The reflected part is truncated. 45 damage with reflect 0.3 sends 13 back, and 32 is
			// returned as the damage taken.
			int reflect = (int)(damage * _reflect);
			attacker.directDamage (reflect);
			_isActived = true;
			// Reports the activation by skill name, with no target.
			_baseEntity.attackTarget (null, null, 0, getName());
			return damage - reflect;
		}
		return damage;
	}

	protected override bool canActive()
	{
        return Random.NextDouble() <= _percent;
	}
	#endregion
}

}
