/*
 * Friend entry decoded from a server ISFSObject. FromSFFObject copies the user id, name, level,
 * PvP rank, elo, friend state, online flag and third-party id into public fields. The state field
 * holds one of the STATE_ constants.
 */
using System;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

public class FriendInfoData : BaseData {
    public int userId;
    public string username;
    public string thirdpartyId;
    public int level;
    public int rank;
    public int tier;
    public int elo;
    public int state;
    public bool isOnline;

    /// <summary>
    /// Possible values of state. Each is also a key of ShareData.listFriends, which starts with one
    /// empty list per state.
    /// </summary>
    public static int STATE_REQUESTING = 1, STATE_WAIT_FOR_ACCEPT = 2, STATE_IN_RELATIONSHIP = 3;

    public FriendInfoData() {}
    public FriendInfoData(ISFSObject data) : base(data) { }

    public override ISFSObject ToSFSObject() {
        throw new NotImplementedException();
    }

    public override void FromSFFObject(ISFSObject obj) {
        userId = obj.GetInt(ParamId.userId);
        username = obj.GetUtfString(ParamId.name);
        level = obj.GetInt(ParamId.level);
        rank = obj.GetInt(ParamId.pvpRank);
        elo = obj.GetInt(ParamId.elo);
        state = obj.GetInt(ParamId.friendState);
        isOnline = obj.GetBool(ParamId.isOnline);
        thirdpartyId = obj.GetUtfString(ParamId.thirdPartyId);
    }
}
