/*
 * Tells the battle that a player has entered the game; neither the player nor the payload is
 * passed on.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
	public class PlayerEnteredGameHandler:BaseClientRequestHandler
	{
		public PlayerEnteredGameHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			Battle.playerEnteredGame ();
		}
	}
}
