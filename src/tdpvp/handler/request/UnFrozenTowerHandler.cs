/*
 * Unfreezes one of the player's towers, looked up by the id sent by the client.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
    public class UnFrozenTowerHandler : BaseClientRequestHandler
    {
        public UnFrozenTowerHandler(string eventName, BaseBattle extension)
            : base(eventName, extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
            int towerId = data.GetInt("id");

            player.getTower(towerId).unFrozen();
        }
    }
}
