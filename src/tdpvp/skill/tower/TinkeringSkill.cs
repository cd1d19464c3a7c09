/*
 * A passive tower skill that lowers its owner's attack-speed stat by a flat amount read from
 * "decrease".
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
    public class TinkeringSkill : BaseSkill
    {
        private float _decrease;

        public TinkeringSkill (BaseEntity container) : base(container) {}

	#region implemented abstract members of BaseSkill
        public override void getAttributes(ISFSObject obj)
        {
            _decrease = obj.GetFloat("decrease");
        }

        public override void onEnable()
        {
            // The value is negated into the flat part. For example, decrease 0.2 becomes a flat
            // bonus of -0.2 with no percentage.
            _baseEntity.addBonus(BonusStats.BONUS_ATK_SPEED, getName(), new BonusStats(-_decrease, 0));
        }
	#endregion
}
}
