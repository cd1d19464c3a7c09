/*
 * Listens on the SmartFox connection for a room-join event and then switches to the Campaign
 * scene. Pressing Back does nothing.
 */
using UnityEngine;
using Sfs2X.Core;
using TowerDefence.Network;

public class LobbyScene: BaseScene {
    protected override void OnPressBack()
    {
    }

    protected override void Start()
    {
        base.Start();
        NetworkConnector.Instance.SfsServices.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinedRoom);
    }

    public void OnJoinedRoom(BaseEvent evt) {
        MyDebug.Log("OnJoinedRoom");
        ChangeScene("Campaign");
    }
}
