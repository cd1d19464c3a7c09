/*
 * Sets where one of the player's towers camps, using the tower id and the campx and campy values
 * from the request; the update is skipped when no player is given.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using UnityEngine;

namespace tdpvp.handler.request
{
	public class TowerCampChangeHandler:BaseClientRequestHandler
	{
		public TowerCampChangeHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			int towerId = data.GetInt("id");
			float campX = data.GetFloat("campx");
			float campY = data.GetFloat("campy");

			BaseBattle battle = (BaseBattle)getParentExtension ();

			if (player != null) {
				player.setTowerCampPosition (towerId, new tdpvp.util.Vector2(campX, campY));
			}
		}
	}
}
