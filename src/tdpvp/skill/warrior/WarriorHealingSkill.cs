/*
 * A warrior tower skill that periodically heals the owner tower's damaged soldiers within range
 * and records who was healed for the next serialization. Each onStartExecute that passes canActive
 * takes the tower's alive soldiers. It heals each one that qualifies, removes the rest from the
 * list, resets the cooldown and reports the activation. toSFSObject writes the remaining ids under
 * "skillTargets" and clears the list.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using System.Collections.Generic;
using tdpvp.util;

namespace tdpvp.skill.warrior
{
	public class WarriorHealingSkill: BaseSkill
	{
		private int _healHp;

		/// <summary>
		/// Soldiers healed by the latest activation; null until the first activation.
		/// </summary>
		private List<BaseSolider> _targets;

		public WarriorHealingSkill (BaseEntity container) : base(container) {}

		#region implemented abstract members of BaseSkill
		public override void onStartExecute (float delta)
		{
			base.onStartExecute(delta);
			if (canActive ()) {
				_targets = ((BaseTower)_baseEntity).getAliveSoliders();

				// Squared so it can be compared with sqrDistance without a square root. For
				// example, range 4 gives 16.
				float maxRange = _baseEntity.getRange () * _baseEntity.getRange ();
				BaseEntity target = null;
				// Walks backwards so RemoveAt does not shift entries that have not been visited
				// yet.
				for (int i = _targets.Count - 1; i >= 0; i--) {
					target = _targets [i];
					if (!target.isDied () && target.getHp () < target.getMaxHp () && target.getPosition ().sqrDistance (_baseEntity.getPosition ()) <= maxRange) {
						// Without the combat-healing affect, only idle soldiers are healed. With
						// it on the tower, busy soldiers are healed too.
						if (target.isIdle() || _baseEntity.haveAffect(Affecting.AFFECT_HEAL_COMBAT)) {
							target.healing (_healHp);
							continue;
						}
					}
					_targets.RemoveAt (i);
				}

				_currentCoolDown = 0;
				_isActived = true;

				_baseEntity.attackTarget (null, null, 0, getName());
			}
		}

		public override void getAttributes(ISFSObject obj)
		{
			_cooldownTime = obj.GetFloat ("cooldown");
			_healHp = obj.GetInt ("healhp");
			// The counter starts at _cooldownTime rather than 0.
			_currentCoolDown = _cooldownTime;
		}

		public override void onEnable()
		{
			if (_baseEntity.haveAffect(Affecting.AFFECT_HEAL_COMBAT)) {
				// Adds the affect's value, truncated to int, only if the affect is present when
				// onEnable runs. For example, healhp 20 plus value 5 heals 25.
				_healHp += (int)_baseEntity.getAffect (Affecting.AFFECT_HEAL_COMBAT).getAffectValue ();
			}
		}

		public override ISFSObject toSFSObject ()
		{
			ISFSObject returnValue = base.toSFSObject ();

			if (_targets != null && _targets.Count > 0) {
				SFSArray targetIds = new SFSArray ();
				foreach (BaseEntity target in _targets) {
					targetIds.AddInt (target.id);
				}
				returnValue.PutSFSArray ("skillTargets", targetIds);

				_targets.Clear ();
			}

			return returnValue;
		}

		#endregion
	}

}
