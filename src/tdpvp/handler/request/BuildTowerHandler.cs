/*
 * Builds a tower for the requesting player: the map snaps the client's x and y to a build point
 * for the player's order, and the request is dropped when no point is returned.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
	public class BuildTowerHandler:BaseClientRequestHandler
	{
		public BuildTowerHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject param)
		{
			BaseBattle battle = (BaseBattle)getParentExtension ();
			tdpvp.manager.map.MapInfo mapInfo = battle.getMapInfo ();
            int type = param.GetInt("towerType");
			float x = SFSUtils.getFloat (param, "x");
			float y = SFSUtils.getFloat (param, "y");
			tdpvp.util.Vector2 pos = new tdpvp.util.Vector2 (x, y);
            tdpvp.util.Vector2 buildPoint = mapInfo.getBuildPoint(pos, player.getOrder());
			if (buildPoint == null) {
				return;
			}

            BaseTower tower = player.buildTower(type, buildPoint);
		}


	}
}
