/*
 * Cooldown-gated shot whose impact spreads an effect. When canActive allows, onAttack resets the
 * cooldown counter and fires a bullet tagged with the skill's name. When that tagged bullet
 * arrives, every other-player entity within _range of the hit target gets wrathOfForest with the
 * configured duration and damage.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using System.Collections.Generic;

namespace tdpvp.skill.archer
{
  public class ArcherWrathOfTheForestSkill : BaseSkill
  {
    private float _affectDuration;
    private int _affectDamage;
    private float _range;

    public ArcherWrathOfTheForestSkill(BaseEntity container) : base(container)
    {
    }

    public override void getAttributes(ISFSObject obj)
    {
      _cooldownTime = SFSUtils.getFloat(obj, "cooldown");
      _affectDamage = SFSUtils.getInt(obj, "affectDamage");
      _affectDuration = SFSUtils.getFloat(obj, "affectDuration");
      _range = SFSUtils.getFloat(obj, "range");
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

    public override bool onBulletArrived(BaseEntity target, Vector2 bulletPosition, string skill)
    {
      if(skill.CompareTo(getName()) == 0)
      {
        // The area is centred on the target's position rather than bulletPosition, so tagged
        // bullets need a non-null target.
        List<BaseEntity> targets = _extension.findOtherEntitiesInRange(_range, target.getPosition(), _baseEntity.playerId);
       
        foreach (BaseEntity item in targets)
        {
          item.wrathOfForest(_affectDuration, _affectDamage);
        }
        return true;
      }

      return false;
    }
  }
}
