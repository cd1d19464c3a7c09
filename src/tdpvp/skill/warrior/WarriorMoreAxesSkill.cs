/*
 * A passive warrior skill that adds the same flat and percentage bonus to attack and max attack
 * under this skill's name.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;

namespace tdpvp.skill.warrior
{
public class WarriorMoreAxesSkill : BaseSkill
{
	private int _damage;
	private float _percent;

	/// <summary>
	/// Both start at 0, so a key missing from the config leaves that part of the bonus at zero.
	/// </summary>
	public WarriorMoreAxesSkill (BaseEntity container) : base(container) {
        _damage = 0;
        _percent = 0;
    }

	#region implemented abstract members of BaseSkill
	public override void getAttributes(ISFSObject obj)
	{
        // Each key is read only if present, so a config may give a flat bonus, a percentage, or
        // both.
        if (obj.ContainsKey("damage"))
        {
            _damage = obj.GetInt("damage");
        }
        if (obj.ContainsKey("percent"))
        {
            _percent = obj.GetFloat("percent");
        }
	}

	public override void onEnable ()
	{
		_baseEntity.addBonus (BonusStats.BONUS_ATK, getName (), new BonusStats (_damage, _percent));
        _baseEntity.addBonus(BonusStats.BONUS_MAX_ATK, getName(), new BonusStats(_damage, _percent));
    }
	#endregion
}
}
