/*
 * A warrior skill that adds a fixed amount of HP to its owner each time canActive passes at the
 * start of an execute step. Each activation resets the cooldown counter.
 */
using tdpvp.config;
using tdpvp.entity;
using Sfs2X.Entities.Data;
namespace tdpvp.skill.warrior
{
public class WarriorRegenSkill : BaseSkill
{
	private int _hp;

	public WarriorRegenSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill

	public override void getAttributes(ISFSObject obj)
	{
		_hp = obj.GetInt("hp");
		_cooldownTime = obj.GetFloat("cooldown");
		// The counter starts at 0, unlike the skills here that start it at _cooldownTime.
		_currentCoolDown = 0;
	}

	public override void onStartExecute(float delta)
	{
		base.onStartExecute(delta);
		if (canActive ()) {

			_currentCoolDown = 0;
			// Adds _hp to the current HP directly through setHp.
			_baseEntity.setHp (_baseEntity.getHp () + _hp);
		}
	}

	#endregion
}
}
