/*
 * Splits one basic attack into several arrows. onAttack keeps the given target, then adds the
 * nearest other enemies in the container's attack range until _amount targets are picked or none
 * remain. It fires one arrow at each, with a flight time of distance divided by bullet speed. The
 * picked list and the last computed flight time stay in fields, so toSFSObject sends them as
 * "skillTargets" and "duration".
 */
using System.Collections.Generic;
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;

namespace tdpvp.skill.archer
{
  public class ArcherMultiShootSkill : BaseSkill
  {
    private int _amount;
    private List<BaseEntity> _targets;
    private float _duration;

    public ArcherMultiShootSkill(BaseEntity container) : base(container)
    {
      _targets = new List<BaseEntity>();
    }

    public override void getAttributes(ISFSObject obj)
    {
      _amount = SFSUtils.getInt(obj, "amount");
    }

    public override bool onAttack(BaseEntity target)
    {
      _targets.Clear();
      _targets.Add(target);

      // The query uses the container's playerId. The primary target is removed next so it cannot
      // be picked a second time.
      List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_baseEntity.getRange(), _baseEntity.getPosition(), _baseEntity.playerId);

      enemies.Remove(target);

      // Runs _amount - 1 times because the given target already fills one slot. For example,
      // _amount 3 adds up to two more enemies. With _amount of 1 or less, only the given target is
      // shot.
      for (int i = 0; i < _amount - 1; i++)
      {
        target = nearestTarget(enemies);
        if (target != null)
        {
          _targets.Add(target);
          enemies.Remove(target);
        }
        else
          break;
      }

      foreach (BaseEntity item in _targets)
      {
        // _duration is overwritten on each pass, so afterwards it holds only the last target's
        // flight time. For example, distance 6 at bullet speed 3 gives 2.
        _duration = item.getPosition().distance(_baseEntity.getPosition())/ _baseEntity.getBulletSpeed();
        _baseEntity.attackTarget(item, item.getPosition(), _duration, null);
      }

      // _targets always holds at least the given target here, so this branch depends only on the
      // container being a BaseSolider.
      if (_baseEntity is BaseSolider && _targets.Count > 0)
      {
        _isActived = true;
        _baseEntity.attackTarget(null, null, 0, null);
      }

      return true;
    }


    /// <summary>
    /// A linear scan by squared distance to the container. It returns null for an empty list, and
    /// the first of equally near enemies wins because the comparison is strict.
    /// </summary>
    private BaseEntity nearestTarget(List<BaseEntity> targets)
    {
      float max = float.MaxValue;
      BaseEntity target = null;

      foreach (BaseEntity item in targets)
      {
        if (max > item.getPosition().sqrDistance(_baseEntity.getPosition()))
        {
          target = item;
          max = item.getPosition().sqrDistance(_baseEntity.getPosition());
        }
      }

      return target;
    }

    public override ISFSObject toSFSObject()
    {
      ISFSObject _sfsObj = base.toSFSObject();
      _sfsObj.PutFloat("duration", _duration);
      if (_targets.Count > 0)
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
