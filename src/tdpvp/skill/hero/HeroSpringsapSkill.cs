/*
 * Hero skill that, when the hero is at or below a quarter of its max HP and the cooldown has
 * elapsed, stuns the hero, puts the springsap affect on it for a set time, and heals units around
 * it while that affect lasts. onStartExecute first tries to trigger and then heals on every call
 * in which the affect is present. While the affect is up, onDamage zeroes all incoming damage. The
 * nested handler is hooked to the affect's end event and lifts the stun. One handler instance is
 * built in the constructor and reused for every activation.
 */
namespace tdpvp.skill.hero
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.manager.solider;
	using tdpvp.util;
	using tdpvp.util.events;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class HeroSpringsapSkill : BaseSkill
	{
		private float _affectDuration;
		private float _range;
		private float _healHp;

		private BaseInternalEventHandler _eventEndAffect;

		public HeroSpringsapSkill(BaseEntity container)
			: base(container)
		{
			_eventEndAffect = new EventEndSpringsap(this);
		}

		public override void getAttributes(ISFSObject obj)
		{
			_affectDuration = obj.GetFloat("affectDuration");
			_range = obj.GetFloat("range");
			_healHp = obj.GetFloat("healHp");
			_cooldownTime = obj.GetFloat("cooldown");
			_currentCoolDown = _cooldownTime;
		}

		public override void onStartExecute(float delta)
		{
			base.onStartExecute(delta);
			// Checking for the affect first keeps a second activation from starting while one is
			// still running.
			if (!_baseEntity.haveAffect(Affecting.AFFECT_SPRINGSAP) && canActive())
			{
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget(null, null, 0, this.getName());
				// This stun is lifted by EventEndSpringsap when the affect ends, not by any timer
				// set here.
				_baseEntity.stun(-1);
				Affecting affect = _baseEntity.addAffect(Affecting.AFFECT_SPRINGSAP, _affectDuration);
				affect.addEventHandler(EventCommand.AFFECT_END, _eventEndAffect);
			}

			if (_baseEntity.haveAffect(Affecting.AFFECT_SPRINGSAP))
			{
				heal(delta);
			}
		}

		private void heal(float delta)
		{
			// The range search gets the opponent's player id rather than this hero's, so units are
			// picked relative to the opponent.
			int playerId = _extension.getOpponentPlayer(_baseEntity.playerId).getPlayerId();
			List<BaseEntity> list = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition(), playerId, true);
			foreach (BaseEntity item in list)
			{
				// Healing scales with each unit's own max HP and the elapsed time: healHp 0.05,
				// max HP 400 and delta 0.1 give 2 HP. The int cast truncates, so 0.02 × 200 × 0.02
				// = 0.08 heals nothing on that call.
				float healValue = _healHp * item.getMaxHp() * delta;
				item.setHp(item.getHp() + (int)healValue);
			}
		}

		public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
		{
			// Returns whether the springsap affect is active on the hero, so the result changes
			// with the affect rather than with the bullet.
			return _baseEntity.haveAffect(Affecting.AFFECT_SPRINGSAP);
		}

		protected override bool canActive()
		{
			// The float cast stops integer division from turning every ratio below 1 into 0. For
			// example, 90 / 400 = 0.225 qualifies, but 101 / 400 does not.
			return _currentCoolDown >= _cooldownTime && _baseEntity.getHp() / (float)_baseEntity.getMaxHp() <= 0.25f;
		}

		public override bool isIgnoreBasicDamage()
		{
			return true;
		}

		public override int onDamage(BaseEntity attacker, int damage)
		{
			return _baseEntity.haveAffect(Affecting.AFFECT_SPRINGSAP) ? 0 : damage;
		}

		public override ISFSObject toSFSObject()
		{
			ISFSObject data = base.toSFSObject();
			// Only the affect duration is added to what the base class serialises.
			data.PutFloat("affectDuration", _affectDuration);
			return data;
		}
		private class EventEndSpringsap : BaseInternalEventHandler
		{
			private HeroSpringsapSkill parent;
			public EventEndSpringsap(HeroSpringsapSkill parent)
			{
				this.parent = parent;
			}

			public override void execute(Event eve)
			{
				parent._baseEntity.removeAffect(Affecting.AFFECT_STUN);
				parent._baseEntity.endStun();
			}
		}
	}
}
