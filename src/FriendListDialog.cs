/*
 * Runs the friends dialog, with one tab for confirmed friends and one for pending requests, both
 * kept in step with ShareData.listFriends. Start binds every control, registers for
 * UPDATE_FRIEND_LIST and starts a coroutine that requests the list every 10 seconds. Each update
 * event rebuilds whichever tab is active, reusing list items by index. The first update also sends
 * the server any Facebook friends who are not yet in the friends list. The invite-social button
 * opens a Facebook app request; for other accounts it offers to map a Facebook account, which ends
 * in a fresh login.
 */
using Facebook.Unity;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

public class FriendListDialog : BaseDialog
{
    private static readonly string FBAppLinkInvite = "https://fb.me/YOUR_APP_LINK_ID";
    public GameObject friendItemPrefab;
    public UIButton backBtn;
    public GameObject AllFriendGroup;
    public GameObject FriendRequestGroup;
    public UIToggle allFriendToggle;
    public UIToggle friendRequestToggle;

    [Header("All friend")]
    public GameObject friendHolder;
    public UIInput searchInput;
    public UIToggle selectAll;
    public GameObject nofriendLbl;
    public InvitePopup invitePopup;
    public UIButton searchBtn;
    public UIButton clearSearchBtn;

    [Header("Friend request")]
    public GameObject requestHolder;
    public GameObject norequestLbl;
    public UIButton inviteSocialFriend;
    public UIInput inviteInput;
    public UIButton inviteBtn;
    
    // Use this for initialization
    void Start ()
    {
        // Stays shown until CheckAndShowNoFriendLbl finds a visible friend item.
        nofriendLbl.SetActive(true);
        EventDelegate.Add(backBtn.onClick, () => 
        {
            Close();
        });

        EventDelegate.Add(searchBtn.onClick, () => 
        {
            SearchFriend(searchInput.value);
        });
        
        EventDelegate.Add(selectAll.onChange, () => 
        {
            OnSelectAllChanged();
        });
        
        // Clearing hides the clear button and searches with an empty key, which matches every item
        // and so shows all friends again.
        EventDelegate.Add(clearSearchBtn.onClick, () => 
        {
            searchInput.value = string.Empty;
            clearSearchBtn.gameObject.SetActive(false);
            SearchFriend(searchInput.value);
        });
        
        EventDelegate.Add(searchInput.onChange, () => 
        {
            clearSearchBtn.gameObject.SetActive(!string.IsNullOrEmpty(searchInput.value));
        });
        
        // Both tab toggles share one handler, which reads which toggle of group 1 is now active.
        EventDelegate.Add(allFriendToggle.onChange, OnChangeTab);
        EventDelegate.Add(friendRequestToggle.onChange, OnChangeTab);
        
        CheckAndShowNoFriendLbl();

        EventDelegate.Add(inviteBtn.onClick, () => 
        {
            // An empty name only raises a toast; otherwise the name is passed to the invite
            // request.
            if (string.IsNullOrEmpty(inviteInput.value))
            {
                Toast.Instance.ShowToast(Localization.Get("Toast.InviteNameCantNull"));
            }
            else
            {
                MyNetworkHandler.Instance.InviteFriendByUsername(inviteInput.value);
            }
        });
        // Two handlers listen to the same event: UpdateData runs on every update, and
        // CheckAddFriendSocial runs only on the first because it removes itself.
        EventManager.AddHandler(EventName.UPDATE_FRIEND_LIST, UpdateData);
        
        EventManager.AddHandler(EventName.UPDATE_FRIEND_LIST, CheckAddFriendSocial);
        
        EventDelegate.Add(inviteSocialFriend.onClick, () =>
        {
            // Only Facebook-login accounts can send an app request. The filter limits the picker
            // to friends who don't use the app, and the result is only logged.
            if (ShareData.MyUserInfo.thirdpartyType == (int)WebAPILogin.SystemType.FACEBOOK)
            {
                List<object> filters = new List<object>() { "app_non_users" };
                FB.AppRequest(Localization.Get("Toast.FBAppRequest"),
                    null,
                    filters,
                    null,
                    null,
                    null,
                    null,
                    delegate(IAppRequestResult result)
                    {
                            Debug.Log(result.RawResult);
                        });
            }
            else
            {
                // Other accounts get a confirm dialog whose Okay button starts mapping a Facebook
                // account.
                SimpleDialog requireLoginFbDialog = (SimpleDialog) DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
                requireLoginFbDialog.SetData(string.Empty,  Localization.Get("UI.LoginFBToInviteFriend"), 
                    new[]{Localization.Get("UI.Okay"), Localization.Get("UI.Cancel")}, 
                    new System.Action[]
                    {
                        () =>
                        {
                            MapFBAccount();
                            requireLoginFbDialog.Close();
                        },
                        () =>
                        {
                            requireLoginFbDialog.Close();
                        }
                    });
            }
        });
        
        // Polling lasts as long as this component; Unity stops the coroutine when the object is
        // destroyed.
        StartCoroutine(IEGetFriendList());
    }

    /// <summary>
    /// Reuses the current Facebook token when already logged in. Otherwise it logs in with publish
    /// permissions and maps only when the login returns no error and a token, so a failed or
    /// cancelled login does nothing.
    /// </summary>
    void MapFBAccount()
    {
        if (FB.IsLoggedIn)
        {
            // direct play
            Singleton<WebAPIConfig>.Instance.MapAccount(ShareData.Token, AccessToken.CurrentAccessToken.TokenString, (int)WebAPILogin.SystemType.FACEBOOK, (WSRootData callbackData) =>
            {
                OnMapDataSuccess(callbackData);
            });
        }
        else
        {
            // login
            FB.LogInWithPublishPermissions (null, delegate(ILoginResult result) {
                if (result.Error == null && result.AccessToken != null) {    
                    // play game
                    Singleton<WebAPIConfig>.Instance.MapAccount(ShareData.Token, result.AccessToken.TokenString, (int)WebAPILogin.SystemType.FACEBOOK, (WSRootData callbackData) =>
                    {
                        OnMapDataSuccess(callbackData);
                    });
                } 
            });
        }     
    }

    /// <summary>
    /// SUCCESS records Facebook as the last login type and logs in again. Code 1006 asks for
    /// confirmation before doing the same, and any other code shows the server's message as a
    /// toast.
    /// </summary>
    void OnMapDataSuccess(WSRootData callbackData)
    {
        switch ((int) callbackData.code)
        {
            case (int) WSRootData.MsgCodeStatus.SUCCESS:
                GameProgress.Instance.LastLoginType = (int) WebAPILogin.SystemType.FACEBOOK;
                ReLogin();
                break;
            case 1006:
                var confirmDialog = (SimpleDialog) DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
                
                string[] btns = new []{Localization.Get("UI.Okay"), Localization.Get("UI.Cancel")};
                System.Action[] btnActions = new System.Action[]
                {
                    () =>
                    {
                        GameProgress.Instance.LastLoginType = (int) WebAPILogin.SystemType.FACEBOOK;
                        ReLogin();
                        confirmDialog.Close();
                    },
                    () =>
                    {
                        confirmDialog.Close();
                    }
                };
                confirmDialog.SetData(Localization.Get("UI.Alert"), Localization.Get("UI.AlertMapFbAccount"), btns, btnActions);
                break;
            default:
                Toast.Instance.ShowToast(callbackData.msg);
                break;
        }
    }

    /// <summary>
    /// Drops the server connection before switching to the Login scene, then closes this dialog.
    /// </summary>
    void ReLogin()
    {
        NetworkConnector.Instance.Disconnect();
        BaseScene.ChangeSceneFromAnywhere("Login");
        this.Close();
    }
    
    /// <summary>
    /// Shows the group of whichever tab toggle is active and rebuilds it; if neither is active,
    /// nothing changes.
    /// </summary>
    void OnChangeTab()
    {
        var curToggle = UIToggle.GetActiveToggle(1);
        if (curToggle == allFriendToggle)
        {
            AllFriendGroup.SetActive(true);
            FriendRequestGroup.SetActive(false);
            UpdateAllFriendUI();
        }
        else if (curToggle == friendRequestToggle)
        {
            AllFriendGroup.SetActive(false);
            FriendRequestGroup.SetActive(true);
            UpdateFriendRequestUI();
        }
    }

    IEnumerator IEGetFriendList()
    {
        while (true)
        {
            MyNetworkHandler.Instance.GetFriendList();
            yield return new WaitForSeconds(10f);
        }
    }

    public void UpdateData()
    {
        MyDebug.Log("Update friend list");
        OnChangeTab();
    }

    /// <summary>
    /// Unregisters itself first so it runs once. It selects each Facebook friend whose FBId matches
    /// no in-relationship friend's thirdpartyId: with Facebook friends A, B and C where only B is
    /// already a friend, A and C are sent. Nothing is sent when all of them are already friends.
    /// </summary>
    void CheckAddFriendSocial()
    {
        EventManager.RemoveHandler(EventName.UPDATE_FRIEND_LIST, CheckAddFriendSocial);
        List<FriendInfoData> listfriends = ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP];
             var selectFriends = ShareData.ListFBFriends.Where(fb =>
                    listfriends.All(fr =>
                        fr.thirdpartyId != fb.FBId));
        
        if (selectFriends.Count() > 0)
        {
            MyNetworkHandler.Instance.AddSocialFriends(selectFriends);
        }
    }

    /// <summary>
    /// Reuses existing children by index, adds prefab items for extra friends, then deletes
    /// children past the friend count, starting from the end. DestroyImmediate removes them at
    /// once, so the Reposition and the empty-label check below see only live items. With no list,
    /// the items stay as they are.
    /// </summary>
    void UpdateAllFriendUI()
    {
        int countFriend = 0;
        if (ShareData.listFriends != null)
        {
            for (int i = 0; i < ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP].Count; i++)
            {
                countFriend++;
                GameObject friendItem = null;
                if (i < friendHolder.transform.childCount)
                {
                    friendItem = friendHolder.transform.GetChild(i).gameObject;
                }
                else
                {
                    friendItem = NGUITools.AddChild(friendHolder, friendItemPrefab);
                }
                friendItem.GetComponent<FriendItem>().SetData(ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP][i]);
                // A fresh copy per iteration, because the for-loop variable is shared; each item
                // then opens the popup for its own index, looked up in the list at click time.
                int tempI = i;
                friendItem.GetComponent<FriendItem>().onClickAction = (showPos) =>
                {
                    ShowInvitePopup(ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP][tempI], showPos);
                };
            }
            for (int i = friendHolder.transform.childCount - 1; i >= 0; i--)
            {
                if (i >= countFriend)
                {
                    DestroyImmediate(friendHolder.transform.GetChild(i).gameObject);
                }
            }
        }
        friendHolder.GetComponent<UITable>().Reposition();
        CheckAndShowNoFriendLbl();
    }

    void UpdateFriendRequestUI()
    {
        int countFriend = 0;
        if (ShareData.listFriends != null)
        {
            // Copies the requesting list before appending wait-for-accept entries, so the list in
            // ShareData is not extended; requesting entries come first.
            List<FriendInfoData> listRequests = new List<FriendInfoData>(ShareData.listFriends[FriendInfoData.STATE_REQUESTING]);
            listRequests.AddRange(ShareData.listFriends[FriendInfoData.STATE_WAIT_FOR_ACCEPT]);
            for (int i = 0; i < listRequests.Count; i++)
            {
                countFriend++;
                GameObject friendItem = null;
                if (i < requestHolder.transform.childCount)
                {
                    friendItem = requestHolder.transform.GetChild(i).gameObject;
                }
                else
                {
                    friendItem = NGUITools.AddChild(requestHolder, friendItemPrefab);
                }
                friendItem.GetComponent<FriendItem>().SetData(listRequests[i]);
            }
            for (int i = requestHolder.transform.childCount - 1; i >= 0; i--)
            {
                if (i >= countFriend)
                {
                    DestroyImmediate(requestHolder.transform.GetChild(i).gameObject);
                }
            }
        }
        requestHolder.GetComponent<UITable>().Reposition();
        CheckAndShowNoFriendLbl();
    }

    /// <summary>
    /// UIToggle.current is the select-all toggle raising the change, and every friend item takes
    /// its value, including items hidden by a search.
    /// </summary>
    void OnSelectAllChanged()
    {
        foreach (Transform child in friendHolder.transform)
        {
            child.GetComponent<FriendItem>().selectToggle.value = UIToggle.current.value;
        }
    }

    /// <summary>
    /// Case-insensitive substring match on username; items that don't match are hidden, not
    /// removed.
    /// </summary>
    void SearchFriend(string searchKey)
    {
        foreach (Transform child in friendHolder.transform)
        {
            child.gameObject.SetActive(child.GetComponent<FriendItem>().friendData.username.ToLower().Contains(searchKey.ToLower()));
        }

        CheckAndShowNoFriendLbl();
    }

    /// <summary>
    /// On the friends tab the label hides as soon as one active item is found, so a search with no
    /// matches also counts as empty. On the requests tab it depends only on the child count.
    /// </summary>
    void CheckAndShowNoFriendLbl()
    {
        if (UIToggle.GetActiveToggle(1) == allFriendToggle)
        {
            if (friendHolder.transform.childCount > 0)
            {
                foreach (Transform child in friendHolder.transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        nofriendLbl.SetActive(false);
                        return;
                    }
                }
            }
            nofriendLbl.SetActive(true);
        }
        else
        {
            norequestLbl.SetActive(requestHolder.transform.childCount == 0);
        }
    }
    
    /// <summary>
    /// Clicking any item while the popup is open only hides it. Otherwise the popup moves to the
    /// click position and its delete and challenge actions are bound to this friend.
    /// </summary>
    void ShowInvitePopup(FriendInfoData friendInfo, Vector3 position)
    {
        if(invitePopup.gameObject.activeSelf)
        {
            invitePopup.Hide();
        }
        else
        {
            invitePopup.gameObject.SetActive(true);
            invitePopup.transform.position = position;
            
            invitePopup.deleteAction = () => 
            {
                MyNetworkHandler.Instance.RemoveFriend(friendInfo.userId,friendInfo.username);
                invitePopup.Hide();
            };
            invitePopup.challengeAction = () =>
            {
                MyNetworkHandler.Instance.Challenge(friendInfo.username);
                invitePopup.Hide();
            };
            invitePopup.challengeBtn.isEnabled = friendInfo.isOnline;//set disable challenge if not online
        }
    }

    void OnDestroy()
    {
        // Unregisters the update handler so this dialog stops receiving list updates once
        // destroyed.
        EventManager.RemoveHandler(EventName.UPDATE_FRIEND_LIST, UpdateData);
    }
}
