/*
 * Mage skill that, on an attack while off cooldown, places a spirit totem at the target's position
 * for the given duration. The totem silences entities around it. The skill then fires its
 * skill-tagged attack at the target.
 */
namespace tdpvp.skill.mage
{
	using tdpvp.entity;
	using tdpvp.util;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class MageTotemSpiritSkill : BaseSkill
	{
		private float _duration;
		private float _range;
		private float _affectDuration;
		public MageTotemSpiritSkill(BaseEntity container)
			: base(container)
		{ }

		public override void getAttributes(ISFSObject obj)
		{
			_duration = SFSUtils.getFloat(obj, "duration");
			_range = SFSUtils.getFloat(obj, "range");
			_cooldownTime = SFSUtils.getFloat(obj, "cooldown");
			_affectDuration = SFSUtils.getFloat(obj, "affectDuration");
			// Starting at full cooldown makes the totem available on the first attack.
			_currentCoolDown = _cooldownTime;
		}

		public override bool onAttack(BaseEntity target)
		{
			if (canActive())
			{
				// The totem uses the caster's player id so that the range search can tell the
				// caster's units from other units.
				MageTotemSpirit totem = new MageTotemSpirit(_baseEntity.playerId, _duration, _range, _affectDuration);
				totem.setPosition(target.getPosition());
				_extension.addEntity(totem);
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget(target, target.getPosition(), 0, this.getName());
				return true;
			}
			return false;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject result = base.toSFSObject();
			// The totem duration is sent along with the base data, so clients can show how long it
			// lasts.
			result.PutFloat("duration", _duration);
			return result;
		}
	}
}
