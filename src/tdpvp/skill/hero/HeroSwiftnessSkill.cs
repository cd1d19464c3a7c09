/*
 * Passive hero skill that, at init, adds a speed bonus to the hero keyed by the skill's name,
 * using the configured percent.
 */
namespace tdpvp.skill.hero
{
	using tdpvp.entity;

	using ISFSObject = Sfs2X.Entities.Data.ISFSObject;

	public class HeroSwiftnessSkill : BaseSkill
	{
		private float _percent;
		public HeroSwiftnessSkill(BaseEntity container)
			: base(container)
		{
		}

		public override void getAttributes(ISFSObject obj)
		{
			_percent = obj.GetFloat("percent");
		}

		public override void init()
		{
			_baseEntity.addBonus(BonusStats.BONUS_SPEED, getName(), new BonusStats(0, _percent));
		}
	}
}
