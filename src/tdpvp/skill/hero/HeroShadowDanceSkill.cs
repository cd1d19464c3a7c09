/*
 * Shadow dance: when the cooldown is ready, collects every soldier within range and lets each take
 * one multiplied hit from this skill. onAttack fills the target list and fires only if the list is
 * non-empty. onBulletArrived strikes a listed target once and removes it. toSFSObject sends the
 * remaining target ids and clears the list, which also stops later arrivals for those ids from
 * matching.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.http;
using tdpvp.manager.entity;
using tdpvp.manager.map;
using tdpvp.manager.network;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero
{
    public class HeroShadowDanceSkill : BaseSkill
    {
		private float _damagePercent;
		private float _range;
		private int _amount;
		private List<BaseEntity> _targets;
		
        public HeroShadowDanceSkill(BaseEntity container) : base (container)
        {
			_targets = new List<BaseEntity> ();
        }

		public override void getAttributes (ISFSObject obj)
        {
			_damagePercent = obj.GetFloat ("damagePercent");
			_amount = obj.GetInt ("amount");
			_range = obj.GetFloat ("range");
			_cooldownTime = obj.GetFloat ("cooldown");
			_currentCoolDown = 0;
        }
        
		public override bool onAttack (BaseEntity target)
		{
			if (canActive ()) {
				// This replaces the previous list instead of adding to it.
				_targets = _extension.findOtherSoliderInRange(_range, _baseEntity.getPosition (), _baseEntity.playerId, false);
				if(_targets.Count > 0)
				{
					_isActived = true;
					_currentCoolDown = 0;
					_baseEntity.attackTarget (target, target.getPosition (), 0.5f, getName ());
					return true;
				}
			}
			return false;
		}

		public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
		{
			if (skill.CompareTo (getName ()) == 0 && _targets.Contains(target)) {
				_targets.Remove(target);
				// Both bounds scale by amount times percent, so amount 3, percent 0.5 and attack
				// 40–60 give 60–90.
				target.beingAttacked((int)(_amount * _damagePercent * _baseEntity.getAttackDamage ()), (int)(_amount * _damagePercent * _baseEntity.getMaxAttackDamage()), _baseEntity);
				return true;
			}
			return false;
		}

		public override bool isIgnoreBasicDamage ()
		{
			return true;
		}


		public override ISFSObject toSFSObject ()
		{
			ISFSObject obj = base.toSFSObject();
			if (_targets != null && _targets.Count > 0) {
				ISFSArray array = new SFSArray ();
				foreach (BaseEntity target in _targets) {
					array.AddInt (target.id);
				}
				obj.PutSFSArray ("skillTargets", array);
				_targets.Clear();
			}
			return obj;
		}
    }
}
