/*
 * Scatters mini-bombs around the primary target. onAttack takes up to _numOfMiniBomb other-player
 * entities within 1 unit of the target, records them and fires a position shot tagged with the
 * skill's name at each. Each tagged arrival hits every entity within 0.5 of the landing point with
 * beingAttacked between _minDamage and _maxDamage. toSFSObject sends the bomb count, _distance and
 * the recorded ids and then clears the record, so ids gather from every onAttack between two
 * serializations.
 */
using System;
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonDebrisSkill : BaseSkill
  {
    private const float FIND_TARGET_RANGE = 1;
    private const float BULLET_RANGE = .5f;
    private const float PLUS_DURATION = .25f;

    private int _minDamage;
    private int _maxDamage;
    private int _numOfMiniBomb;
    /// <summary>
    /// Only sent to clients by toSFSObject; nothing else here reads it.
    /// </summary>
    private float _distance;
    private List<BaseEntity> _miniTargets;

    public CannonDebrisSkill(BaseEntity container) : base(container)
    {
      _isActived = true;
      _miniTargets = new List<BaseEntity>();
    }

    public override void onEndExecute()
    {

    }

    public override Sfs2X.Entities.Data.ISFSObject toSFSObject()
    {
      Sfs2X.Entities.Data.ISFSObject _sfsObj = base.toSFSObject();
      _sfsObj.PutInt("mnBomb", _numOfMiniBomb);
      _sfsObj.PutFloat("mnDistance", _distance);
      if (_miniTargets != null && _miniTargets.Count > 0)
      {
        Sfs2X.Entities.Data.ISFSArray _targetArr = new Sfs2X.Entities.Data.SFSArray();
        foreach (BaseEntity target in _miniTargets)
        {
          _targetArr.AddInt(target.id);
        }
        _sfsObj.PutSFSArray("skillTargets", _targetArr);

        // Clearing happens only after the ids are sent and only when the list was non-empty.
        _miniTargets.Clear();
      }
      return _sfsObj;
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _numOfMiniBomb = SFSUtils.getInt(obj, "numOfMiniBomb");
      _distance = SFSUtils.getFloat(obj, "distance");
      _minDamage = SFSUtils.getInt(obj, "minDamage");
      _maxDamage = SFSUtils.getInt(obj, "maxDamage");
    }

    public override bool onAttack(BaseEntity target)
    {
      if (target == null)
        return false;

      // Entities are taken in the order this query returns them. The last argument is false,
      // unlike the arrival query below.
      List<BaseEntity> enemies =_extension.findOtherEntitiesInRange(FIND_TARGET_RANGE, target.getPosition(), _baseEntity.playerId, false);

      BaseEntity targetBullet;
      float duration;
      for (int i = 0; i < enemies.Count && i < _numOfMiniBomb; i++)
      {
        targetBullet = enemies[i];
        _miniTargets.Add(targetBullet);
        // Every mini-bomb gets the same flight time, based on the distance to the primary target
        // plus PLUS_DURATION. For example, distance 4 at speed 2 gives 2 + 0.25 = 2.25.
        duration = target.getPosition().distance(_baseEntity.getPosition()) / _baseEntity.getBulletSpeed() + PLUS_DURATION;
        _baseEntity.attackPosition(targetBullet.getPosition(), duration, getName());
      }

      // Returns false however many bombs were fired.
      return false;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if (skill.CompareTo(getName()) == 0)
      {
        // The blast is centred on the landing point, so bombs at neighbouring targets can overlap
        // and hit the same entity more than once.
        List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(BULLET_RANGE, bulletPosition, _baseEntity.playerId, true);

        foreach (BaseEntity item in enemies)
        {
          item.beingAttacked(_minDamage, _maxDamage, _baseEntity);
        }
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
