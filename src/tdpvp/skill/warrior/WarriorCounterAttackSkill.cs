/*
 * A warrior skill that, when a soldier owner is hit by a soldier and a chance roll passes, strikes
 * back and cancels the hit.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.warrior
{

public class WarriorCounterAttackSkill: BaseSkill
{
	private float _percent;
	private int _damage;
	private int _maxDamage;

	public WarriorCounterAttackSkill(BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes(ISFSObject obj)
	{
		_percent = obj.GetFloat("percent");
		_damage = obj.GetInt("damage");
		_maxDamage = obj.GetInt("maxDamage");
	}

	public override int onDamage(BaseEntity attacker, int damage)
	{
		if (_baseEntity is BaseSolider && attacker is BaseSolider &&  canActive()) {
			// The counter uses the configured _damage to _maxDamage rather than the incoming
			// amount. Returning 0 means the owner takes nothing.
			attacker.beingAttacked(_damage, _maxDamage, _baseEntity);
			return 0;
		}

		return damage;
	}

	/// <summary>
	/// Passes when Random.NextDouble() is at most _percent.
	/// </summary>
	protected override bool canActive()
	{
        return Random.NextDouble() <= _percent;
	}
	#endregion
}

}
