/*
 * A passive skill that adds the configured flat armor as a BONUS_ARMOR bonus keyed by the skill
 * name when init runs.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.hero{
	public class HeroBlessedArmor : BaseSkill {
		
		int _armor;

		public HeroBlessedArmor(BaseEntity container) : base(container) {
			
		}
		
		override public void getAttributes (ISFSObject obj){
			_armor = obj.GetInt ("armor");
		}
		
		public override void init () {
			// Uses _armor, so getAttributes must run before init.
			_baseEntity.addBonus(BonusStats.BONUS_ARMOR, getName(), new BonusStats(_armor, 0));
		}
	}
}
