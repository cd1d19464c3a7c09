/*
 * Fires mortar shells on its own timer rather than from basic attacks. Once canActive allows,
 * onStartExecute picks up to _numOfTargets soldiers that are furthest along their move path and
 * fires a tagged shell at each. Each tagged arrival passes the container's damage range, raised by
 * _minDamage and _maxDamage, to beingAttacked. onAttack returns true without firing.
 */
using System;
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonMortarSkill : BaseSkill
  {

    private int _numOfTargets;
    private int _minDamage;
    private int _maxDamage;

    public CannonMortarSkill(BaseEntity container) : base(container)
    {
      // The container must be a BaseTower or this cast throws. Its attack speed becomes the
      // cooldown length.
      _cooldownTime = ((BaseTower)container).getAttackSpeed();
      _currentCoolDown = _cooldownTime;
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _minDamage = SFSUtils.getInt(obj, "minDamage");
      _maxDamage = SFSUtils.getInt(obj, "maxDamage");
      _numOfTargets = SFSUtils.getInt(obj, "numOfTargets");
    }

    public override void onStartExecute(float delta)
    {
      base.onStartExecute(delta);

      if (canActive())
      {
        List<BaseEntity> targets = findFarthestTargetsOnPath(_numOfTargets, _baseEntity.getPosition(), _baseEntity.playerId);

        // With no candidates the counter is not reset, so the next tick tries again.
        if (targets == null || targets.Count == 0)
          return;

        if(targets.Count > 0)
        {
          _isActived = true;
          _currentCoolDown = 0;
        }

        foreach (BaseEntity target in targets)
        {
          _baseEntity.attackTarget(target, target.getPosition(), getName());
        }
      }
    }

    

    public override bool onAttack(BaseEntity target)
    {
        return true;
    }

    /// <summary>
    /// Repeated selection. Each pass scans the remaining pool, skips non-soldiers and defending
    /// soldiers, and keeps the one with the highest move-path index. The choice is then removed
    /// from the pool and appended. The method returns null when the pool is empty, and an empty
    /// list when no soldier is eligible.
    /// </summary>
    private List<BaseEntity> findFarthestTargetsOnPath(int numOfTarget, Vector2 position, int playerId)
    {
      List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(float.MaxValue, position, playerId, false);

      if (enemies == null || enemies.Count == 0)
        return null;

      List<BaseEntity> targets = new List<BaseEntity>();

      int index;
      BaseSolider enemy;
      for (int i = 0; i < numOfTarget; i++)
      {
        index = int.MinValue;
        BaseSolider for_del = null;

        foreach (BaseEntity item in enemies)
        {
          if (!(item is BaseSolider))
            continue;

          enemy = (BaseSolider)item;
          if (enemy.isDefending())
            continue;

          int temp = enemy.getMovePathIndex();
          if (temp > index)
          {
            index = temp;
            for_del = enemy;
          }
          else if (temp == index && for_del != null && targets.Count > 0)
          {
            BaseEntity distI = targets[targets.Count - 1];
            if ( enemy.getPosition().sqrDistance(enemy.getMovePath()[temp]) <  ((BaseSolider)distI).getPosition().sqrDistance(((BaseSolider)distI).getMovePath()[temp]))
              for_del = enemy;
          }
        }

        // When a pass finds no eligible soldier after at least one pick, the last pick is appended
        // again. For example, two eligible soldiers with _numOfTargets 4 give A, B, B, B, and each
        // entry gets its own shell.
        if (for_del == null && targets.Count > 0)
          for_del = (BaseSolider)targets[targets.Count - 1];

        if (for_del != null)
        {
          enemies.Remove(for_del);
          targets.Add(for_del);
        }
      }
      

      return targets;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if (target != null && skill.CompareTo(getName()) == 0)
      {
        // Adds the bonus to each end of the range. For example, a 10-15 tower with 5 and 8 passes
        // 15 and 23.
        target.beingAttacked((_minDamage + _baseEntity.getAttackDamage()), (_maxDamage + _baseEntity.getMaxAttackDamage()), _baseEntity);
        return true;
      }        

      return false;
    }

    public override bool isIgnoreBasicDamage()
    {
      return true;
    }
  }
}
