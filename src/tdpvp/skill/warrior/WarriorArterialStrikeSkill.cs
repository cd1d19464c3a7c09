/*
 * A warrior skill that, on a chance roll during a soldier's attack, makes the target bleed and
 * reports the strike as a skill attack. The bleed lasts _duration and deals _damage.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.warrior
{

public class WarriorArterialStrikeSkill: BaseSkill
{
	private float _percent;
	private float _duration;
	private int _damage;

	public WarriorArterialStrikeSkill ( BaseEntity container) : base (container) {
	}

	#region implemented abstract members of BaseSkill

	public override void getAttributes (ISFSObject obj)
	{
		_percent = obj.GetFloat ("percent");
		_duration = obj.GetFloat ("affectDuration");
		_damage = obj.GetInt ("damage");
	}

	protected override bool canActive ()
	{
        return Random.NextDouble() <= _percent;
	}

	public override bool onAttack (BaseEntity target)
	{
		// The owner type is checked first, so owners that are not soldiers never roll.
		if (_baseEntity is BaseSolider && canActive ()) {

			_isActived = true;
			// The bleed uses the configured duration and damage, not the owner's attack stats.
			target.bleeding (_duration, _damage);
			// This attackTarget call passes the skill name without a delay argument.
			_baseEntity.attackTarget (target, target.getPosition (), getName());

			return true;
		}

		return false;
	}

	#endregion

	public override ISFSObject toSFSObject ()
	{
		ISFSObject returnValue = base.toSFSObject ();

		// The bleed duration is sent under "affectDuration", the same key it was read from.
		returnValue.PutFloat ("affectDuration", _duration);

		return returnValue;
	}
}

}
