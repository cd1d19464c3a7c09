/*
 * When init runs, gives the hero a lasting range bonus registered under this skill's name, with a
 * BonusStats built from 0 and the configured percent. getAttributes must supply the percent before
 * that.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.http;
using tdpvp.manager.entity;
using tdpvp.manager.map;
using tdpvp.manager.network;
using tdpvp.util;
using tdpvp.util.events;

namespace tdpvp.skill.hero
{
    public class HeroPrecisionSkill : BaseSkill
    {
		private float _percent;

		public HeroPrecisionSkill(BaseEntity container) : base (container)
        {
			
        }
        
		public override void getAttributes (ISFSObject obj)
        {
			_percent = obj.GetFloat ("percent");
        }
        
		public override void init ()
		{
			_baseEntity.addBonus(BonusStats.BONUS_RANGE, getName(), new BonusStats(0, _percent));
		}
	}
}
