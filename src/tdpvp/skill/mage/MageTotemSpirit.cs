/*
 * Totem variant that, instead of its parent's effect, silences every other entity in range for the
 * affect duration, by overriding affectEnemies.
 */
namespace tdpvp.skill.mage
{
	using System.Collections.Generic;
	using tdpvp.entity;
	using tdpvp.util;

	public class MageTotemSpirit : MageTotemWeakness
	{
		/// <summary>
		/// The base class receives 0 for its last argument, since this variant does not use that
		/// value.
		/// </summary>
		public MageTotemSpirit(int playerId, float duration, float range, float affectDuration)
			: base(playerId, duration, range, affectDuration, 0)
		{ }

		protected override void affectEnemies()
		{
			List<BaseEntity> list = _extension.findOtherEntitiesInRange(_range, _position, playerId, true);
			foreach(BaseEntity entity in list)
			{
				entity.addAffect(Affecting.AFFECT_SILENT, _affectDuration);
			}
		}
	}
}
