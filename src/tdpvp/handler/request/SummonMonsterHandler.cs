/*
 * Receives the summon-monster request; the handler body is empty, so the request has no effect
 * here.
 */
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.manager.map;
using tdpvp.manager.wave;
using tdpvp.util;
using UnityEngine;

namespace tdpvp.handler.request
{
	public class SummonMonsterHandler:BaseClientRequestHandler
	{
		public SummonMonsterHandler(string eventName,BaseBattle extension):base(eventName,extension)
		{
		}

		public override void handleClientRequest (Player player, ISFSObject data)
		{
		}
	}
}
