/*
 * Moves one of the player's heroes toward a point sent by the client; the hero is looked up by id
 * among the player's own heroes, and an id that finds no hero is ignored.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.solider;

namespace tdpvp.handler.request
{
	public class MoveHeroCommandHandler:BaseClientRequestHandler
	{
		public MoveHeroCommandHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			BaseBattle battle = (BaseBattle)getParentExtension ();
			float x = SFSUtils.getFloat (data, "x");
			float y = SFSUtils.getFloat (data, "y");
            tdpvp.util.Vector2 pos = new tdpvp.util.Vector2(x, y);
			int id = data.GetInt ("id");

			BaseHeroSolider hero = player.getHero (id);
			if (hero != null) {
				hero.commandMoveTo (pos);
			}
		}
	}
}
