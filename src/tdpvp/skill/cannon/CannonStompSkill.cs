/*
 * Ground stomp. onAttack fires a shot with no target and zero duration at the container's own
 * position. When it arrives, every other-player entity within the container's range of the landing
 * point gets beingAttacked with the container's damage range. Nothing is read in getAttributes,
 * and both handlers always return true.
 */
using tdpvp.entity;
using tdpvp.util;
using System.Collections.Generic;

namespace tdpvp.skill.cannon
{
  public class CannonStompSkill : BaseSkill
  {
    public CannonStompSkill(BaseEntity container) : base(container)
    {
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
    }

    public override bool onAttack(BaseEntity target)
    {
        _baseEntity.attackTarget(null, _baseEntity.getPosition(), 0, null);
        return true;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      List<BaseEntity> targets = _extension.findOtherEntitiesInRange(_baseEntity.getRange(), bulletPosition, _baseEntity.playerId, true);
      foreach(BaseEntity item in targets)
      {
        item.beingAttacked(_baseEntity.getAttackDamage(), _baseEntity.getMaxAttackDamage(), _baseEntity);
      }
      return true;
    }
  }
}
