/*
 * Stun-on-hit effect whose target list is built during serialization. toSFSObject queries soldiers
 * in the container's range, stores them in _targets and sends their ids as "skillTargets".
 * onBulletArrived then applies _damage and a stun to that stored list and ignores its own target
 * and position. The entities hit are whatever the latest toSFSObject call found, and nothing is
 * hit before it first runs.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonClobberSkill : BaseSkill
  {
    private int _damage;
    private float _affectDuration;

    private List<BaseEntity> _targets;
    
    public CannonClobberSkill(BaseEntity container) : base(container)
    {
      _isActived = true;
      _targets = new List<BaseEntity>();
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _damage = SFSUtils.getInt(obj, "damage");
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      foreach (BaseEntity item in _targets)
      {
        item.directDamage(_damage);
        item.stun(_affectDuration);
      }
      // Returns false even after applying the effect.
      return false;
    }

    public override Sfs2X.Entities.Data.ISFSObject toSFSObject()
    {
      _targets.Clear();
      // The list is replaced, not appended to, so each serialization resets who the next arrival
      // hits.
      _targets = _extension.findOtherSoliderInRange(_baseEntity.getRange(), _baseEntity.getPosition(), _baseEntity.playerId, true);
      Sfs2X.Entities.Data.ISFSObject _sfsObj = base.toSFSObject();
      if (_targets != null && _targets.Count > 0)
      {
        Sfs2X.Entities.Data.ISFSArray _targetArr = new Sfs2X.Entities.Data.SFSArray();
        foreach (BaseEntity target in _targets)
        {
          _targetArr.AddInt(target.id);
        }
        _sfsObj.PutSFSArray("skillTargets", _targetArr);
      }

      return _sfsObj;
    }

    public override void onEndExecute()
    {
    }
  }
}
