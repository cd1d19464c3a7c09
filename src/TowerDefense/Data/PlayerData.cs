/*
 * One side of a match as exchanged with the server. FromSFFObject reads the id, order, HP, coin,
 * attacker flag and tower specs. It reads the minion, spawn-time and item lists only when their
 * keys exist, and takes name, rank and a third-party id from a nested userInfo object. ToSFSObject
 * sends back the order, HP, coin and attacker flag.
 */
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using UnityEngine;

namespace TowerDefense.Data
{
	public class PlayerData : BaseData
	{
		public int PlayerId;
		public int PlayerOrder;
		public int HP;
		public int Coin;
        public bool IsAttackPlayer;
        public int rank;
        public string username;
        public string fbId;

		public List<TowerSpecification> TowerDatas;

		public List<int> ListMinions;
		public List<float> spawnTimes;
		public List<int> ListItems;

		public PlayerData() {}

		public PlayerData(ISFSObject data) : base(data) {}

		public override ISFSObject ToSFSObject ()
		{
			var data = new SFSObject();
			data.PutInt(ParamId.playerOrder, PlayerOrder);
		    data.PutInt(ParamId.hp, HP);
		    data.PutFloat(ParamId.coin, Coin);
		    data.PutBool(ParamId.isAttackPlayer, IsAttackPlayer);

		    return data;
		}

		public override void FromSFFObject (ISFSObject obj)
		{
			PlayerId = obj.GetInt(ParamId.playerId);
		    PlayerOrder = obj.GetInt(ParamId.playerOrder);
		    HP = obj.GetInt(ParamId.hp);
		    Coin = obj.GetInt(ParamId.coin);
		    IsAttackPlayer = obj.GetBool(ParamId.isAttackPlayer);
			TowerDatas = GetArrayObject<TowerSpecification>(obj.GetSFSArray(ParamId.towerSpec));
			// A list whose key is absent keeps its previous value, which is null on a fresh
			// object.
			if (obj.ContainsKey(ParamId.minions))
				ListMinions = new List<int>(obj.GetIntArray(ParamId.minions));

			if (obj.ContainsKey(ParamId.spawn))
				spawnTimes = new List<float>(obj.GetFloatArray(ParamId.spawn));

			if (obj.ContainsKey(ParamId.itemType))
				ListItems = new List<int>(obj.GetIntArray(ParamId.itemType));

            // rank is -1 when userInfo is absent. In that case username and fbId keep whatever
            // they held before.
            rank = -1;
            if (obj.ContainsKey(ParamId.userInfo))
            {
                var userData = obj.GetSFSObject(ParamId.userInfo);
                username = userData.GetUtfString(ParamId.username);
                rank = userData.GetInt(ParamId.pvpRank);
                fbId = "";
                int thirdPartyType = userData.GetInt(ParamId.thirdPartyType);
                // fbId is filled only when thirdPartyType is 2. Any other type leaves it as the
                // empty string set above.
                if (thirdPartyType == 2)
                {
                    fbId = userData.GetUtfString(ParamId.thirdPartyId);
                }
            }
        }
    }
}
