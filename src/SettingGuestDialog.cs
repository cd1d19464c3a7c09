/*
 * Runs the guest settings dialog: it links a Facebook login to the account, logs out of Facebook
 * and Google Play Games, opens the fan page, and sets audio. MapFBAccount gets a Facebook token,
 * reusing the current one or asking the player to log in, and sends it with the ShareData token to
 * WebAPIConfig.MapAccount. OnMapDataSuccess reads the reply code, and on success or a confirmed
 * 1006 sets LastLoginType to 2 and calls ReLogin. Unlike the match dialog, these toggles are
 * inverted: checked means audio is on.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class SettingGuestDialog : BaseDialog
{
	public UIButton closeBtn;
	public UIButton loginFBBtn;
	public UIButton logoutBtn;
	public UIButton fanpageBtn;
	public UIToggle musicToggle;
	public UIToggle soundToggle;

	private void Awake()
	{
		// Hide the whole Facebook link row once the login type is 2, the value written after a
		// successful link.
		loginFBBtn.transform.parent.gameObject.SetActive(GameProgress.Instance.LastLoginType != 2);
		// Reposition the parent table so the remaining rows close the gap left by the hidden row.
		loginFBBtn.transform.parent.parent.GetComponent<UITable>().Reposition();
	}

	private void Start()
	{
		EventDelegate.Add(closeBtn.onClick, () => Close());

		EventDelegate.Add(loginFBBtn.onClick, MapFBAccount);

		EventDelegate.Add(logoutBtn.onClick, () =>
		{
			// Clear the recorded login type before returning to the Login scene.
			GameProgress.Instance.LastLoginType = 0;
			FB.LogOut();
			ReLogin();

            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            PlayerPrefs.SetString("Email", string.Empty);
        });

		EventDelegate.Add(musicToggle.onChange, () => GameSetting.Instance.IsMusicMute = !musicToggle.value);
		EventDelegate.Add(soundToggle.onChange, () => GameSetting.Instance.IsSfxMute = !soundToggle.value);
		EventDelegate.Add(fanpageBtn.onClick, () => Application.OpenURL(Const.FACEBOOk_GROUP));

		musicToggle.value = !GameSetting.Instance.IsMusicMute;
		soundToggle.value = !GameSetting.Instance.IsSfxMute;
		
	}

	private void MapFBAccount()
	{
		if (FB.IsLoggedIn)
		{
			Singleton<WebAPIConfig>.Instance.MapAccount(TowerDefense.Data.ShareData.Token, AccessToken.CurrentAccessToken.TokenString, 2, OnMapDataSuccess);
			return;
		}

		// If login fails or returns no token, nothing is sent and the dialog stays open.
		FB.LogInWithPublishPermissions(null, result =>
		{
			if (result.Error == null && result.AccessToken != null)
			{
				Singleton<WebAPIConfig>.Instance.MapAccount(TowerDefense.Data.ShareData.Token, result.AccessToken.TokenString, 2, OnMapDataSuccess);
			}
		});
	}

	private void OnMapDataSuccess(WSRootData callbackData)
	{
		switch (callbackData.code)
		{
			// Code 1 links at once, and 1006 links only after the player confirms; any other code
			// shows the server message as a toast.
			case 1:
                GameProgress.Instance.LastLoginType = 2;
                ReLogin();
				break;
			case 1006:
				var confirmDialog = (SimpleDialog) DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
				var labels = new string[2] { Localization.Get("UI.Okay"), Localization.Get("UI.Cancel") };
				Action[] actions = new Action[2];
				actions[0] = new Action(() =>
				{
					GameProgress.Instance.LastLoginType = 2;
					ReLogin();
					confirmDialog.Close();
				});
				// Cancel only closes the confirmation and leaves the login type unchanged.
				actions[1] = new Action(() =>
				{
					confirmDialog.Close();
				});
				confirmDialog.SetData(Localization.Get("UI.Alert"), Localization.Get("UI.AlertMapFbAccount"), labels, actions);
				break;
			default:
				Toast.Instance.ShowToast(callbackData.msg);
				break;
		}
	}

	private void ReLogin()
	{
		// Disconnect before the scene change, then close this dialog last.
		TowerDefence.Network.NetworkConnector.Instance.Disconnect();
		BaseScene.ChangeSceneFromAnywhere("Login");
		Close();
	}
}
