/*
 * Fills a profile panel from ShareData.MyUserInfo once in Start and lets the player rename
 * themselves and link a Facebook account. Renames go to the network handler, and the
 * UPDATE_USER_INFO event refreshes the name label; the handler is subscribed in Start and removed
 * in OnDestroy. Linking runs MapFBAccount, which logs in if needed, sends the token to the web API
 * and hands the reply to OnMapDataSuccess. When the link succeeds, ReLogin drops the connection
 * and returns to the Login scene.
 */
using UnityEngine;
using System;
using FacebookAccount;
using Facebook.Unity;
using TowerDefense.Data;

public class MyProfileDialog : BaseDialog
{
    public UIButton closeBtn;
    public UITexture avatarTexture;
    public UIButton loginFbBtn;
    public UILabel usernameLbl;
    public UILabel levelLbl;
    public UILabel starCampaignLbl;
    public UIProgressBar levelProgressBar;
    public UILabel gamesWon;
    public UILabel winPercentage;
    public UILabel lastRank;
    public UILabel currentElo;
    public UILabel bigWin;
    public UILabel minElo;
    public UILabel[] tierLabel;
    public GameObject gemBtn;
    public Transform currentTier;
    public UISprite IconRank;

    void Start()
    {
        EventDelegate.Add(closeBtn.onClick, () => Close());
        EventDelegate.Add(loginFbBtn.onClick, MapFBAccount);
        EventDelegate.Add(usernameLbl.transform.parent.GetComponent<UIButton>().onClick, () => 
        {
            var inputDialog = (InputDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.INPUT_DIALOG);
            inputDialog.SetData(Localization.Get("UI.EnterYourName") + ":", ShareData.Username, (string newName) =>
            {
                // Accepts names of 1 to 15 characters; an empty, null or 16+ character name only
                // shows a toast and sends nothing.
                if (!string.IsNullOrEmpty(newName) && newName.Length < 16)
                {
                    TowerDefence.Network.MyNetworkHandler.Instance.ChangeUserName(newName);
                }
                else
                {
                    Toast.Instance.ShowToast(Localization.Get("Toast.NameIsInvalid"));
                }
            });         
        });

        EventManager.AddHandler(EventName.UPDATE_USER_INFO, UpdateUsername);

        // The link button is hidden when the last login already used Facebook.
        loginFbBtn.gameObject.SetActive(GameProgress.Instance.LastLoginType != (int)LoginType.FACEBOOK);

        UpdateUsername();

        if (ShareData.myAvatarTexture != null)
        {
            avatarTexture.mainTexture = ShareData.myAvatarTexture;
        }

        levelLbl.text = Localization.Get("UI.Level") + " " + ShareData.MyUserInfo.level;
        levelProgressBar.value = ((float)ShareData.MyUserInfo.exp / ShareData.MyUserInfo.nextLvExp);

        // Shows campaign stars against a fixed total of 60.
        starCampaignLbl.text = ShareData.MyUserInfo.campaignStars + "/" + 60;

        gamesWon.text = ShareData.MyUserInfo.totalPvPBattle.ToString();
        // Zero battles shows 0%. Otherwise wins over battles is rounded to a whole percent, e.g. 7
        // of 9 gives 77.8, shown as 78%.
        winPercentage.text = ShareData.MyUserInfo.totalPvPBattle == 0 ? "0%" : Mathf.RoundToInt((float)ShareData.MyUserInfo.pvpWin / ShareData.MyUserInfo.totalPvPBattle * 100) + "%";

        if (ShareData.ListRank != null && ShareData.ListRank.Count > 0)
        {
            // bestRank indexes ListRank directly, and bestTier is shown in Roman numerals after
            // the rank name.
            lastRank.text = ShareData.ListRank[ShareData.MyUserInfo.bestRank].name + " " + ShareData.MyUserInfo.bestTier.ToRoman();
        }
        currentElo.text = ShareData.MyUserInfo.elo.ToString();

        bigWin.text = ShareData.MyUserInfo.bestReward.ToString();
        // Sprite names are one-based, so pvpRank 0 uses rank_1.
        IconRank.spriteName = "rank_" + (ShareData.MyUserInfo.pvpRank + 1);

        // Runs asynchronously. The first room whose roomType equals pvpRank + 1 sets the minimum
        // Elo label; if no room matches, the label keeps whatever text it already had.
        Singleton<WebAPIConfig>.Instance.GetRoomInfo(ShareData.Token, (WSRoomData data) => {
            foreach(var room in data.data)
            {
                if (ShareData.MyUserInfo.pvpRank + 1 == room.roomType)
                {
                    minElo.text = room.minElo.ToString();
                    break;
                }
            }
        }); 

        currentTier.gameObject.SetActive(true);
        // Moves the marker down 25 units per tier from 35, so tier 1 sits at y 35 and tier 3 at y
        // -15.
        currentTier.localPosition = Vector3.up * 35 + Vector3.down * (ShareData.MyUserInfo.tier -1)* 25f;
        for(int i = 0; i < tierLabel.Length; i++)
        {
            tierLabel[i].text = Localization.Get("UI.Tier") + " " + (i + 1).ToRoman();
        }
    }

    private void UpdateUsername()
    {
        usernameLbl.text = ShareData.Username.CropString(15);
    }

    public void DiasbleEditContent()
    {
        loginFbBtn.gameObject.SetActive(false);
        // Disabling the collider stops clicks on the name from opening the rename dialog.
        usernameLbl.transform.parent.GetComponent<BoxCollider>().enabled = false;
        usernameLbl.transform.parent.transform.GetChild(1).gameObject.SetActive(false);
        starCampaignLbl.transform.parent.gameObject.SetActive(false);
        gemBtn.SetActive(false);
    }

    private void MapFBAccount()
    {
        // An existing session reuses its current access token. Otherwise a login is started, and
        // the account is mapped only when the login returns no error and a token; any other login
        // result does nothing.
        if (FB.IsLoggedIn)
        {
            Singleton<WebAPIConfig>.Instance.MapAccount(ShareData.Token, AccessToken.CurrentAccessToken.TokenString, (int)LoginType.FACEBOOK, (WSRootData callbackData) =>
            {
                OnMapDataSuccess(callbackData);
            });
        }
        else
        {
            FB.LogInWithPublishPermissions(null, (ILoginResult result) =>
            {
                if (result.Error == null && result.AccessToken != null)
                {
                    Singleton<WebAPIConfig>.Instance.MapAccount(ShareData.Token, result.AccessToken.TokenString, (int)LoginType.FACEBOOK, (WSRootData callbackData) =>
                    {
                        OnMapDataSuccess(callbackData);
                    });
                }
            });
        }
    }

    private void OnMapDataSuccess(WSRootData callbackData)
    {
        // Code 1 relogs at once, code 1006 asks the player to confirm first, and any other code
        // shows the server's message as a toast.
        switch(callbackData.code)
        {
            case 1:
                GameProgress.Instance.LastLoginType = (int)LoginType.FACEBOOK;
                ReLogin();
                break;
            case 1006:
                {
                    var confirmDialog = (SimpleDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
                    confirmDialog.SetData(Localization.Get("UI.Alert"), Localization.Get("UI.AlertMapFbAccount"),
                        new string[] { Localization.Get("UI.Okay"), Localization.Get("UI.Cancel") },
                        new Action[] {
                    () =>
                    {
                        GameProgress.Instance.LastLoginType = (int)LoginType.FACEBOOK;
                        ReLogin();
                        confirmDialog.Close();
                    },
                    () => { confirmDialog.Close(); }
                        });
                }
                break;
            default:
                Toast.Instance.ShowToast(callbackData.msg);
                break;
        }
    }

    void ReLogin()
    {
        // Drops the network connection, loads the Login scene and closes this dialog; both callers
        // set LastLoginType to Facebook before calling it.
        TowerDefence.Network.NetworkConnector.Instance.Disconnect();
        BaseScene.ChangeSceneFromAnywhere("Login");
        Close();
    }

    void OnDestroy()
    {
        // Removes the handler added in Start so the event no longer calls into a destroyed dialog.
        EventManager.RemoveHandler(EventName.UPDATE_USER_INFO, UpdateUsername);
    }
}
