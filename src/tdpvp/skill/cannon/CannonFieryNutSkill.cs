/*
 * Cooldown-gated shot that scorches the area around the tower itself. When canActive allows,
 * onAttack resets the cooldown counter and fires a tagged bullet at the target. When that bullet
 * arrives, every other-player entity within _range of the container's own position, not the impact
 * point, takes _damage through directDamage. isIgnoreBasicDamage returns true.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonFieryNutSkill : BaseSkill
  {
    private int _damage;
    private float _range;

    public CannonFieryNutSkill(BaseEntity container) : base(container)
    {
    }


    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _damage = SFSUtils.getInt(obj, "damage");
      _range = SFSUtils.getFloat(obj, "range");
      _cooldownTime = SFSUtils.getFloat(obj, "cooldown");
      // The counter starts at the full cooldown; activation sets it to 0.
      _currentCoolDown = _cooldownTime;
    }

    public override bool onAttack(BaseEntity target)
    {
      if (canActive())
      {
        _isActived = true;
        _currentCoolDown = 0;
        _baseEntity.attackTarget(target, target.getPosition(), getName());
        return true;
      }
      return false;
    }

    public override bool isIgnoreBasicDamage()
    {
      return true;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if(skill.CompareTo(getName()) == 0)
      {
        List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_range, _baseEntity.getPosition(), _baseEntity.playerId, true);
        foreach (BaseEntity item in enemies)
        {
          item.directDamage(_damage);
        }
        return true;
      }

      return false;
    }
  }
}
