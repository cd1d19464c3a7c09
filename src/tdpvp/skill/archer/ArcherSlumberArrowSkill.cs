/*
 * Cooldown-gated arrow that stuns. When canActive allows, onAttack resets the cooldown counter and
 * fires a bullet tagged with the skill's name. onBulletArrived stuns the target only for bullets
 * carrying that tag.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;

namespace tdpvp.skill.archer
{
  public class ArcherSlumberArrowSkill : BaseSkill
  {
    private float _affectDuration;
    
    public ArcherSlumberArrowSkill(BaseEntity container) : base(container)
    {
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

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if(skill.CompareTo(getName()) == 0)
      {
        // target is dereferenced here, so a tagged bullet must arrive with a target.
        target.stun(_affectDuration);
        return true;
      }
      return false;
    }

    public override void getAttributes(ISFSObject obj)
    {
      _cooldownTime = SFSUtils.getFloat(obj, "cooldown");
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
      // The counter starts equal to the full cooldown, while each activation sets it back to 0.
      _currentCoolDown = _cooldownTime;
    }
  }
}
