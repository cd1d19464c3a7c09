/*
 * Ends the battle when a player surrenders, passing the surrendering player to the battle's
 * endGame.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
	public class PlayerSurrenderHandler:BaseClientRequestHandler
	{
		public PlayerSurrenderHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			Battle.endGame (player);
		}
	}
}
