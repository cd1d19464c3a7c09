/*
 * Passes a defend request straight to the player; the payload is not read.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
	public class DefendCommandHandler:BaseClientRequestHandler
	{
		public DefendCommandHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			player.defend ();
		}
	}
}
