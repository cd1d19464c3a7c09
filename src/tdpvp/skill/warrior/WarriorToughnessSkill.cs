/*
 * Passive hp bonus: hp and percent are read only if present, so either stays 0 otherwise, and
 * enabling registers them as a BONUS_HP bonus keyed by the skill name.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.skill.warrior
{
	public class WarriorToughnessSkill : BaseSkill
	{
		private int _hp;
		private float _percent;

		public WarriorToughnessSkill(BaseEntity container) : base(container)
		{
			_hp = 0;
			_percent = 0;
		}

		public override void getAttributes(ISFSObject obj)
		{
			if(obj.ContainsKey("hp"))
			{
				_hp = obj.GetInt("hp");
			}
			if(obj.ContainsKey("percent"))
			{
				_percent = obj.GetFloat("percent");
			}
		}

		public override void onEnable()
		{
			_baseEntity.addBonus(BonusStats.BONUS_HP, getName(), new BonusStats(_hp, _percent));
		}
	}
}
