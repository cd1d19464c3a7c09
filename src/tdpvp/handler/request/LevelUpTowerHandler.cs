/*
 * Levels up one of the player's towers, passing the client's tower id, requested level and tower
 * sup level to the player unchanged.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
    public class LevelUpTowerHandler : BaseClientRequestHandler
	{
        public LevelUpTowerHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			int id = data.GetInt ("id");
            int lv = data.GetInt("level");
            int supLevel = data.GetInt("towerSupLevel");

            player.levelUpTower(id, lv, supLevel);
		}
	}
}
