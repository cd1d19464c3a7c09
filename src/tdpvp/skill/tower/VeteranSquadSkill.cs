/*
 * A passive tower skill that shortens soldier spawning by a flat amount. It also raises the armor
 * and resistance of the tower's soldier specification by one percentage.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
public class VeteranSquadSkill : BaseSkill
{
    private float _decrease;
    private float _armorPercent;

	public VeteranSquadSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
	public override void getAttributes (ISFSObject obj)
	{
        _decrease = obj.GetFloat ("decrease");
        _armorPercent = obj.GetFloat("armorPercent");
	}

	public override void onEnable ()
	{
        // The flat value is negated: decrease 2 becomes -2 on the spawn-soldiers stat. The casts
        // that follow throw if the owner is not a BaseTower.
        _baseEntity.addBonus (BonusStats.BONUS_SPAWN_SOLIDERS, getName (), new BonusStats (-_decrease, 0));
        ((BaseTower)_baseEntity).bonusSoliderSpec(BonusStats.BONUS_ARMOR, 0, _armorPercent);
        ((BaseTower)_baseEntity).bonusSoliderSpec(BonusStats.BONUS_RESIS, 0, _armorPercent);
    }
	#endregion
}
}
