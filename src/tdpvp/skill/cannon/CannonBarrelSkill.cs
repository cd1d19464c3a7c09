/*
 * Spreads a tower attack over several barrels. onAttack picks up to _numOfBarrel distinct enemies
 * in the container's range, nearest first, and then fires _numOfBarrel shots by cycling through
 * them. The skill is active from construction, and onAttack returns false on every path.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonBarrelSkill : BaseSkill
  {
    private int _numOfBarrel;

    public CannonBarrelSkill(BaseEntity container) : base(container)
    {
      _isActived = true;
    }

    public override void onEndExecute()
    {

    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _numOfBarrel = SFSUtils.getInt(obj, "barrel");
    }

    public override bool onAttack(BaseEntity target)
    {
      List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_baseEntity.getRange(), _baseEntity.getPosition(), _baseEntity.playerId);
      List<BaseEntity> targets = new List<BaseEntity>();
      BaseEntity newTarget;
      // Each pass takes the nearest remaining enemy and removes it from the pool, so the picks are
      // distinct and ordered by distance.
      for (int i = 0; i < _numOfBarrel; i++)
      {
        newTarget = findOtherTarget(_baseEntity.getPosition(), enemies);
        if (newTarget != null)
        {
          targets.Add(newTarget);
          enemies.Remove(newTarget);
        }
        else
          break;
      }

      // No enemy in range, so no shot is fired.
      if (targets.Count == 0)
        return false;

      // Round-robin over the picks. For example, 3 barrels and 2 targets fire at targets 0, 1, 0.
      // When enemies are at least as many as barrels, each pick gets one shot.
      int index = 0;
      for (int i = 0; i < _numOfBarrel; i++)
      {
        newTarget = targets[index];
        _baseEntity.attackTarget(newTarget, newTarget.getPosition(), null);

        index = index < targets.Count - 1 ? index + 1 : 0;
      }

      return false;
    }

    /// <summary>
    /// Returns the enemy with the smallest squared distance to pos, or null for an empty list. Ties
    /// go to the earlier entry.
    /// </summary>
    private BaseEntity findOtherTarget(Vector2 pos, List<BaseEntity> enemies)
    {
      BaseEntity target = null;
      float dis = float.MaxValue;

      foreach (BaseEntity item in enemies)
      {
        if (pos.sqrDistance(item.getPosition()) < dis)
        {
          target = item;
          dis = pos.sqrDistance(item.getPosition());
        }
      }

      return target;
    }
  }
}
