/*
 * Timer for free hero packs sent by the server. The remaining time arrives in milliseconds and is
 * stored in seconds, stamped with the local realtime clock at receipt. GetTimeOpenRemain subtracts
 * the time elapsed since that stamp.
 */
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{

	public class FreeItemInfo : BaseData
	{
		public float TimeReceiveMessage;
		public float _timeRemainOpenHeroPack;

		public float TimeRemainOpenHeroPack
		{
			get { return _timeRemainOpenHeroPack; }
			set
			{
				// Example: 90000 ms becomes 90 s. Stamping TimeReceiveMessage here ties each new
				// value to its arrival time.
				_timeRemainOpenHeroPack = value/1000;
				TimeReceiveMessage = Time.realtimeSinceStartup;
			}
		}

		public int numRemainOpenHeroPack;

		public FreeItemInfo(ISFSObject objData) : base(objData)
		{
			
		}

		public override ISFSObject ToSFSObject()
		{
			throw new System.NotImplementedException();
		}

		public override void FromSFFObject (ISFSObject obj)
		{
			TimeRemainOpenHeroPack = obj.GetLong (ParamId.timeOpened);
			numRemainOpenHeroPack = obj.GetInt(ParamId.freePackOpened);
		}

		public float GetTimeOpenRemain()
		{
			// The result falls below zero once the elapsed time exceeds the stored remainder.
			return TimeRemainOpenHeroPack - (Time.realtimeSinceStartup -TimeReceiveMessage);
		}
	}
}
