/*
 * Passive splash on every arrival. Other-player entities within _range of the hit target, except
 * the target itself, take the container's damage range scaled by _damagePercent. Each end is
 * truncated to int, so 10-15 at 0.5 gives 5 and 7. The target must be non-null, since its position
 * centres the area.
 */
using tdpvp.entity;
using tdpvp.util;
using System.Collections.Generic;
using tdpvp.resources;

namespace tdpvp.skill.cannon
{
  public class CannonSylyanCurseSkill : BaseSkill
  {
    private float _range;

    private float _damagePercent;

    public CannonSylyanCurseSkill(BaseEntity container) : base(container)
    {
      _isActived = true;
    }


    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _damagePercent = SFSUtils.getFloat(obj, "damagePercent");
      _range = SFSUtils.getFloat(obj, "range");
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_range, target.getPosition(), _baseEntity.playerId);

      foreach (BaseEntity item in enemies)
      {
        if (target != item)
          item.beingAttacked((int)(_baseEntity.getAttackDamage() * _damagePercent), (int)(_baseEntity.getMaxAttackDamage() * _damagePercent), _baseEntity);
      }
      return true;
    }

    public override void onEndExecute()
    {

    }
  }
}
