/*
 * Handles an attack request: a negative id switches auto-attack on or off, while a non-negative id
 * orders one targeted attack, and only for a player allowed to attack.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;

namespace tdpvp.handler.request
{
	public class AttackCommandHandler:BaseClientRequestHandler
	{
		public AttackCommandHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			int id = data.GetInt ("id");

			if(!player.isAttackPlayer())
				return;

			// Switching auto-attack on also attacks at once, and only this toggle path sends the
			// empty ATTACK_CMD reply.
			if (id < 0) {
				if (player.isAutoAttackCommand ()) {
					player.setAutoAttackCommand (false);
				} else {
					player.attack ();
					player.setAutoAttackCommand (true);
				}
                tdpvp.util.Sender.send(new tdpvp.util.SendData(tdpvp.util.Command.ATTACK_CMD, new Sfs2X.Entities.Data.SFSObject()));
			} else {
				if (!player.isAutoAttackCommand ()) {
					player.attack (id);
				}
			}
		}
	}
}
