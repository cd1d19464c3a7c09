/*
 * Rains a burst of bolts on the target's spot. When canActive allows, onAttack fires _amount shots
 * tagged with the skill's name at the target's position. Each shot lands 0.1 later than the one
 * before, on top of the base delay _duration. Every tagged arrival applies directDamage to all
 * other-player entities within _range of the landing point. The damage is the fixed _damage, or a
 * fraction of a random roll in the container's damage range when damagePercent is positive.
 */
using tdpvp.entity;
using tdpvp.util;
using tdpvp.resources;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.enemy
{
  public class EnemyArcaneStormSkill : BaseSkill
  {
    private int _amount;
    private float _range;
    private int _damage;
    private float _duration;
    private float _damagePercent;

    public EnemyArcaneStormSkill(BaseEntity container) : base(container)
    {
      _damage = 0;
      _damagePercent = 0;

    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _amount = SFSUtils.getInt(obj, "amount");
      _range = SFSUtils.getFloat(obj, "range");
      // Both damage keys are optional; an absent key leaves the earlier value, which is 0 from the
      // constructor.
      if(obj.ContainsKey("damage"))
        _damage = SFSUtils.getInt(obj, "damage");

      if(obj.ContainsKey("damagePercent"))
        _damagePercent = SFSUtils.getFloat(obj, "damagePercent");

      _duration = SFSUtils.getFloat(obj, "duration");

      _cooldownTime = SFSUtils.getFloat(obj, "cooldown");
      // The counter is set to 0 here, not to the full cooldown as in some other skills.
      _currentCoolDown = 0;
    }

    

    public override bool onAttack(BaseEntity target)
    {
      if (canActive())
      {
        float duration = 0;
        // For example, _amount 3 and _duration 1 fire at 1.1 and 1.2, and the final shot lands at
        // 1.3. With _amount of 1 or less, only the final shot fires, at _duration + 0.1.
        for (int i = 0; i < _amount - 1; i++)
        {
          duration += 0.1f;
          _baseEntity.attackTarget(null, target.getPosition(), _duration + duration, getName());
        }
        
        _isActived = true;
        _currentCoolDown = 0;
        // The last bolt lands 0.1 s after the previous one, so _amount bolts are fired in total.
        _baseEntity.attackTarget(null, target.getPosition(), duration + 0.1f + _duration, getName());

        return true;
      }
      return false;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if (bulletPosition != null && skill.CompareTo(getName()) == 0)
      {
        List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_range, bulletPosition, _baseEntity.playerId, true);
        int dmg = _damage;
        // A positive damagePercent takes precedence over _damage, and the product is truncated to
        // int.
        if (_damagePercent > 0)
          dmg = (int)(_damagePercent * Random.Next(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage()));
        
        foreach (BaseEntity enemy in enemies)
        {
          enemy.directDamage(dmg);
        }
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
      _sfsObj.PutFloat("duration", _duration);
      _sfsObj.PutInt("numOfBullets", _amount);
      return _sfsObj;
    }
  }
}
