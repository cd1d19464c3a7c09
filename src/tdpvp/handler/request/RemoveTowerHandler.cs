/*
 * Removes one of the requesting player's towers by the id sent by the client; the lookup and
 * removal are left to the player.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.entity.solider;
using UnityEngine;

namespace tdpvp.handler.request
{
	public class RemoveTowerHandler:BaseClientRequestHandler
	{
		public RemoveTowerHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject param)
		{
			BaseBattle battle = (BaseBattle)getParentExtension ();

			int id = param.GetInt ("id");
            player.removeTower(id);
		}
	}
}
