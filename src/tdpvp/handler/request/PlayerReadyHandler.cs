/*
 * Receives the player-ready request; the handler body is empty, so the request has no effect here.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
	public class PlayerReadyHandler:BaseClientRequestHandler
	{
		public PlayerReadyHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
		}
	}
}
