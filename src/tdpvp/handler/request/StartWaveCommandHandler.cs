/*
 * Starts a wave on request and, against an NPC opponent, turns the NPC's finishing time into a
 * coin refund.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using UnityEngine;

namespace tdpvp.handler.request
{
	public class StartWaveCommandHandler:BaseClientRequestHandler
	{
		public StartWaveCommandHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			Player opponent = Battle.getOpponentPlayer (player.getPlayerId ());
			Sfs2X.Entities.Data.ISFSObject res = new Sfs2X.Entities.Data.SFSObject ();

			if (opponent is NPC) {
				float finishingTime = ((NPC)opponent).startWave ();

				if (finishingTime > 0) {
					// The refund grows with finishing time but levels off toward 5000; for
					// example, 70 gives 35/77*1000, about 454.5, which rounds to 455.
					int playerCoinGetBack = (int)Mathf.Round(finishingTime*0.5f/(70f+0.1f*finishingTime)*1000);
					player.setCoin (player.getCoin () + playerCoinGetBack);
					res.PutInt ("coin", playerCoinGetBack);
				}
			}

            // The reply always goes out, and it holds coin only after a refund.
            tdpvp.util.Sender.send(new tdpvp.util.SendData(tdpvp.util.Command.START_WAVE, res));
		}
	}
}
