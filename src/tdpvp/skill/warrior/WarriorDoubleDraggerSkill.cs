/*
 * A warrior skill that, on a chance roll during an attack, queues extra attacks on the same target
 * a short interval apart.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.warrior
{

public class WarriorDoubleDraggerSkill: BaseSkill
{
	private int _amount;
	private float _percent;

	public WarriorDoubleDraggerSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill

	public override void getAttributes (ISFSObject obj)
	{
		_amount = obj.GetInt ("amount");
		_percent = obj.GetFloat ("percent");
	}

	public override bool onAttack (BaseEntity target)
	{
		if (canActive()) {
			_isActived = true;
			float delay = 0;
			// The loop starts at 1, so it issues _amount minus 1 extra attacks 0.05 apart. Amount
			// 3 gives delays of 0.05 and 0.10. Amount 1 or less gives none but still returns true.
			for (int i = 1; i < _amount; i++) {
				delay += 0.05f;
				_baseEntity.attackTarget (target, target.getPosition (), delay, getName());
			}
			return true;
		}

		return false;
	}

	protected override bool canActive ()
	{
        return Random.NextDouble() <= _percent;
	}
	#endregion
}

}
