/*
 * Passive skill that poisons whatever the container's bullet hits. It is marked active from
 * construction and reads poison duration and damage in getAttributes. On each arrival with a
 * non-null target it calls poison, and it returns false when there is no target.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;

namespace tdpvp.skill.archer
{
  public class ArcherPoisonArrowSkill : BaseSkill
  {
    private float _affectDuration;
    private int _affectDamage;

    public ArcherPoisonArrowSkill(BaseEntity container) : base(container)
    {
      _isActived = true;
    }

    public override void onEndExecute()
    {
      
    }
    public override void getAttributes(ISFSObject obj)
    {
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
      _affectDamage = SFSUtils.getInt(obj, "affectDamage");
    }

    public override ISFSObject toSFSObject()
    {
      ISFSObject _sfsObj = base.toSFSObject();
      // Only the duration is sent; _affectDamage is not included.
      _sfsObj.PutFloat("affectDuration", _affectDuration);
      return _sfsObj;
    }

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if (target != null)
      {
        target.poison(_affectDuration, _affectDamage);
        return true;
      }

      return false;
    }
  }
}
