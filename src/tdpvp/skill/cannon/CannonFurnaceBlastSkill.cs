/*
 * Passive skill that sets fire around each impact. On every arrival, tagged or not, each
 * other-player entity within the container's attack range of the landing point gets burning with
 * the configured duration and damage. It is active from construction, and onBulletArrived always
 * returns false.
 */
using System.Collections.Generic;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.cannon
{
  public class CannonFurnaceBlastSkill : BaseSkill
  {
    private int _damage;
    private float _affectDuration;

    public CannonFurnaceBlastSkill(BaseEntity container) : base(container)
    {
      _isActived = true;
    }

    public override void getAttributes(Sfs2X.Entities.Data.ISFSObject obj)
    {
      _damage = SFSUtils.getInt(obj, "damage");
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      // getRange() doubles as the blast radius here.
      List<BaseEntity> enemies = _extension.findOtherEntitiesInRange(_baseEntity.getRange(), bulletPosition, _baseEntity.playerId, true);

      foreach (BaseEntity enemy in enemies)
      {
        enemy.burning(_affectDuration, _damage);
      }


      return false;
    }

    public override void onEndExecute()
    {
    }
  }
}
