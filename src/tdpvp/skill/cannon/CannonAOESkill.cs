/*
 * Turns each hit into splash damage. When a bullet lands at a known position, every other-player
 * entity within _range of it gets beingAttacked with the container's attack damage range.
 * isIgnoreBasicDamage returns true for this skill.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonAOESkill : BaseSkill
  {
    private float _range;

    public CannonAOESkill(BaseEntity container) : base(container)
    {
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      // Without a landing position nothing is hit and false is returned.
      if (bulletPosition != null)
      {
        List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_range, bulletPosition, _baseEntity.playerId, true);

        foreach (BaseEntity enemy in enemies)
        {
          enemy.beingAttacked(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage(), _baseEntity);
        }
        return true;
      }
      return false;
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _range = SFSUtils.getFloat(obj, "range");
    }

    public override bool isIgnoreBasicDamage()
    {
      return true;
    }
  }
}
