/*
 * Tests of the Main scene after a guest login, each built inside a disposable GameWorld that is
 * stepped with RunUntil or Frames and driven by clicking named buttons. Assertions check both the
 * client singletons (ShareData, TimeSync, MainScene, DontDestroy) and the account that
 * world.Accounts holds for the session token, so each client action is matched against the
 * server's state.
 */
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;
using Xunit;

/// <summary>The Main scene after login.</summary>
public class LobbyTests
{
    [Fact]
    public void TheLobbyRegistersForPushSyncsTheClockAndShowsTheGemsTheServerHolds()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Servers.Account account = world.Accounts.ByToken(ShareData.Token);
            // The push token and clock offset are not set at once after login, so frames run until
            // both exist; RunUntil returns false if they never do.
            Assert.True(world.RunUntil(() => account.PushToken != null && account.ClientOffset != null));
            Assert.Equal("push-" + SystemInfo.deviceUniqueIdentifier, account.PushToken);
            Assert.Equal(TimeSync.Instance.Offset, account.ClientOffset);

            // A server clock ten minutes ahead, answering within the frame, gives an offset of ten minutes.
            TimeSync.Instance.GetTimeServer();
            var reply = new Sfs2X.Entities.Data.SFSObject();
            reply.PutDouble(ParamId.gameTime, TimeSync.Instance.GetTimeClient() + 600000);
            TimeSync.Instance.OnGetTimeServer(reply);
            // The reply time is the client time plus 600000 ms, and the range leaves 100 ms below
            // that for time passing between the two clock reads.
            Assert.InRange(TimeSync.Instance.Offset, 599900f, 600000f);

            // The gem button the Main scene holds follows the server's count.
            GemButton gems = new GameObject("GemButton", typeof(UIButton)).AddComponent<GemButton>();
            account.Info["userGems"] = 1250;
            MyNetworkHandler.Instance.UpdateGem();
            // The label shows the server's 1250 with a thousands separator.
            Assert.True(world.RunUntil(() => gems.gemLbl.text == "1,250"));
            Assert.Equal(1250, ShareData.MyUserInfo.gems);
        }
    }

    [Fact]
    public void HelpAndTheLockedPvpModeShowTheirTutorials()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            world.Frames(5);
            Transform[] groups = MainScene.Instance.tutorialPanel.tutorialsGroup;
            // Hiding the panel first means the next assertion shows that helpBtn itself reopened
            // group 0.
            MainScene.Instance.tutorialPanel.gameObject.SetActive(false);
            world.Click("helpBtn");
            Assert.True(groups[0].gameObject.activeInHierarchy);
            // A new player has finished no level, so PvP shows its tutorial instead of the rooms.
            world.Click("PVPBtn");
            Assert.True(groups[2].gameObject.activeInHierarchy);
            // activeSelf checks that group 0 was switched off, not merely hidden by a parent.
            Assert.False(groups[0].gameObject.activeSelf);
            Assert.Equal("Main", world.Scene);
        }
    }

    [Fact]
    public void TheRoomListArrivesAndARoomBeyondThePlayersGemsIsRefused()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            // Every level up to REQUIRE_FINISHED_LEVEL is recorded on map 1 with a value of 3,
            // which unlocks PvP.
            for (int level = 1; level <= Const.REQUIRE_FINISHED_LEVEL; level++) ShareData.MyUserInfo.UppdateOrAddNewMap(1, level, 3);
            ShareData.MyUserInfo.pvpRank = 1;
            world.Accounts.ByToken(ShareData.Token).Info["userGems"] = 5;
            MyNetworkHandler.Instance.UpdateGem();
            Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == 5));
            world.Click("PVPBtn");
            GameObject rooms = MainScene.Instance.RoomItemHolder;
            Assert.True(world.RunUntil(() => rooms.transform.childCount == 2));
            Assert.Equal("Bronze", rooms.GetComponentsInChildren<SelectRankItem>()[0].nameLbl.text);
            rooms.transform.GetChild(0).gameObject.SendMessage("OnClick");
            Assert.Equal("Toast.NotEnoughGemToJoin", world.Toasts[world.Toasts.Count - 1]);
            // The list opened again keeps one handler an item: the tap is refused once.
            int toasts = world.Toasts.Count;
            world.Click("PVPBtn");
            // The waiting panel closing marks the room list as reloaded.
            Assert.True(world.RunUntil(() => !DontDestroy.Instance.WatingPanel.gameObject.activeSelf));
            rooms.transform.GetChild(0).gameObject.SendMessage("OnClick");
            // Exactly one more toast proves a single click handler per item.
            Assert.Equal(toasts + 1, world.Toasts.Count);
            world.Frames(30);
            // Thirty more frames on Main show the refused room loaded no other scene.
            Assert.Equal("Main", world.Scene);
        }
    }
}
