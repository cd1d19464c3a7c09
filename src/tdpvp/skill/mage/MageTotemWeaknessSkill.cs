/*
 * An active mage skill that, when canActive allows it during an attack, drops a MageTotemWeakness
 * at the target's position using the duration, range, affect duration and percent read from
 * config.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.mage
{
public class MageTotemWeaknessSkill : BaseSkill
{
	private float _percent;
	private float _affectDuration;
	private float _range;
	private float _duration;

	public MageTotemWeaknessSkill (BaseEntity container) : base (container)
	{
	}

	#region implemented abstract members of BaseSkill

	public override void getAttributes (ISFSObject obj)
	{
		_cooldownTime = SFSUtils.getFloat (obj, "cooldown");
		_percent = SFSUtils.getFloat (obj, "affectPercent");
		_affectDuration = SFSUtils.getFloat (obj, "affectDuration");
		_range = SFSUtils.getFloat (obj, "range");
		_duration = SFSUtils.getFloat (obj, "duration");
		// The counter starts at _cooldownTime rather than 0.
		_currentCoolDown = _cooldownTime;
	}

	/// <summary>
	/// Returns true only when the totem was spawned. The cooldown counter is reset to 0, and the
	/// owner's attackTarget call reports the skill by name.
	/// </summary>
	public override bool onAttack (BaseEntity target)
	{
		if (canActive ()) {
			MageTotemWeakness totemWeakness = new MageTotemWeakness (
				_baseEntity.playerId,
				_duration,
				_range,
				_affectDuration,
				_percent);

			totemWeakness.setPosition (target.getPosition ());
			_extension.addEntity (totemWeakness);

			_isActived = true;
			_currentCoolDown = 0;

			_baseEntity.attackTarget (target, target.getPosition (), 0, getName());

			return true;
		}

		return false;
	}

	#endregion

	public override ISFSObject toSFSObject ()
	{
		ISFSObject returnValue = base.toSFSObject ();

		// Adds the totem lifetime to the base serialization under "duration".
		returnValue.PutFloat ("duration", _duration);

		return returnValue;
	}
}

}
