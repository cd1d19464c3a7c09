/*
 * A passive tower skill that, when enabled, raises its owner's range by a configured percentage.
 */
using tdpvp.entity;
using Sfs2X.Entities.Data;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.skill.tower
{
    public class SteadyHandSkill : BaseSkill
    {
        private float _rangePercent;

        public SteadyHandSkill(BaseEntity container) : base(container) { }

        #region implemented abstract members of BaseSkill
        public override void getAttributes(ISFSObject obj)
        {
            // Prefers "rangePercent" and falls back to "percent". With neither key, _rangePercent
            // keeps its default of 0, and the range bonus has a zero percentage.
            if (obj.ContainsKey("rangePercent"))
            {
                _rangePercent = obj.GetFloat("rangePercent");
            }
            else if (obj.ContainsKey("percent"))
            {
                _rangePercent = obj.GetFloat("percent");
            }
        }
        #endregion

        public override void onEnable()
        {
            // The bonus has no flat part and uses this skill's name.
            _baseEntity.addBonus(BonusStats.BONUS_RANGE, getName(), new BonusStats(0, _rangePercent));
        }
    }
}
