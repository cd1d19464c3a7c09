/*
 * Drives game startup and every login path through a GameWorld harness that runs the Loading and
 * Login scenes against its own web API, game server and account store. Each test builds a fresh
 * world in a using block; the optional configure callback sets the web API's answers before
 * startup begins. Tests wait on RunUntil or Reach, click buttons by object name, then check
 * toasts, scene names and shared static state such as ShareData, GameProgress and the singletons.
 * The guest test passes one world's DataPath to a second world, so saved progress carries over to
 * the next start.
 */
using System.Linq;
using tdpvp.manager.tower;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;
using Xunit;

/// <summary>The Loading scene's gates and packs, and every way to log in.</summary>
public class StartAndLoginTests
{
    [Fact]
    public void LoadingReadsTheConfigLoadsThePacksAndOpensLogin()
    {
        using (var world = new GameWorld())
        {
            // The label must read exactly 100.00% before the Login scene is expected.
            Assert.True(world.RunUntil(() => world.Find("loadingLbl") != null && world.Find("loadingLbl").GetComponent<UILabel>().text == "Loading 100.00%"));
            Assert.True(world.Reach("Login"));
            // The config hands out the game server's address, which the login scene shows.
            Assert.True(world.RunUntil(() => LoginScene.Instance.DefaultHostLbl.text == world.GameServer.Address));
            Assert.NotNull(SoundManager.Instance);
            Assert.NotNull(DialogManager.Instance);
        }
    }

    [Fact]
    public void MaintenanceHoldsTheGameUntilTryAgainFindsItOver()
    {
        // A maintenance message set at startup should stop loading and show that message in the
        // main dialog.
        using (var world = new GameWorld(configure: api => api.MaintenanceMessage = "Back soon"))
        {
            Assert.True(world.RunUntil(() => world.Find("mainDialog") != null && world.Find("mainContent").GetComponent<UILabel>().text == "Back soon"));
            // Thirty frames pass and the scene is still Loading, so the dialog really holds the
            // game back.
            world.Frames(30);
            Assert.Equal("Loading", world.Scene);
            // The message is cleared before the click so that the retry finds maintenance over.
            world.WebApi.MaintenanceMessage = null;
            world.Click("mainBtn");
            Assert.True(world.Reach("Login"));
        }
    }

    [Fact]
    public void AnOlderBuildThanTheStoreOnlyOffersTheUpdate()
    {
        // A store version of 1.0.10 makes the running build older, so the dialog offers only
        // Update.
        using (var world = new GameWorld(configure: api => api.StoreVersion = "1.0.10"))
        {
            Assert.True(world.RunUntil(() => world.Find("mainBtnText") != null && world.Find("mainBtnText").GetComponent<UILabel>().text == "Update"));
            world.Click("mainBtn");
            // The button opens the store page, built as the API domain plus "store", and loading
            // does not go on.
            Assert.Equal(world.WebApi.Domain + "store", Application.LastOpenedURL);
            world.Frames(30);
            Assert.Equal("Loading", world.Scene);
        }
    }

    [Fact]
    public void AGuestLogsInThroughBothServersAndIsLoggedInAgainOnTheNextStart()
    {
        string dataPath;
        int userId;
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            userId = ShareData.MyUserInfo.userId;
            Assert.True(userId > 0);
            // A new guest starts with 100 gems from the web API.
            Assert.Equal(100, ShareData.MyUserInfo.gems);
            // The game tables came with the user info.
            Assert.NotNull(TowerTypeManager.instance.getClassName(1));
            Assert.Equal((int)LoginType.Device, GameProgress.Instance.LastLoginType);
            dataPath = world.DataPath;
        }
        // The last login type was saved when the game ended; the next start logs in by itself.
        using (var world = new GameWorld(dataPath))
        {
            Assert.True(world.Reach("Main"));
            // Single requires exactly one account with a device id, so the second start reused the
            // guest account instead of making another one.
            Assert.Equal(ShareData.Username, world.Accounts.All().Single(a => a.DeviceId != null).Name);
        }
    }

    /// <summary>
    /// Each case pairs a sign-in button with the login type the account and GameProgress should
    /// record: 2 for FbPlayBtn and 3 for GglPlayBtn.
    /// </summary>
    [Theory]
    [InlineData("FbPlayBtn", 2)]
    [InlineData("GglPlayBtn", 3)]
    public void ASocialSignInLogsInWithItsToken(string button, int loginType)
    {
        using (var world = new GameWorld())
        {
            Assert.True(world.Reach("Login"));
            // Clicks are only sent once the login buttons have handlers; FbPlayBtn's handler count
            // stands for both buttons.
            Assert.True(world.RunUntil(() => LoginScene.Instance.FbPlayBtn.onClick.Count > 0));
            world.Click(button);
            Assert.True(world.Reach("Main"));
            Assert.Equal(loginType, world.Accounts.All().Single(a => a.Token == ShareData.Token).SocialType);
            Assert.Equal(loginType, GameProgress.Instance.LastLoginType);
        }
    }

    [Fact]
    public void AnAccountLogsInAtATypedAddressAndAWrongPasswordIsRefused()
    {
        using (var world = new GameWorld())
        {
            Assert.True(world.Reach("Login"));
            Assert.True(world.RunUntil(() => LoginScene.Instance.AccPlayBtn.onClick.Count > 0));
            LoginScene.Instance.DefaultHostLbl.text = "127.0.0.1:" + world.GameServer.Port;
            // OnUserChangeIP takes the port from the typed host, so the connector's TCP port must
            // then match the test server's port.
            LoginScene.Instance.OnUserChangeIP();
            Assert.Equal(world.GameServer.Port, NetworkConnector.Instance.DefaultTcpPort);
            LoginScene.Instance.UserNameLbl.text = "tester";
            LoginScene.Instance.PasswordLbl.text = "wrong";
            // The button is hidden first, so finding it active after the refusal shows the login
            // buttons were restored.
            LoginScene.Instance.LoginWithAccountBtn.gameObject.SetActive(false);
            world.Click("AccPlayBtn");
            // The server's message is shown and the login buttons come back.
            Assert.True(world.RunUntil(() => world.Toasts.Count > 0));
            Assert.Equal("Wrong user name or password", world.Toasts[0]);
            Assert.True(LoginScene.Instance.LoginWithAccountBtn.gameObject.activeSelf);
            Assert.Equal("Login", world.Scene);
            // A refused login leaves no user info behind.
            Assert.Null(ShareData.MyUserInfo);
            LoginScene.Instance.PasswordLbl.text = "secret";
            world.Click("AccPlayBtn");
            Assert.True(world.Reach("Main"));
            Assert.Equal(world.Accounts.ByName("tester").Id, ShareData.MyUserInfo.userId);
        }
    }

    [Fact]
    public void AFailedServerLookupShowsTheServersMessageAndTheButtonsAgain()
    {
        // With no game server address, the web API's lookup answers with the message "No game
        // server".
        using (var world = new GameWorld(configure: api => api.GameServerAddress = null))
        {
            // Debug mode is turned off before the social sign-in.
            Singleton<WebAPIConfig>.Instance.IsDebug = false;
            Assert.True(world.Reach("Login"));
            Assert.True(world.RunUntil(() => LoginScene.Instance.LoginWithAccountBtn.onClick.Count > 0));
            LoginScene.Instance.LoginWithAccountBtn.gameObject.SetActive(false);
            world.Click("GglPlayBtn");
            Assert.True(world.RunUntil(() => world.Toasts.Count > 0));
            Assert.Equal("No game server", world.Toasts[0]);
            Assert.True(LoginScene.Instance.LoginWithAccountBtn.gameObject.activeSelf);
            Assert.Equal("Login", world.Scene);
        }
    }

    [Fact]
    public void ALoginTheWebApiCannotAnswerShowsTheErrorAndTheButtonsAgain()
    {
        using (var world = new GameWorld())
        {
            Assert.True(world.Reach("Login"));
            Assert.True(world.RunUntil(() => LoginScene.Instance.LoginWithAccountBtn.onClick.Count > 0));
            // The web API stops only after the handlers are wired, so the click fails at the
            // request itself.
            world.WebApi.Stop();
            LoginScene.Instance.GglPlayBtn.gameObject.SetActive(false);
            world.Click("LoginWithAccountBtn");
            Assert.True(world.RunUntil(() => world.Toasts.Count > 0));
            Assert.True(LoginScene.Instance.GglPlayBtn.gameObject.activeSelf);
            // After the error the waiting panel must be closed, not left covering the Login scene.
            Assert.False(DontDestroy.Instance.WatingPanel.gameObject.activeSelf);
            Assert.Equal("Login", world.Scene);
        }
    }
}
