/*
 * A warrior skill that, on each bullet arrival for a soldier owner, deals fixed direct damage to a
 * living target and heals the owner by half of it.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.util;

namespace tdpvp.skill.warrior
{
public class WarriorLifeStealerSkill : BaseSkill
{
	private int _damage;

	public WarriorLifeStealerSkill ( BaseEntity container) : base (container){}

	#region implemented abstract members of BaseSkill

	public override bool onBulletArrived (BaseEntity target, Vector2 bulletPosition, string skill)
	{
		if (_baseEntity is BaseSolider && target != null && !target.isDied())
		{
			target.directDamage (_damage);
			// Integer division halves the damage, so 15 damage gives 7 HP, set directly through
			// setHp.
			_baseEntity.setHp(_baseEntity.getHp() + _damage/2);
		}
		// Returns true even when the owner is not a soldier or the target is missing or dead.
		return true;
	}

	public override void getAttributes(ISFSObject obj)
	{
		_damage = obj.GetInt("damage");
	}
	#endregion
}
}
