/*
 * Shadow dodge: on each incoming hit, a random roll may cancel the damage and spawn a short-lived
 * shadow copy of the hero that draws the attacker. init prepares the shadow's specification from a
 * clone of the hero's and onDamage performs the dodge. toSFSObject sends the spawned shadow ids
 * once and clears them.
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
    public class HeroShadowDodgeSkill : BaseSkill
    {
		private float _percent;
		private tdpvp.manager.solider.SoliderSpecification _shadowSpec;
		private List<BaseEntity> _shadows;
        public HeroShadowDodgeSkill(BaseEntity container) : base (container)
        {
			_shadows = new List<BaseEntity> ();
        }

		public override void getAttributes (ISFSObject obj)
        {
			_percent = obj.GetFloat ("percent");
        }

		public override void init ()
		{
			// This casts the hero to BaseSolider. The shadow gets no special skills, soldier type
			// 1 and the maximum attack speed value.
			_shadowSpec = ((BaseSolider)_baseEntity).getSoliderSpecification().clone();
			_shadowSpec.specialSkill = "[]";
			_shadowSpec.soliderType = 1;
			_shadowSpec.atkSpeed = float.MaxValue;
		}

		public override int onDamage (BaseEntity attacker, int damage)
		{
			if(canActive())
			{
				BaseSolider shadow = createShadow();
				shadow.setPosition(_baseEntity.getPosition());
				shadow.dieAfterTime(1f);
				_shadows.Add(shadow);
				shadow.setAttackTarget(attacker);
				attacker.setAttackTarget(shadow);
				Vector2 heroPos = _baseEntity.getPosition();
				// The hero steps 0.5 along x away from the attacker, so an attacker on the left
				// moves the hero right.
				heroPos.x += attacker.getPosition().x < _baseEntity.getPosition().x ? 0.5f : -0.5f;
				_baseEntity.setPosition(heroPos);
				_baseEntity.setAttackTarget(attacker);
				_isActived = true;
				_extension.getPlayer(_baseEntity.playerId).raiseEventSpawnSoliders(shadow);
				_baseEntity.attackTarget(null, _baseEntity.getPosition(), 0, getName());

				shadow.removeEventHandlers(EventCommand.ON_DIE);
				// Returning 0 cancels the whole hit; when the roll fails, the full damage passes
				// through.
				return 0;
			}
			return damage;
		}
		
		private BaseSolider createShadow()
		{
			Player player = _extension.getPlayer(_baseEntity.playerId);
			return player.createSolider (_shadowSpec, _baseEntity.level);
		}
		
		protected override bool canActive ()
		{
			// Activation is only a chance roll, so percent 0.25 dodges about one hit in four.
			return Random.NextDouble() <= _percent;
		}
		public override ISFSObject toSFSObject ()
		{
			ISFSObject obj = base.toSFSObject();
			if (_shadows != null && _shadows.Count > 0) {
				ISFSArray array = new SFSArray ();
				foreach (BaseEntity target in _shadows) {
					array.AddInt (target.id);
				}
				obj.PutSFSArray ("skillTargets", array);
				_shadows.Clear();
			}
			return obj;
		}
    }
}
