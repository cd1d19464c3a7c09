/*
 * Tries to use an item at a point chosen by the client and always replies with the item type and
 * position echoed back.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using UnityEngine;

namespace tdpvp.handler.request
{
	public class UseItemHandler:BaseClientRequestHandler
	{
		public UseItemHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
			int type = data.GetInt ("itemType");
			float x = SFSUtils.getFloat (data, "x");
			float y = SFSUtils.getFloat (data, "y");
            tdpvp.util.Vector2 pos = new tdpvp.util.Vector2(x, y);

            tdpvp.util.SendData res = new tdpvp.util.SendData(tdpvp.util.Command.USE_ITEM);
            res.PutInt("itemType", type);
            res.PutFloat("x", pos.x);
            res.PutFloat("y", pos.y);

			// A failed use adds an err key to the same reply instead of dropping it, so the client
			// is told the item could not be used.
			if (!player.useItem (type, pos)) {
                res.PutString("err", "Error.CantUseItem");
			}

            tdpvp.util.Sender.send(res);
		}
	}
}
