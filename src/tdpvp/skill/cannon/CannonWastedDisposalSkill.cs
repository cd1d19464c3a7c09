/*
 * Drops a lingering waste zone. Once canActive allows and a soldier is in range, onStartExecute
 * resets the cooldown counter and fires a tagged shot with a 0.1 flight time at the first soldier
 * found. When that shot arrives, a CannonWasteDisposalZone carrying this skill's range, duration,
 * poison and slow values is placed at the landing point and added to the extension. toSFSObject
 * sends duration, affectDuration and range.
 */
using tdpvp.entity;
using tdpvp.util;
using System.Collections.Generic;

namespace tdpvp.skill.cannon
{
  public class CannonWastedDisposalSkill : BaseSkill
  {
    private float _range;

    private float _duration;
    private float _affectDuration;
    private int _affectDamage;
    private float _slowRate;

    public CannonWastedDisposalSkill(BaseEntity container) : base(container)
    {
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _cooldownTime = SFSUtils.getFloat(obj, "cooldown");

      _range = SFSUtils.getFloat(obj, "range");

      _duration = SFSUtils.getFloat(obj, "duration");
      _affectDamage = SFSUtils.getInt(obj, "affectDamage");
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
      _slowRate = SFSUtils.getFloat(obj, "slowRate");
      
      // The counter starts at the full cooldown; an activation resets it to 0.
      _currentCoolDown = _cooldownTime;
    }

    public override void onStartExecute(float delta)
    {
      base.onStartExecute(delta);
      
      if (canActive())
      {
        // The tower's attack range finds the target, while _range sets only the zone radius.
        List<BaseEntity> targets = _extension.findOtherSoliderInRange(_baseEntity.getRange(), _baseEntity.getPosition(), _baseEntity.playerId, false);
        if(targets != null && targets.Count > 0)
        {
          _isActived = true;
          _currentCoolDown = 0;
          // targets[0] is whatever the query returns first.
          _baseEntity.attackTarget(targets[0], targets[0].getPosition(), 0.1f, getName());
        }
      }
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if(skill.CompareTo(getName()) == 0)
      {
        CannonWasteDisposalZone cannonWasteDisposalZone = new CannonWasteDisposalZone(_range, _duration, _affectDamage, _affectDuration, _slowRate, _baseEntity.playerId);
        // The position is set before addEntity, so the zone never sits in the extension without
        // its landing point.
        cannonWasteDisposalZone.setPosition(bulletPosition);
        _extension.addEntity(cannonWasteDisposalZone);

        return true;
      }
      return false;
    }

    public override Sfs2X.Entities.Data.ISFSObject toSFSObject()
    {
      Sfs2X.Entities.Data.ISFSObject _sfsObj = base.toSFSObject();
      _sfsObj.PutFloat("duration", _duration);
      _sfsObj.PutFloat("affectDuration", _affectDuration);
      _sfsObj.PutFloat("range", _range);
      return _sfsObj;
    }
  }
}
