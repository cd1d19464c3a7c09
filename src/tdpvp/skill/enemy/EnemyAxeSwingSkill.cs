/*
 * Delayed area stun. When canActive allows, onAttack resets the cooldown counter and snapshots
 * every other-player entity within _range of the container into _targets. It then fires an
 * untargeted, tagged shot at the target's position with a 1.6 delay. When that shot arrives, each
 * snapshotted entity is stunned and takes _damagePercent times getAttackDamage() as direct damage,
 * and then the snapshot is dropped. toSFSObject sends the snapshot ids while it is pending.
 */
using System;
using tdpvp.entity;
using tdpvp.util;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.enemy
{
  public class EnemyAxeSwingSkill : BaseSkill
  {
    private float _range;
    private float _affectDuration;
    private float _damagePercent;
    private List<BaseEntity> _targets;

    public EnemyAxeSwingSkill(BaseEntity container) : base(container)
    {
      
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _cooldownTime = SFSUtils.getFloat(obj, "cooldown");
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
      // Read as an int and widened to float, so the multiplier is a whole number; for example, 2
      // gives twice getAttackDamage().
      _damagePercent = SFSUtils.getInt(obj, "damagePercent");
      _range = SFSUtils.getFloat(obj, "range");
      _currentCoolDown = 0;
    }

    public override bool onAttack(BaseEntity target)
    {
      if (canActive())
      {
        _isActived = true;
        _currentCoolDown = 0;
        // The hit list is fixed at cast time. Entities that move in or out during the delay are
        // not checked again.
        _targets = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
        _baseEntity.attackTarget(null, target.getPosition(), 1.6f, getName());
        
        return true;
      }
      return false;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      // target == null matches the untargeted shot from onAttack. A new cast before arrival
      // replaces the snapshot.
      if (target == null && _targets != null && _targets.Count > 0 && skill.CompareTo(getName()) == 0)
      {
        foreach (BaseEntity item in _targets)
        {
          item.stun(_affectDuration);
          item.directDamage((int)(_damagePercent * _baseEntity.getAttackDamage()));
        }
        _targets.Clear();
        // Nulling the list stops toSFSObject from sending ids and keeps a second arrival from
        // applying the effect again.
        _targets = null;
        return true;
      }
      return false;
    }

    public override bool isIgnoreBasicDamage()
    {
      return true;
    }

    public override ISFSObject toSFSObject()
    {
      ISFSObject _sfsObj = base.toSFSObject();
      _sfsObj.PutFloat("affectDuration", _affectDuration);
      if (_targets != null && _targets.Count > 0)
      {
        ISFSArray _targetArr = new SFSArray();
        foreach (BaseEntity target in _targets)
        {
          _targetArr.AddInt(target.id);
        }
        _sfsObj.PutSFSArray("skillTargets", _targetArr);
      }
      return _sfsObj;
    }
  }
}
