/*
 * Drives the game client through PvP matches, the friend list, challenges, rankings, class select
 * and the room lobby, against the game server that each GameWorld hosts. Each test builds its own
 * GameWorld, logs in either as a guest or by name and password through LogIn, and then clicks
 * buttons or calls the network handlers directly, waiting on RunUntil or Reach for the answers.
 * OtherPlayer is a second SmartFox connection whose events are pumped by a frame ticker, so the
 * server sees two sessions and can pair, invite or challenge them. Static ShareData fields that a
 * test sets are cleared in finally blocks so later tests start without them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>PvP, friends and challenges, ranking, class select and room lobby.</summary>
public class PvpAndSocialTests
{
    /// <summary>Another player on another device: a bare client of the game server that readies when a match waits.</summary>
    sealed class OtherPlayer : IDisposable
    {
        /// <summary>
        /// Every extension command this client receives, in arrival order; tests check it to see
        /// what the server sent the other side.
        /// </summary>
        public readonly List<string> Heard = new List<string>();
        readonly string name;
        SmartFox client;
        /// <summary>
        /// Set by Dispose so the frame ticker stops calling ProcessEvents on a client that has been
        /// disconnected.
        /// </summary>
        bool done;

        /// <summary>
        /// Connects at once, and registers a ticker that pumps this client's event queue each
        /// frame; without it no SmartFox listener below would ever run.
        /// </summary>
        public OtherPlayer(Servers.GameServer server, string name)
        {
            this.name = name;
            Connect(server.Address);
            FrameLoop.AddTicker(() => { if (!done) client.ProcessEvents(); });
        }

        void Connect(string address)
        {
            // A reconnect drops the previous connection first, so only one session per OtherPlayer
            // stays open on the server.
            if (client != null) client.Disconnect();
            // The local c is captured by the handlers, so each handler answers on the connection
            // it was registered on even after client is replaced by a later Connect.
            SmartFox c = client = new SmartFox();
            // Logs in as soon as the connection opens, with the fixed password the test accounts
            // use.
            c.AddEventListener(SFSEvent.CONNECTION, e => c.Send(new LoginRequest(name, "secret")));
            c.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e =>
            {
                string cmd = (string)e.Params["cmd"];
                Heard.Add(cmd);
                // On a found competitor the server names the match server address, and the client
                // moves there with a fresh connection and login, as the game client does.
                if (cmd == SFCommand.FOUND_COMPETITOR) Connect(((ISFSObject)e.Params["params"]).GetUtfString(ParamId.gameServerAddress));
                // Readies at once when a match waits, so a match with this player never stalls on
                // its seat.
                if (cmd == SFCommand.GAME_WAITING) Send(SFCommand.PLAYER_READY, new SFSObject());
            });
            // The address must have the form host:port; without a colon, hostPort[1] throws and
            // the constructor fails.
            string[] hostPort = address.Split(':');
            c.Connect(hostPort[0], int.Parse(hostPort[1]));
        }

        /// <summary>
        /// MySelf is set only once the login has been accepted, so this is false while connecting.
        /// </summary>
        public bool LoggedIn { get { return client.MySelf != null; } }

        public void Send(string cmd, ISFSObject data)
        {
            // The request targets the last joined room, which after a match move is the match room
            // on the new server.
            client.Send(new ExtensionRequest(cmd, data, client.LastJoinedRoom));
        }

        public void Dispose()
        {
            // done is set before the disconnect so the ticker does not pump the client while it
            // closes.
            done = true;
            client.Disconnect();
        }
    }

    /// <summary>
    /// Logs in by name against this world's game server: it waits for the play button to get its
    /// handler, which shows the login scene has started, then points the host field at the server
    /// before filling in the credentials.
    /// </summary>
    static void LogIn(GameWorld world, string name)
    {
        Assert.True(world.Reach("Login"));
        Assert.True(world.RunUntil(() => LoginScene.Instance.AccPlayBtn.onClick.Count > 0));
        LoginScene.Instance.DefaultHostLbl.text = world.GameServer.Address;
        // Applies the host label just set, so the login goes to world.GameServer rather than the
        // default host.
        LoginScene.Instance.OnUserChangeIP();
        LoginScene.Instance.UserNameLbl.text = name;
        LoginScene.Instance.PasswordLbl.text = "secret";
        world.Click("AccPlayBtn");
        Assert.True(world.Reach("Main"));
    }

    static T Top<T>() where T : BaseDialog
    {
        // Null when the top dialog is of another type, so callers can poll it inside RunUntil.
        return DialogManager.Instance.GetTopDialog() as T;
    }

    /// <summary>
    /// Starts a second player and waits for the server to accept its login, so a challenge sent
    /// next finds that player online.
    /// </summary>
    static OtherPlayer Online(GameWorld world, string name)
    {
        var other = new OtherPlayer(world.GameServer, name);
        Assert.True(world.RunUntil(() => other.LoggedIn));
        return other;
    }

    /// <summary>
    /// Builds a one-key request payload, used here for the invitee name of a challenge.
    /// </summary>
    static ISFSObject Named(string key, string name)
    {
        ISFSObject data = new SFSObject();
        data.PutUtfString(key, name);
        return data;
    }

    /// <summary>The rival challenges tester; the notification shows with its accept button wired.</summary>
    static ChallengeNotification ChallengedBy(GameWorld world, OtherPlayer rival)
    {
        // The invite is sent from the rival's own session, so the server relays it to the tester's
        // client like a challenge from another device.
        rival.Send(SFCommand.JOIN_ROOM_TYPE_BY_INVITE, Named(ParamId.inviteename, "tester"));
        ChallengeNotification note = DontDestroy.Instance.challengeNotification;
        // The accept button gets its handler only once the notification has been filled, so
        // waiting on it waits for the challenge to arrive.
        Assert.True(world.RunUntil(() => note.acceptBtn.onClick.Count > 0));
        return note;
    }

    [Fact]
    public void ARoomOfTheListIsPlayedOnTheMatchServerToTheEndDialog()
    {
        using (var world = new GameWorld())
        {
            LogIn(world, "tester");
            world.Click("PVPBtn");
            GameObject rooms = MainScene.Instance.RoomItemHolder;
            // Two rooms are listed; the first one is the one joined.
            Assert.True(world.RunUntil(() => rooms.transform.childCount == 2));
            rooms.transform.GetChild(0).gameObject.SendMessage("OnClick");
            Assert.True(world.Reach("PrePvp"));
            // The competitor is found: the client moves to the match address and waits there with him.
            Assert.True(world.RunUntil(() => ShareData.CompetitorData != null));
            // The client's host and port now point at the match server rather than the game server
            // it logged into.
            Assert.Equal(world.GameServer.MatchAddress, NetworkConnector.Instance.DefaultHost + ":" + NetworkConnector.Instance.DefaultTcpPort);
            Assert.Equal("rival", ShareData.CompetitorData.username);
            // The tester is the defender, so ready carries a hero and no minions.
            Assert.False(ShareData.MyData.IsAttackPlayer);
            // OnReady reads the panels' slots and hero toggles, scene children that placeholders lack: ready goes
            // through the pre-match handler with the hero the defense panel picks, the first idle one of the class.
            int hero = ShareData.MyUserInfo.ListHeroInfo[ShareData.MyClass - 1].First(h => h.GetTrainingState() == BaseData.TrainingState.IDLE).heroId;
            PrePvpNetworkHandler.Instance.Ready(ShareData.MyClass, hero, new int[0]);
            Assert.True(world.Reach("Campaign"));
            Servers.GameServer.Match match = world.GameServer.Matches.Single();
            Assert.Equal(hero, match.Seats[0].HeroId);
            // The server has already taken the fee when the match starts: the account holds 90
            // gems.
            Assert.Equal(90, (int)world.Accounts.ByName("tester").Info["userGems"]);
            // The server's battle starts (the gold mines come first) and builds the tower asked for.
            Assert.True(world.RunUntil(() => CampaignScene.Instance.ListTower.ContainsKey(1)));
            CampaignScene.Instance.gameAdapter.BuildTower(ShareData.MyData.TowerDatas[0].towerType, new Vector3(4, 6.5f, 0));
            Assert.True(world.RunUntil(() => UnityEngine.Object.FindObjectsOfType<TowerDefense.Unit.BaseTower>().Any(t => t.TowerData.Type == 1)));
            // The tower is checked on the server's battle model as well as the client's scene, so
            // the build really went through the server.
            Assert.Contains(match.Battle.getPlayer(1).getAllTower(), t => t.type == 1);
            world.Click("SettingBtn");
            // SurrenderBtn is clickable only after the settings dialog has wired its buttons,
            // hence the wait on buttons[0].
            Assert.True(world.RunUntil(() => Top<SettingDialog>() != null && Top<SettingDialog>().buttons[0].onClick.Count > 0));
            world.Click("SurrenderBtn");
            Assert.True(world.RunUntil(() => Top<EndgameDialog>() != null));
            // The loser keeps nothing of his fee and loses elo; the winner takes both fees.
            Assert.Equal(90, ShareData.MyUserInfo.gems);
            Assert.Equal(1084, ShareData.MyUserInfo.elo);
            Assert.Equal(110, (int)world.Accounts.ByName("rival").Info["userGems"]);
            // The finished match is removed from the server.
            Assert.Empty(world.GameServer.Matches);
            world.Click("ContinueBtn");
            Assert.True(world.Reach("Main"));
        }
    }

    [Fact]
    public void AnAttackerReadiesItsMinionsAndSummonsThemThroughTheServer()
    {
        using (var world = new GameWorld())
        {
            // Set on the server account before login, so the login data carries five PvP battles;
            // this is what makes the tester an attacker below.
            world.Accounts.ByName("tester").Info["totalPvPBattle"] = 5;
            LogIn(world, "tester");
            // The room is set directly and the PrePvp scene loaded without going through the room
            // list.
            ShareData.CurrentRoomPvP = new WSRoomData.Data { roomType = 1, fee = 10 };
            SceneManager.LoadScene("PrePvp");
            Assert.True(world.RunUntil(() => ShareData.MyData != null && ShareData.MyData.IsAttackPlayer));
            // As above, ready goes through the handler, with the first minion the attack panel offers.
            int minion = ShareData.MyUserInfo.ListMinionsData[0][0].soldierSpec.soliderSpecId;
            PrePvpNetworkHandler.Instance.Ready(ShareData.MyClass, 0, new[] { minion });
            Assert.True(world.Reach("Campaign"));
            Servers.GameServer.Seat seat = world.GameServer.Matches.Single().Seats[0];
            // The seat holds no hero (0) and exactly the one minion sent with ready.
            Assert.Equal(new[] { 0, 2101 }, new[] { seat.HeroId }.Concat(seat.Minions));
            Assert.True(world.RunUntil(() => CampaignScene.Instance.ListTower.ContainsKey(1)));
            // The action button, which summons minions, shows only for an attacker.
            Assert.True(CampaignScene.Instance.ActionBtn.gameObject.activeSelf);
            // A summoned minion counts down its spawn time.
            var heard = new List<string>();
            Action<string, LogType> log = (line, type) => heard.Add(line);
            // Debug.Logged sees every log line; the handler is removed in finally so later tests
            // are not fed lines from this one.
            Debug.Logged += log;
            try
            {
                CampaignScene.Instance.gameAdapter.DropCreep(minion, new Vector3(10, 5, 0));
                // The log line is asserted word for word, with its two spaces between the values.
                Assert.True(world.RunUntil(() => heard.Contains("OnSummonMonster 2101  8")));
            }
            finally { Debug.Logged -= log; }
        }
    }

    [Fact]
    public void ARoomBeyondThePlayersRankIsRefusedAndAPlayerWhoGoesBackLeavesNoMatch()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            // UppdateOrAddNewMap is called for every level from 1 to Const.REQUIRE_FINISHED_LEVEL,
            // so the campaign requirement is met and only the rank can lock the room.
            for (int level = 1; level <= Const.REQUIRE_FINISHED_LEVEL; level++) ShareData.MyUserInfo.UppdateOrAddNewMap(1, level, 3);
            world.Click("PVPBtn");
            GameObject rooms = MainScene.Instance.RoomItemHolder;
            Assert.True(world.RunUntil(() => rooms.transform.childCount == 2));
            // The first room shows its lock icon before any click.
            Assert.True(rooms.transform.GetChild(0).GetComponent<SelectRankItem>().lockIcon.gameObject.activeSelf);
            rooms.transform.GetChild(0).gameObject.SendMessage("OnClick");
            // The refusal is a toast on the client, with no scene change.
            Assert.Equal("Toast.NotEnoughRankToJoin", world.Toasts.Last());
            // The server refuses it too, to a client that asks all the same.
            PrePvpNetworkHandler.Instance.SelectRoom(1);
            // RunUntil with a limit of 100 returns false here: no match was created in that time.
            Assert.False(world.RunUntil(() => world.GameServer.Matches.Any(), 100));

            // The rank is raised on both sides: the client checks it before asking and the server
            // checks it again.
            ShareData.MyUserInfo.pvpRank = 1;
            world.Accounts.ByToken(ShareData.Token).Info["pvpRank"] = 1;
            rooms.transform.GetChild(0).gameObject.SendMessage("OnClick");
            Assert.True(world.Reach("PrePvp"));
            Assert.True(world.RunUntil(() => world.GameServer.Matches.Any()));
            world.Click("BackBtn");
            Assert.True(world.Reach("Main"));
            // Going back from PrePvp makes the server drop the waiting match.
            Assert.True(world.RunUntil(() => !world.GameServer.Matches.Any()));
        }
    }

    /// <summary>tester's friend list, open on the friends tab once his one friend shows.</summary>
    static FriendListDialog FriendList(GameWorld world)
    {
        LogIn(world, "tester");
        world.Click("FriendsBtn");
        FriendListDialog dialog = Top<FriendListDialog>();
        // Without one group the two tabs would both stay on, and the tab clicks below would not
        // switch between them.
        dialog.allFriendToggle.group = dialog.friendRequestToggle.group = 1; // the two tabs, one toggle group as the dialog's prefab sets them
        world.Click("allFriendToggle");
        // The friends tab is filled from the server, so the dialog is returned only after the
        // friend row exists.
        Assert.True(world.RunUntil(() => dialog.friendHolder.transform.childCount == 1));
        return dialog;
    }

    [Fact]
    public void TheFriendListShowsFriendsAndRequestsAndKeepsWhatThePlayerAnswers()
    {
        using (var world = new GameWorld())
        {
            FriendListDialog dialog = FriendList(world);
            FriendItem friend = dialog.friendHolder.GetComponentInChildren<FriendItem>();
            Assert.Equal("rival", friend.userName.text);
            // The friend has no session on the server, so the online marker is off.
            Assert.False(friend.onlineStatus.isEnabled);
            // nova asked to be a friend: her request is accepted from the requests tab.
            world.Click("friendRequestToggle");
            Assert.Equal(1, dialog.requestHolder.transform.childCount);
            FriendItem request = dialog.requestHolder.GetComponentInChildren<FriendItem>();
            Assert.Equal("nova", request.userName.text);
            request.acceptBtn.SendMessage("OnClick");
            // Accepting moves the requester into the in-relationship list, which goes from one
            // friend to two.
            Assert.True(world.RunUntil(() => ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP].Count == 2));
            Assert.Equal("Toast.BeingFriendWith nova", world.Toasts.Last());
            Assert.Equal(0, dialog.requestHolder.transform.childCount);
            // ace is asked by name; the request shows as asked.
            dialog.inviteInput.value = "ace";
            world.Click("inviteBtn");
            Assert.True(world.RunUntil(() => world.Toasts.Last() == "Toast.SendInviteSuccess !!!"));
            // The invite does not refresh the list, so it is fetched again to show the sent
            // request.
            MyNetworkHandler.Instance.GetFriendList();
            Assert.True(world.RunUntil(() => dialog.requestHolder.transform.childCount == 1));
            // A cancel button marks the row as a request sent by the tester rather than one
            // received.
            Assert.True(dialog.requestHolder.GetComponentInChildren<FriendItem>().cancelBtn.gameObject.activeSelf);
            // The search shows the friends whose names hold the text.
            world.Click("allFriendToggle");
            dialog.searchInput.value = "NOV";
            world.Click("searchBtn");
            // The search is case-insensitive: NOV matches nova only.
            Assert.Equal(new[] { "nova" }, dialog.friendHolder.GetComponentsInChildren<FriendItem>().Select(f => f.userName.text));
        }
    }

    [Fact]
    public void ARequestCancelledOnARowThatShowedAnotherRequestLeavesThatOneWaiting()
    {
        using (var world = new GameWorld())
        {
            FriendListDialog dialog = FriendList(world);
            world.Click("friendRequestToggle");
            // Before the invite, the only request row shows nova.
            Assert.Equal("nova", dialog.requestHolder.GetComponentInChildren<FriendItem>().userName.text);
            // ace is asked while nova's request waits: the row that showed nova now shows the request to ace.
            dialog.inviteInput.value = "ace";
            world.Click("inviteBtn");
            Assert.True(world.RunUntil(() => world.Toasts.Contains("Toast.SendInviteSuccess !!!")));
            MyNetworkHandler.Instance.GetFriendList();
            Assert.True(world.RunUntil(() => dialog.requestHolder.transform.childCount == 2));
            // After the refresh the request to ace is the first row.
            FriendItem asked = dialog.requestHolder.transform.GetChild(0).GetComponent<FriendItem>();
            Assert.Equal("ace", asked.userName.text);
            asked.cancelBtn.SendMessage("OnClick");
            // The waiting panel closes once the server has answered the cancel.
            Assert.True(world.RunUntil(() => !DontDestroy.Instance.WatingPanel.gameObject.activeSelf));
            MyNetworkHandler.Instance.GetFriendList();
            Assert.True(world.RunUntil(() => dialog.requestHolder.transform.childCount == 1));
            // Thirty more frames let any late update reach the rows before the remaining one is
            // checked.
            world.Frames(30);
            Assert.Equal(new[] { "nova" }, dialog.requestHolder.GetComponentsInChildren<FriendItem>().Select(f => f.userName.text));
        }
    }

    [Fact]
    public void AnUnknownNameIsRefusedAndFacebookFriendsWhoPlayBecomeFriends()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            // ShareData.ListFBFriends is static, so the entry is removed in finally to keep it out
            // of other tests.
            ShareData.ListFBFriends.Add(new FBFriend { UserName = "Ace", FBId = "100000000000077" });
            try
            {
                world.Click("FriendsBtn");
                List<FriendInfoData> friends = ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP];
                Assert.True(world.RunUntil(() => friends.Count == 1));
                // The friend added is the server account named ace, in lower case, not the
                // Facebook name as given.
                Assert.Equal("ace", friends[0].username);
            }
            finally { ShareData.ListFBFriends.Clear(); }
            world.Click("inviteBtn");
            // An empty name is refused by the client at once, with no request and no wait.
            Assert.Equal("Toast.InviteNameCantNull", world.Toasts.Last());
            Top<FriendListDialog>().inviteInput.value = "nobody";
            world.Click("inviteBtn");
            // An unknown name goes to the server, which answers with the error toast.
            Assert.True(world.RunUntil(() => world.Toasts.Last() == "Error.UserNotFound"));
        }
    }

    [Fact]
    public void LinkingFacebookFromTheFriendListLogsInAgainWithIt()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Servers.Account account = world.Accounts.ByToken(ShareData.Token);
            world.Click("FriendsBtn");
            // The social invite button is clicked only once the dialog has wired its handler.
            Assert.True(world.RunUntil(() => Top<FriendListDialog>() != null && Top<FriendListDialog>().inviteSocialFriend.onClick.Count > 0));
            world.Click("inviteSocialFriend");
            Assert.True(world.RunUntil(() => Top<SimpleDialog>() != null));
            // Confirming the dialog links Facebook, which logs out to Login and then back in to
            // Main.
            world.Click("OkayBtn");
            Assert.True(world.Reach("Login"));
            Assert.True(world.Reach("Main"));
            Assert.Equal(2, GameProgress.Instance.LastLoginType);
            Assert.Equal(2, account.SocialType);
            // The login returns to the same account id, now with a social type set.
            Assert.Equal(account.Id, ShareData.MyUserInfo.userId);
        }
    }

    [Fact]
    public void AChallengeFromAFriendIsAcceptedAndBothMeetOnTheMatchServer()
    {
        using (var world = new GameWorld())
        {
            LogIn(world, "tester");
            using (OtherPlayer rival = Online(world, "rival"))
            {
                ChallengeNotification note = ChallengedBy(world, rival);
                // The notification shows with its accept button visible, as the one challenged
                // sees it.
                Assert.True(note.gameObject.activeSelf && note.acceptBtn.gameObject.activeSelf);
                world.Click("acceptBtn");
                // Both go to the match address; the one challenged takes the fee and time of the game-waiting data.
                Assert.True(world.Reach("PrePvp"));
                try { Assert.True(world.RunUntil(() => ShareData.CurrentRoomPvP != null)); }
                // OnGameWaiting stops next, at the room info's children, and leaves that data (a new process starts without it).
                finally { ShareData.challengeData = null; }
                // The challenged side's room carries a fee of 10 and a play time of 300.
                Assert.Equal(new[] { 10, 300 }, new[] { ShareData.CurrentRoomPvP.fee, ShareData.CurrentRoomPvP.playTime });
                Assert.Equal(world.GameServer.MatchAddress, NetworkConnector.Instance.DefaultHost + ":" + NetworkConnector.Instance.DefaultTcpPort);
                Servers.GameServer.Match match = world.GameServer.Matches.Single();
                // The match is marked as a challenge and both seats have a session, so both
                // players reached the match server.
                Assert.True(match.Challenge && match.Seats.All(s => s.Session != null));
                // The rival got the game-waiting command, which OtherPlayer answers with ready.
                Assert.Contains(SFCommand.GAME_WAITING, rival.Heard);
            }
        }
    }

    [Fact]
    public void OfTwoChallengesOnlyTheOneShownIsAccepted()
    {
        using (var world = new GameWorld())
        {
            LogIn(world, "tester");
            using (OtherPlayer rival = Online(world, "rival"))
            using (OtherPlayer ace = Online(world, "ace"))
            {
                ChallengedBy(world, rival);
                ace.Send(SFCommand.JOIN_ROOM_TYPE_BY_INVITE, Named(ParamId.inviteename, "tester"));
                // The server has answered ace's invite; the thirty frames after it let the second
                // notification reach the client.
                Assert.True(world.RunUntil(() => ace.Heard.Contains(SFCommand.JOIN_ROOM_TYPE_BY_INVITE)));
                world.Frames(30);
                world.Click("acceptBtn");
                Assert.True(world.Reach("PrePvp"));
                try { Assert.True(world.RunUntil(() => ShareData.CurrentRoomPvP != null)); }
                finally { ShareData.challengeData = null; }
                // The accept reaches ace, whose invite arrived second: ace is the one sent on to a
                // match.
                Assert.Contains(SFCommand.FOUND_COMPETITOR, ace.Heard);
                // No offline error shows, so the accept did not go to a player who had left.
                Assert.DoesNotContain("Error.PlayerOffline", world.Toasts);
            }
        }
    }

    [Fact]
    public void ADeclinedChallengeLeavesBothInTheLobbyAndAnOfflinePlayerCannotBeChallenged()
    {
        using (var world = new GameWorld())
        {
            LogIn(world, "tester");
            using (OtherPlayer rival = Online(world, "rival"))
            {
                ChallengeNotification note = ChallengedBy(world, rival);
                world.Click("closeBtn");
                // Closing the notification declines the challenge.
                Assert.True(world.RunUntil(() => !note.gameObject.activeSelf));
                // Sixty frames give a wrongly started match time to move the client before the
                // checks.
                world.Frames(60);
                Assert.Equal("Main", world.Scene);
                Assert.Empty(world.GameServer.Matches);
                Assert.DoesNotContain(SFCommand.FOUND_COMPETITOR, rival.Heard);
            }
            // nova has no connected client, so the server refuses the challenge as offline.
            MyNetworkHandler.Instance.Challenge("nova");
            Assert.True(world.RunUntil(() => world.Toasts.Contains("Error.PlayerOffline")));
        }
    }

    [Fact]
    public void TheRankingsListsAndSeasonArriveAndAPlayerOfTheListIsChallenged()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            world.Click("RankingBtn");
            Assert.True(world.Reach("Ranking"));
            // The tabs' contents are blank placeholders without their panels: the lists come as the panels ask for them.
            WebAPIConfig api = Singleton<WebAPIConfig>.Instance;
            WSTopPlayerData top = null, tier = null;
            WSSeason season = null;
            // The three web calls run in parallel; each callback stores its answer, and the test
            // waits until all three have arrived.
            api.GetTopPlayer(ShareData.Token, d => top = d);
            api.GetTopPlayerTier(ShareData.Token, ShareData.MyUserInfo.pvpRank, ShareData.MyUserInfo.tier, d => tier = d);
            api.GetSeason(s => season = s);
            Assert.True(world.RunUntil(() => top != null && tier != null && season != null));
            // The guest account comes last in the top list, at rank five.
            Assert.Equal(new[] { "ace", "rival", "tester", "nova", ShareData.Username }, top.data.topRank.Select(r => r.username));
            Assert.Equal(5, top.data.myRank.ranking);
            // My tier: nova still plays her rank battles (one won, one lost), the others are ranked.
            Assert.Equal(new[] { "rival", "tester", "nova", ShareData.Username }, tier.data.topRank.Select(r => r.username));
            // Only nova has rank battles still to play, and her row shows that count as 3.
            Assert.Equal(new[] { 0, 0, 3, 0 }, tier.data.topRank.Select(r => r.requireRankBattles));
            // rankBattles arrives as a string.
            Assert.Equal("10", tier.data.topRank[2].rankBattles);
            Assert.Equal("Season 1", season.data.Single().name);
            // A player of the list is challenged from the popup.
            using (OtherPlayer rival = Online(world, "rival"))
            {
                foreach (Component shown in new Component[] { Ranking.instance.invitePopup, DontDestroy.Instance.challengeNotification }) shown.gameObject.SetActive(false); // hidden until shown, as the scenes start them
                Ranking.instance.ShowInvitePopup("rival", Vector3.zero);
                world.Click("challengeBtn");
                // The challenge reaches the rival's client as an invite-receive command.
                Assert.True(world.RunUntil(() => rival.Heard.Contains(SFCommand.JOIN_ROOM_TYPE_BY_INVITE_RECEIVE)));
                ChallengeNotification note = DontDestroy.Instance.challengeNotification;
                // The challenger's notification shows the waiting text with the accept button
                // hidden, since there is nothing for the challenger to accept.
                Assert.True(world.RunUntil(() => note.mainMessage.text == "UI.WaitingInviter"));
                Assert.True(note.gameObject.activeSelf);
                Assert.False(note.acceptBtn.gameObject.activeSelf);
            }
        }
    }

    [Fact]
    public void TheClassSelectGoesOnWithTheClassChosenAndTheLobbyGoesToTheBattleOfARoomJoined()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            SceneManager.LoadScene("ClassSelect");
            Assert.True(world.Reach("ClassSelect"));
            // Two frames let the scene's Start run before its buttons are clicked.
            world.Frames(2);
            // The class stats stop at once: SetPoint walks the stat grids' children, which blank placeholders lack.
            world.Click("HumanBtn");
            Assert.True(world.Reach("Main"));

            SceneManager.LoadScene("Lobby");
            Assert.True(world.Reach("Lobby"));
            world.Frames(2);
            // The room is joined with a plain SmartFox request, not through any scene button;
            // joining the room sends the client to the Campaign scene.
            NetworkConnector.Instance.SfsServices.Send(new JoinRoomRequest("Lobby"));
            Assert.True(world.Reach("Campaign"));
            // The lobby room is the last one joined on the connection.
            Assert.Equal("Lobby", NetworkConnector.Instance.SfsServices.LastJoinedRoom.Name);
        }
    }
}
