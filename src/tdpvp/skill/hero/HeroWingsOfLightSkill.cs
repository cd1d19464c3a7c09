/*
 * Hero skill that runs whenever the hero raises a teleported event. It gives units within range
 * around the hero, other than the hero itself, a timed armor bonus. Units that already carry this
 * skill's bonus are skipped. The units that received the bonus are serialised once for clients and
 * then cleared.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;
	using tdpvp.util.events;

	using ISFSArray = Sfs2X.Entities.Data.ISFSArray;
	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;
	using SFSArray = Sfs2X.Entities.Data.SFSArray;

	public class HeroWingsOfLightSkill : BaseSkill
	{
		private float _range;
		private float _affectDuration;
		private int _armor;
		private List<BaseEntity> _targets;

		private BaseInternalEventHandler _eventTeleport;
		public HeroWingsOfLightSkill(BaseEntity container)
			: base(container)
		{
			_eventTeleport = new EventAffectTeleport(this);
		}

		public override void getAttributes(ISFSObject obj)
		{
			_range = obj.GetFloat("range");
			_affectDuration = obj.GetFloat("affectDuration");
			_armor = obj.GetInt("armor");
		}

		public override void init()
		{
			// The teleport handler is registered here, so init must run for the skill to ever
			// trigger.
			_baseEntity.addEventHandler(EventCommand.TELEPORTED, _eventTeleport);
		}

		private void active()
		{
			int opId = _extension.getOpponentPlayer(_baseEntity.playerId).getPlayerId();
			// The range search gets the opponent's id with false as the last flag, unlike the
			// enemy-targeting searches elsewhere.
			_targets = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition(), opId, false);
			// Iterating backwards lets RemoveAt drop the skipped units without shifting the
			// indices still to be visited.
			for (int i = _targets.Count - 1; i >= 0; i--)
			{
				BaseEntity target = _targets[i];
				// The bonus lookup by skill name stops a second teleport from stacking the armor
				// bonus on a unit.
				if (target != _baseEntity && target.getBonus(BonusStats.BONUS_ARMOR, getName()) == null)
				{
					target.addBonus(BonusStats.BONUS_ARMOR, getName(), new BonusStatsDuration(_armor, 0, _affectDuration));
				}
				else
				{
					_targets.RemoveAt(i);
				}
			}
			// The skill's attack is only announced if at least one unit actually received the
			// bonus.
			if (_targets.Count > 0)
			{
				_isActived = true;
				_baseEntity.attackTarget(null, null, 0, this.getName());
			}
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject result = base.toSFSObject();
			result.PutFloat("affectDuration", _affectDuration);
			if (_targets != null && _targets.Count > 0)
			{
				ISFSArray arr = new SFSArray();
				foreach (BaseEntity target in _targets)
				{
					arr.AddInt(target.id);
				}
				result.PutSFSArray("skillTargets", arr);
				// Clearing after serialising makes each activation's targets go out once.
				_targets.Clear();
			}
			return result;
		}
		private class EventAffectTeleport : BaseInternalEventHandler
		{
			private HeroWingsOfLightSkill parent;
			public EventAffectTeleport(HeroWingsOfLightSkill parent)
			{
				this.parent = parent;
			}
			public override void execute(Event eve)
			{
				parent.active();
			}
		}
	}
}
