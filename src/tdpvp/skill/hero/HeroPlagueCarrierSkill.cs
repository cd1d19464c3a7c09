/*
 * Plague carrier: when the cooldown is ready, enables one reusable plague entity at the hero, with
 * damage rolled at activation. It sends the entity along the map path through the target's area.
 * createSkill must run before moveSkill, which moves the entity created there. toSFSObject reports
 * the lifetime and, while the entity is enabled, the path, direction, next point and speed.
 */
using System;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.http;
using tdpvp.manager.entity;
using tdpvp.manager.map;
using tdpvp.manager.network;
using tdpvp.util;
using tdpvp.util.events;
using System.Collections.Generic;

namespace tdpvp.skill.hero
{
	public class HeroPlagueCarrierSkill : BaseSkill
    {
		private float _duration;
		private float _damagePercent;
		private float _speed;
		private PlagueSkillEntity _skillEntity;
		private int _pathIndex;
		private bool _moveRevert;

		public HeroPlagueCarrierSkill(BaseEntity container) : base (container)
        {
			
        }

		public override void getAttributes (ISFSObject obj)
        {
			_cooldownTime = obj.GetFloat ("cooldown");
			_damagePercent = obj.GetFloat ("damagePercent");
			_duration = obj.GetFloat ("duration");
			_speed = obj.GetFloat ("speed");
        }
        
		public override bool onAttack (BaseEntity target)
        {
			if (canActive ()) {
				createSkill ();
				moveSkill(target.getPosition());
				_isActived = true;
				_currentCoolDown = 0;
				_baseEntity.attackTarget (null, null, 0, getName ());
				return true;
			}
			return false;
        }

		public override ISFSObject toSFSObject()
        {
			ISFSObject obj = base.toSFSObject ();
			obj.PutFloat ("duration", _duration);
			if (_skillEntity.isEnable())
            {
				obj.PutBool ("moveRevert", _moveRevert);
				obj.PutInt ("pathId", _pathIndex);
				obj.PutInt ("nextPointId", _skillEntity.getMovePathIndex());
				obj.PutFloat ("moveSpeed", _speed);
			}
			return obj;
		}
		
		private BaseEntity createSkill()
		{
			// The entity is created and registered with the extension once. Later activations
			// reuse it and reset its lifetime, position and damage.
			if(_skillEntity == null) {
				_skillEntity = new PlagueSkillEntity();
				_skillEntity.playerId = _baseEntity.playerId;
				_skillEntity.setMoveSpeed(_speed);
				_extension.addEntity(_skillEntity);
			}
			_skillEntity.dieAfterTime(_duration);
			_skillEntity.setEnable(true);
			_skillEntity.setPosition(_baseEntity.getPosition());
			int damage = (int)(_damagePercent * Random.Next (_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
			_skillEntity.setDamage(damage);
			return _skillEntity;
		}
		
		private void moveSkill(Vector2 target)
		{
			int groupIndex = _extension.getMapInfo().findGroupIndex(target);
			_pathIndex = groupIndex*MapInfo.GROUP_MULTIPLY + 1;
			Vector2[] path = _extension.getMapInfo().paths[_pathIndex];
			List<Vector2> paths = new List<Vector2>(path);
			int heroIndex = paths.IndexOf(Vector2.nearestPoint(path, _baseEntity.getPosition()));
			int skillIndex = paths.IndexOf(Vector2.nearestPoint(path, target));
			_moveRevert = false;
			// The path is reversed when the hero sits further along it than the target, or when
			// both map to the same point and the hero is to the right. The entity then heads from
			// the hero toward the target; for example, hero index 8 and target index 3 use the
			// reversed path.
			if(heroIndex > skillIndex || (heroIndex == skillIndex && _baseEntity.getPosition().x > target.x))
			{
				path = Vector2.reverse(path);
				_moveRevert = true;
			}
			_skillEntity.move(path, true);
		}
    }
}
