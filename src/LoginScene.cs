/*
 * A login screen that starts the Facebook and Google Play Games SDKs in Awake and checks the
 * server config in Start. It then either auto-logs in with the last used method or shows the login
 * buttons. Device, Facebook and Google logins go through WebAPIConfig, the latter two with a
 * token. The account path puts credentials in ShareData and opens the network connection. When the
 * server sends user info, OnGetUserInfo fills each type manager, builds the user record and moves
 * to Main.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;
using TowerDefense.Campaign;
using TowerDefence.Network;
using TowerDefense.Data;
using Facebook.Unity;
using AssetBundles;

public class LoginScene: BaseScene
{
	/// <summary>
	/// Static handle to the most recently awakened instance, assigned in Awake.
	/// </summary>
	public static LoginScene Instance;

    public UIButton LoginWithAccountBtn;
	public UIButton FbPlayBtn;
	public UIButton GglPlayBtn;
	public UIButton AccPlayBtn;
    public UILabel DefaultHostLbl;
    public UILabel UserNameLbl;
    public UILabel PasswordLbl;
    public GameObject testGroup;

	void Awake ()
	{
		Instance = this;
    	Localization.language = "VN";
        // FB.Init is needed only once; when the scene is entered again, the SDK is already
        // initialized and only the activation event is sent.
        if (FB.IsInitialized) FB.ActivateApp();
        else FB.Init(InitCallback, OnHideUnity);

		var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
			.Build();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		// Activating Play Games makes it the Social platform, which Social.localUser.Authenticate
		// in LoginGoogle relies on.
		GooglePlayGames.PlayGamesPlatform.Activate();
	}

	//https://developers.google.com/android/reference/com/google/android/gms/auth/GoogleAuthUtil
	public string GetToken(string email) {
		// Calls GoogleAuthUtil.getToken through JNI with the current Android activity, the email
		// and an audience scope string. This only works on Android, and the Java call can throw;
		// LoginWithGoogleEmail catches that.
		string sCode=null;
		string className = "com.google.android.gms.auth.GoogleAuthUtil";

		string REQUEST_URL = "audience:server:client_id:";
		REQUEST_URL +="YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaClass jcs = new AndroidJavaClass(className)) {
				using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					sCode = jcs.CallStatic<string>("getToken", new object[3]{context, email, REQUEST_URL});
				}
			}
		}
		return sCode;
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			Debug.Log("FB Initialized");
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}
	private void OnHideUnity (bool isGameShown)
	{
	}
		
	protected override void Start()
	{
		// Must be set before base.Start runs; it copies whether the shared loading panel is
		// currently active.
		ShowLoadingWhenStart = DontDestroy.Instance.LoadingPanel.gameObject.activeSelf;
		base.Start();
        Singleton<ServerConfig>.Instance.LoadConfig(OnLoadConfigComplete);
        testGroup.SetActive(Singleton<WebAPIConfig>.Instance.IsDebug);
    }

    void OnLoadConfigComplete() {
        // The retry button reruns the config load and comes back here, so the dialog reappears for
        // as long as maintenance is reported.
        if (Singleton<ServerConfig>.Instance.isServerMaintenance) {
            SimpleDialog dialog = (SimpleDialog) DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
            dialog.SetData(string.Empty, Singleton<ServerConfig>.Instance.serverMaintenanceMsg, new string[] {
                Localization.Get("UI.TryAgain")
            }, new Action[] {
                () => {
                    Singleton<ServerConfig>.Instance.LoadConfig(OnLoadConfigComplete);
                }
            });
            return;
        }

        if (Utils.CompareVersion(Application.version, Singleton<ServerConfig>.Instance.storeVersion) < 0) {
            SimpleDialog dialog = (SimpleDialog) DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
            dialog.SetData(string.Empty, 
                Localization.Get("UI.NeedUpdate"), 
                new string[] { Localization.Get("UI.Update")},
                new Action[] { () => Application.OpenURL(Singleton<ServerConfig>.Instance.linkStore) });
            return;
        }

		// Invoke finds CheckAutoLogin by its name string, so renaming that method breaks
		// auto-login without a compile error. The buttons are wired right away.
		Invoke("CheckAutoLogin", 0.5f);
        DefaultHostLbl.text = NetworkConnector.Instance.DefaultHost +":" + NetworkConnector.Instance.DefaultTcpPort;
		// These ids pick the branch in OnClickPlayButton: 0 is device, 1 Facebook, 2 Google and 4
		// account with the typed credentials.
		EventDelegate.Set (LoginWithAccountBtn.onClick, ()=>OnClickPlayButton(LoginWithAccountBtn, 0));
		EventDelegate.Set (FbPlayBtn.onClick, ()=>OnClickPlayButton(FbPlayBtn, 1));
		EventDelegate.Set (GglPlayBtn.onClick, ()=>OnClickPlayButton(GglPlayBtn, 2));
		EventDelegate.Set(AccPlayBtn.onClick, ()=>OnClickPlayButton(AccPlayBtn, 4));
		SoundManager.Instance.PlayBgm (SoundConst.MUSIC);
    }

    public void OnUserChangeIP() {
        // Expects the label to read host:port. A missing colon throws on ip[1], and a non-numeric
        // port throws in int.Parse.
        string[] ip = DefaultHostLbl.text.Split(':');
        NetworkConnector.Instance.DefaultHost = ip[0];
        NetworkConnector.Instance.DefaultTcpPort = int.Parse(ip[1]);
    }

    void CheckAutoLogin() {
        // LastLoginType holds a LoginType as an int; any value outside the three cases shows the
        // buttons instead.
        switch (GameProgress.Instance.LastLoginType) {
            case (int)LoginType.Device:
                Singleton<WebAPIConfig>.Instance.LoginWithDevice();
            break;

            case (int)LoginType.Facebook:
                LoginFB();
            break;

            case (int)LoginType.Google:
                LoginGoogle();
            break;

            default:
                ShowLoginButtons();
            break;
        }
    }

    /// <summary>
    /// AccPlayBtn is not shown here. Repositioning the parent UITable lays out the buttons that
    /// have just been activated.
    /// </summary>
    public void ShowLoginButtons() {
		LoginWithAccountBtn.gameObject.SetActive(true);
        GglPlayBtn.gameObject.SetActive(true);
        FbPlayBtn.gameObject.SetActive(true);
		FbPlayBtn.transform.parent.GetComponent<UITable> ().Reposition ();
    }

	void OnClickPlayButton(UIButton btnClicked, int id)
	{
		ShareData.Token = null;
		switch (id) {
		case 0:
            Singleton<WebAPIConfig>.Instance.LoginWithDevice();
			break;
		case 1:
			LoginFB ();
			break;
		case 2:
			LoginGoogle ();
			break;
		case 3:
			break;
		case 4:
			// The credentials go into ShareData before Connect is called, so they are in place
			// when the connection proceeds.
			DontDestroy.Instance.WatingPanel.gameObject.SetActive (true);
			ShareData.Username = UserNameLbl.text;
			ShareData.Password = PasswordLbl.text;
			NetworkConnector.Instance.Connect ();
			break;
		}
	}

	void LoginFB ()
	{
		// An existing Facebook session skips the login dialog and reuses its token.
		if (FB.IsLoggedIn) {
            Singleton<WebAPIConfig>.Instance.LoginWithFB(AccessToken.CurrentAccessToken.TokenString);
		} else {
			// Asks for publish permissions with no permission list, and app links are only logged.
			// An error or cancel brings the buttons back, while a success without a token does
			// nothing more.
			FB.LogInWithPublishPermissions(null, (ILoginResult result) => {
				FB.Mobile.FetchDeferredAppLinkData( (IAppLinkResult linkResult) =>
					{
						if (!String.IsNullOrEmpty(linkResult.Url))
						{
							Debug.Log("FB DeferredAppLink: " + linkResult.Url);
						}
					});
				FB.GetAppLink(
					delegate (IAppLinkResult linkResult) {
						if (!String.IsNullOrEmpty(linkResult.Url))
						{
							Debug.Log("FB AppLink: " + linkResult.Url);
						}
					}
				);
				if (result.Error == null && !result.Cancelled) {
					if (result.AccessToken != null) {
                        Singleton<WebAPIConfig>.Instance.LoginWithFB(result.AccessToken.TokenString);
					}
				} else {
					ShowLoginButtons();
				}
			});
		}
	}

	void LoginGoogle ()
	{
        DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
        // The waiting panel stays up during authentication. Failed sign-in, an empty email or a
        // failed token fetch each hide it.
        Social.localUser.Authenticate ((bool success) => {
			if (success)
			{
				// The email is cached in PlayerPrefs so later logins skip GetUserEmail; an empty
				// result from GetUserEmail signs the user out of Play Games.
				string email = PlayerPrefs.GetString("Email", string.Empty);
				if(string.IsNullOrEmpty(email)) {
					GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail((code, email1) => {
                        DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
						if(!string.IsNullOrEmpty(email1)) {
							LoginWithGoogleEmail(email1);
                        } else {
							GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
						}
                    });
				} else {
					LoginWithGoogleEmail(email);
				}
			}
            else
            {
                DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
                Debug.LogError("Can't login with google");
            }
		});
    }
	void LoginWithGoogleEmail(string email) {
        Debug.Log("Login with email: " + email);
        // The email is saved before the token fetch, so it stays cached even if getting a token
        // fails.
        PlayerPrefs.SetString("Email", email);
		string token = null;
		// A thrown exception or an empty token hides the waiting panel and shows the login buttons
		// again.
		try {
			token = GetToken(email);
		} catch (Exception e) {
			Debug.LogError("Can't get google token: " + e.Message);
		}
		if(!string.IsNullOrEmpty(token)) {
            Singleton<WebAPIConfig>.Instance.LoginWithGoogle(token);
		} else {
			DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
			ShowLoginButtons();
		}
	}
	void LoginByAccount () {
        DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
        ShareData.Username = UserNameLbl.text;
        ShareData.Password = PasswordLbl.text;
        NetworkConnector.Instance.Connect ();
    }

    protected override void OnPressBack()
    {
        
    }

    void OnDestroy() {
        // Releases the login prefab bundle when this scene is destroyed.
        AssetBundleManager.UnloadAssetBundle(TWAssetBundleManager.PREFAB_LOGIN);
    }

    public void OnGetUserInfo(ISFSObject data) {
        MyDebug.Log("OnGetUserInfo");

        // Each server table is a sub-object keyed by its ParamId. Every table is parsed into its
        // singleton manager before the user info is built and the scene changes.
        ParseManagerData(tdpvp.manager.tower.TowerTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.towerTypeDB));
		ParseManagerData(tdpvp.item.ItemTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.itemDB));
		ParseManagerData(tdpvp.manager.solider.SoliderTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.soliderTypeDB));
        ParseManagerData(tdpvp.manager.solider.SoliderStatsBonusManager.instance, data.GetSFSObject(TowerDefence.Network.ParamId.soliderStatsFB));
        ParseManagerData(tdpvp.manager.solider.SoliderSpecificationManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.soliderSpecDB));
		ParseManagerData(tdpvp.manager.tower.TowerStatsBonusManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.towerStatsDB));
		ParseManagerData(tdpvp.manager.tower.TowerSpecificationManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.towerSpecDB));
		ParseManagerData(tdpvp.skill.SkillTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.skillTypeDB));
		// Both upgrade tables feed the same UpgradeTypeManager, each with its own dbKey passed to
		// SetDataFromJson.
		ParseManagerData(tdpvp.manager.upgrade.UpgradeTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.upgradeTowerDB));
		ParseManagerData(tdpvp.manager.upgrade.UpgradeTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.upgradeTowerSpecDB));
		ParseManagerData(tdpvp.manager.classtype.ClassTypeManager.instance, data.GetSFSObject (TowerDefence.Network.ParamId.classTypeDB));
        ParseManagerData(tdpvp.manager.tower.TowerSolider.instance, data.GetSFSObject(TowerDefence.Network.ParamId.towerSoliderDB));
        ShareData.MyUserInfo = new UserInfo(data.GetSFSObject (TowerDefence.Network.ParamId.userInfo));
        ChangeScene("Main");
    }

    /// <summary>
    /// Each table object carries a key under dbKey and a JSON string under dbData, and both are
    /// handed unchanged to the manager's SetDataFromJson.
    /// </summary>
    public void ParseManagerData(tdpvp.BaseManager target, ISFSObject data)
	{
		string key = data.GetUtfString (TowerDefence.Network.ParamId.dbKey);
		string dataStr = data.GetUtfString (TowerDefence.Network.ParamId.dbData);
		target.SetDataFromJson (key, dataStr);
	}
}
