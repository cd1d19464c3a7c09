/*
 * A temporary ground entity that poisons and slows. Once added to the extension it ticks in
 * gameLoop, adding delta to its age. While its age is below _duration, it applies poison and slow
 * on each tick to every other-player entity within _range of its position. When its age reaches
 * _duration, it removes itself from the extension. Its stat overrides return fixed values, and
 * toSFSObject returns null.
 */
using tdpvp.entity;
using tdpvp.manager;
using tdpvp.util;
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.cannon
{
  public class CannonWasteDisposalZone : BaseEntity
  {
    private float _range;
    private float _duration;
    private float _affectDuration;
    private int _affectDamage;
    private float _slowRate;

    private float _currentDuration;

    public CannonWasteDisposalZone(float range, float duration, int affectDamage, float affectDuration, float slowPercent, int playerId)
    {
      _range = range;
      _duration = duration;
      _affectDamage = affectDamage;
      _affectDuration = affectDuration;
      _slowRate = slowPercent;

      this.playerId = playerId;
      _currentDuration = 0;
    }

    public override ISFSObject toSFSObject()
    {
      return null;
    }

    /// <summary>
    /// Effects are reapplied on every tick, not once. For example, _duration 3 with a delta of 0.5
    /// applies them on five ticks and removes the zone on the sixth.
    /// </summary>
    public override void gameLoop(float delta)
    {
      _currentDuration += delta;
      if(_currentDuration >= _duration)
      {
        _extension.removeEntity(this);

      }
      else
      {
        doPoision();
      }
    }


    private void doPoision()
    {
      List<BaseEntity> targets = _extension.findOtherEntitiesInRange(_range, _position, playerId, true);
      foreach(BaseEntity item in targets)
      {
        item.poison(_affectDuration, _affectDamage);
        // The third argument is the class name, which is identical for every zone.
        item.slow(_affectDuration, _slowRate, GetType().Name);
      }
    }

    public override int getMaxHp()
    {
      return 1;
    }

    public override int getLive()
    {
      return 0;
    }

    public override int getCoin()
    {
      return 0;
    }

    public override int getAttackDamage()
    {
      return 0;
    }

    public override int getMaxAttackDamage()
    {
      return 0;
    }

    public override int getArmor()
    {
      return 0;
    }

    public override int getResistance()
    {
      return 0;
    }

    public override float getBulletSpeed()
    {
      return 0;
    }

    public override float getRange()
    {
      return 0;
    }

    public override float getBoundingRange()
    {
      return 0;
    }

    public override void setMoveToTarget(BaseEntity target)
    {
    }

    public override void setAttackTarget(BaseEntity target)
    {
    }

    public override bool isIdle()
    {
      return false;
    }
  }
}
