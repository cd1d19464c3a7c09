/*
 * Posts JSON requests to a web service, each at a URL made by joining a domain picked by IsDebug
 * with controller and command path strings set in the Inspector. All of them go through one
 * coroutine, SendRequestToWS, which calls either a success or a failure callback. Results are
 * stored in static ShareData fields or handed to caller callbacks. Most methods show the shared
 * waiting panel before the request and hide it in both callbacks. The login flow continues into a
 * server lookup and then a TCP connect, and later requests read the token that login stores in
 * ShareData.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;
using UnityEngine.UI;

public class WebAPIConfig : Singleton<WebAPIConfig> {
    /// <summary>
    /// Picks between the dev and publish values for both domains; in Login it also decides whether
    /// to skip the server lookup and connect straight to NetworkConnector's current host and port.
    /// </summary>
    public bool IsDebug = false;
    [Header("API Domain")]
    public string DevDomain;
    public string PublishDomian;
    /// <summary>
    /// Set only in Start, so changing IsDebug later moves ResourcesDomain but not this. Before
    /// Start runs it is null, and C# concatenation treats null as empty, so URLs would hold only
    /// the controller and command parts.
    /// </summary>
    protected string ApiDomain;
    [Header("Resrouces")]
    public string DevResources;
    public string PublishResources;
    /// <summary>
    /// Read on every access, so it follows IsDebug live rather than a value fixed at Start.
    /// </summary>
    public string ResourcesDomain {
        get { return IsDebug ? DevResources : PublishResources; }
    }

    [Header("User")]
    //User
    public string CTRL_User;
    public string CMD_UserLogin;
    public string CMD_LinkSocial;
    public string CMD_Push;

    //Events
    [Header("Event")]
    public string CTRL_Events;
    public string CMD_EventsGetAll;
    public string CMD_GetSeason;

    //Shop
    [Header("Shop")]
    public string CTRL_Shop;
    public string CMD_ShopCategory;
    public string CMD_ShopItemInCategory;
    public string CMD_CardType;
    public string CMD_CardTopup;
    public string CMD_CardTopupHistory;
    public string CMD_Topup_Inapp;

    //Room
    [Header("Room")]
    public string CTRL_Room;
    public string CMD_GetList;

    //GameServer
    [Header("Game server")]
    public string CTRL_Game_Server;
    public string CMD_GET_SERVER;
    public string CMD_TOP_ELO;
    public string CMD_TOP_ELO_TIER;

	void Start () {
        // Must run before any request method, since every URL starts with ApiDomain.
        ApiDomain = IsDebug ? DevDomain : PublishDomian;
    }

    /// <summary>
    /// Sends the body to wsUrl and waits for completion; on a non-empty error only OnFailed runs,
    /// otherwise only onSuccessed gets the response text. Either callback may be null and is then
    /// skipped.
    /// </summary>
    IEnumerator SendRequestToWS(string wsUrl, string data, System.Action<string> onSuccessed, System.Action<string> OnFailed) {
        MyDebug.Log(wsUrl);
        // ASCII encoding turns each non-ASCII character into '?', so such text in a body reaches
        // the server altered.
        byte[] pData = System.Text.Encoding.ASCII.GetBytes(data.ToCharArray());
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        // Passing post data makes WWW send a POST rather than a GET.
        WWW download = new WWW(wsUrl, pData, headers);

        yield return download;

        if (!string.IsNullOrEmpty(download.error)) {
            MyDebug.LogError("Error downloading: " + download.error);
            if (OnFailed != null) {
                OnFailed(download.error);
            }
        }
        else {
            if (onSuccessed != null) {
                onSuccessed(download.text);
            }
        }
    }

    public void GetServerConfig() {
        // Shows no waiting panel of its own; after Login it relies on the panel Login already
        // turned on.
        string url = ApiDomain + CTRL_Game_Server + CMD_GET_SERVER;

        JSONClass jsonData = new JSONClass();
        // Reads ShareData.Token, so Login must have stored the new token before this runs.
        jsonData["token"] = ShareData.Token;
        StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
            Debug.Log("Server ip: " + jsonRespone);
            SimpleJSON.JSONNode serverResult = SimpleJSON.JSON.Parse(jsonRespone);
            // A code of 1 marks success; any other code sends the server's msg to the shared
            // login-failure handler.
            if (serverResult["code"].AsInt == 1) {
                string ipPort = (string) serverResult["data"]["server_ip"];
                string[] breakString = ipPort.Split(':');
                // Any other shape, such as a missing or non-numeric port or an IPv6 address with
                // several colons, hides the waiting panel and brings back the login buttons.
                int port;
                if (breakString.Length == 2 && int.TryParse(breakString[1], out port)) {
                    NetworkConnector.Instance.DefaultHost = breakString[0];
                    NetworkConnector.Instance.DefaultTcpPort = port;
                    NetworkConnector.Instance.Connect();
                }
                else {
                    Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                    if (LoginScene.Instance != null) {
                        LoginScene.Instance.ShowLoginButtons();
                    }
                }
            }
            else {
                // The panel is hidden here too, so both a rejected lookup and a failed request end
                // with the login buttons shown again.
                OnLoginRequestFailed((string)serverResult["msg"]);
            }

        }, OnLoginRequestFailed));
    }

    /// <summary>
    /// Shared failure path for Login and GetServerConfig: hides the panel, shows the error text as
    /// a toast, and brings back the login buttons only when a login scene instance exists.
    /// </summary>
    private void OnLoginRequestFailed(string err) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        Toast.Instance.ShowToast(err);
        if (LoginScene.Instance != null) {
            LoginScene.Instance.ShowLoginButtons();
        }
    }

    /// <summary>
    /// Shows the waiting panel and hides it again when the request succeeds or fails.
    /// </summary>
    public void PushNotificationAPI (string deviceId) {
        // The request body carries the token from ShareData and the given device id; the response
        // is only logged.
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_User + CMD_Push;

        JSONClass jsonData = new JSONClass();
        jsonData["token"] = ShareData.Token;
        jsonData["deviceToken"] = deviceId;
        Debug.Log("Request url:" + url);

        StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("update push notifi token: " + jsonRespone);
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Sends os 2, lang 0, the login type and the app version. On success it stores username and
    /// token in ShareData, records the login type, sets up push with the network connector, and
    /// then either connects directly or asks for the server address.
    /// </summary>
    private void Login(int loginType, string deviceId, string token) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_User + CMD_UserLogin;
        
        JSONClass jsonData = new JSONClass();
        jsonData["os"].AsInt = 2;
        jsonData["lang"].AsInt = 0;
        jsonData["loginType"].AsInt = loginType;
        jsonData["appVersion"] = Application.version;
        jsonData["deviceId"] = deviceId;
        jsonData["accessToken"] = deviceId;
        jsonData["accessToken"] = token;

        StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
            MyDebug.Log("Login result: " + jsonRespone);
            // The response is parsed into WSLoginData with no code check here, so the fields below
            // come from whatever the server returned.
            WSLoginData loginData = WSHelper.GetData<WSLoginData>(jsonRespone);
            ShareData.Username = loginData.data.username;
            // Must be stored before GetServerConfig, which reads this token for its own request.
            ShareData.Token = loginData.data.token;
            GameProgress.Instance.LastLoginType = loginType;
            PushNotification.OnCreate(NetworkConnector.Instance);

            // The waiting panel stays visible from here until the connect or the failure handler
            // hides it.
            if (IsDebug) {
                NetworkConnector.Instance.Connect();
            }
            else {
                GetServerConfig();
            }
        }, OnLoginRequestFailed));
    }

    public void LoginWithDevice() {
        // Type 1 with the device's unique id and an empty access token.
        Login(1, SystemInfo.deviceUniqueIdentifier, string.Empty);
    }

    public void LoginWithFB(string token) {
        // Runs before the login request is started, independent of its result.
        FBGraph.GetAppRequest();
        // Type 2 sends the Facebook token as the access token alongside the device id.
        Login(2, SystemInfo.deviceUniqueIdentifier, token);
    }

    public void LoginWithGoogle(string token) {
        // Type 3 sends the Google token as the access token.
        Login(3, SystemInfo.deviceUniqueIdentifier, token);
    }

    public void LoginWithAccount(string account, string password) {
        // Uses login type 1 with the account string in place of the device id.
        Login(1, account, string.Empty);
    }

    /// <summary>
    /// Links a social account. resultCallback is invoked without a null check, so callers must
    /// always pass one; on failure only the panel is hidden and no callback or toast follows.
    /// </summary>
    public void MapAccount(string token, string accesstoken, int linkType, System.Action<WSRootData> resultCallback) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_User + CMD_LinkSocial;

        // The body is built by string joining and uses the token parameter, unlike most methods
        // here, which read ShareData.Token.
        string data = "{\"token\":\"" + token + "\",\"accessToken\":\"" + accesstoken + "\",\"linkType\":" + linkType + "}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            WSRootData loginData = WSHelper.GetData<WSRootData>(jsonRespone);
            resultCallback(loginData);

        }, delegate (string msg) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        }));
    }

    public void GetShopCategory() {
        // Runs silently: no waiting panel, and with a null failure callback an error leaves
        // ShareData.ListShopCategory as it was.
        string url = ApiDomain + CTRL_Shop + CMD_ShopCategory;

        string data = "{\"token\":\"" + ShareData.Token + "\"}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            MyDebug.Log("Get shop category result: " + jsonRespone);
            // Replaces the stored category list with whatever the response parses to.
            ShareData.ListShopCategory = WSHelper.GetData<WSShopCategoryData>(jsonRespone);
        }, null));
    }

    /// <summary>
    /// Gem items come from a single request that replaces the stored list. Hero and item lists are
    /// paged: each non-empty page is appended and the next page is requested, until an empty or
    /// null page ends the loop, hides the panel and calls onLoadingComplete once. E.g. pages of 10
    /// and 4 items and then an empty page 3 make three requests and leave 14 items.
    /// </summary>
    public void GetShopCategoryItemByType(int categoryType, int page = 1, System.Action onLoadingComplete = null) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_Shop + CMD_ShopItemInCategory;

        JSONClass jsonData = new JSONClass();
        jsonData["token"] = ShareData.Token;
        jsonData["productType"].AsInt = categoryType;
        jsonData["page"].AsInt = page;
        // Any categoryType other than the three handled here sends no request and never calls
        // onLoadingComplete.
        switch (categoryType) {
            case (int)ProductType.Gem:
                StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
                    MyDebug.Log("Category: " + categoryType + " page: " + page + ". Result: " + jsonRespone);
                    WSGemItemData data = WSHelper.GetData<WSGemItemData>(jsonRespone);
                    if (ShareData.ListGemItemData != null) {
                        // The gem list is cleared whatever the page number, so each gem call
                        // replaces the list rather than extending it.
                        ShareData.ListGemItemData.data.Clear();
                    }
                    else {
                        ShareData.ListGemItemData = new WSGemItemData();
                    }
                    ShareData.ListGemItemData.data.AddRange(data.data);
                    Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                    if (onLoadingComplete != null) {
                        onLoadingComplete();
                    }

                }, delegate (string err) {
                    Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                }));
                break;
            case (int)ProductType.Hero:
                StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
                    MyDebug.Log("Category: " + categoryType + " page: " + page + ". Result: " + jsonRespone);
                    WSHeroItemData data = WSHelper.GetData<WSHeroItemData>(jsonRespone);
                    if (data != null && data.data.Count > 0) {
                        // Clearing only on page 1 lets later pages accumulate; starting a call at
                        // a page above 1 appends to the existing list instead.
                        if (page == 1) {
                            if (ShareData.ListHeroItemData != null) {
                                ShareData.ListHeroItemData.data.Clear();
                            }
                            else {
                                ShareData.ListHeroItemData = new WSHeroItemData();
                            }
                        }
                        ShareData.ListHeroItemData.data.AddRange(data.data);
                        // Each recursive call shows the panel again and keeps the same callback,
                        // so the caller hears only about the final, empty page.
                        GetShopCategoryItemByType(categoryType, page + 1, onLoadingComplete);
                    }
                    else {
                        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                        if (onLoadingComplete != null) {
                            onLoadingComplete();
                        }
                    }
                }, delegate (string err) {
                    // A failure stops paging midway, keeps the pages already appended and does not
                    // call onLoadingComplete.
                    Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                }));
                break;
            case (int)ProductType.Item:
                StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
                    MyDebug.Log("Category: " + categoryType + " page: " + page + ". Result: " + jsonRespone);
                    WSItemItemData data = WSHelper.GetData<WSItemItemData>(jsonRespone);
                    if (data != null && data.data.Count > 0) {
                        if (page == 1) {
                            if (ShareData.ListItemItemData != null) {
                                ShareData.ListItemItemData.data.Clear();
                            }
                            else {
                                ShareData.ListItemItemData = new WSItemItemData();
                            }
                        }
                        ShareData.ListItemItemData.data.AddRange(data.data);
                        GetShopCategoryItemByType(categoryType, page + 1, onLoadingComplete);
                    }
                    else {
                        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                        if (onLoadingComplete != null) {
                            onLoadingComplete();
                        }
                    }
                }, delegate (string err) {
                    Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                }));
                break;
        }
    }

    public void GetRoomInfo(string token, System.Action<WSRoomData> onSuccess) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_Room + CMD_GetList;

        // The body takes its token from ShareData. onSuccess is optional, and a failure shows the
        // error text as a toast.
        string data = "{\"token\":\"" + ShareData.Token + "\"}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("Get list room: " + jsonRespone);
            if (onSuccess != null) {
                onSuccess(WSHelper.GetData<WSRoomData>(jsonRespone));
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            Toast.Instance.ShowToast(err);
        }));
    }

    public void GetTopPlayer(string token, System.Action<WSTopPlayerData> onSuccess) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        // Same pattern as the room list: optional callback with parsed data, and an error toast on
        // failure.
        string url = ApiDomain + CTRL_Game_Server + CMD_TOP_ELO;

        string data = "{\"token\":\"" + ShareData.Token + "\"}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("Get top elo: " + jsonRespone);
            if (onSuccess != null) {
                onSuccess(WSHelper.GetData<WSTopPlayerData>(jsonRespone));
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            Toast.Instance.ShowToast(err);
        }));
    }

    public void GetTopPlayerTier(string token, int rank, int tier, System.Action<WSTopPlayerData> onSuccess) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_Game_Server + CMD_TOP_ELO_TIER;

        // E.g. rank 2 and tier 3 give {"token":"…","rank":2,"tier":3}; both numbers go in
        // unquoted.
        string data = "{\"token\":\"" + ShareData.Token + "\",\"rank\":" + rank + ",\"tier\":" + tier + "}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("Get top elo tier: " + jsonRespone);
            if (onSuccess != null) {
                onSuccess(WSHelper.GetData<WSTopPlayerData>(jsonRespone));
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            Toast.Instance.ShowToast(err);
        }));
    }

    public void GetListCardType(string token, System.Action<WSCardType> onSuccess) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        // Returns the parsed card-type list to an optional callback; a failure hides the panel and
        // shows a toast.
        string url = ApiDomain + CTRL_Shop + CMD_CardType;

        string data = "{\"token\":\"" + ShareData.Token + "\"}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("Get card types: " + jsonRespone);
            if (onSuccess != null) {
                onSuccess(WSHelper.GetData<WSCardType>(jsonRespone));
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            Toast.Instance.ShowToast(err);
        }));
    }

    public void Topup(string token, string cardType, string pin, string seri, System.Action<WSTopupResult> onSuccess) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_Shop + CMD_CardTopup;

        // Card type, pin and serial go in as JSON strings joined by hand beside the stored token.
        string data = "{\"token\":\"" + ShareData.Token + "\",\"cardType\":\"" + cardType + "\",\"pin\":\"" + pin + "\",\"seri\":\"" + seri + "\"}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("Get topup success: " + jsonRespone);
            if (onSuccess != null) {
                // Runs for any response that arrives without a transport error, so the caller must
                // check the server's result inside WSTopupResult itself.
                onSuccess(WSHelper.GetData<WSTopupResult>(jsonRespone));
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            Toast.Instance.ShowToast(err);
        }));
    }

    /// <summary>
    /// Pages through top-up history like the hero and item lists: page 1 clears the stored history,
    /// each non-empty page is appended and the next one requested, and an empty or null page ends
    /// the loop with one onLoadingComplete call.
    /// </summary>
    public void GetTopupHistory(string token, int page = 1, System.Action onLoadingComplete = null) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_Shop + CMD_CardTopupHistory;

        string data = "{\"token\":\"" + ShareData.Token + "\",\"page\":" + page + "}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            MyDebug.Log("Topup history page: " + page + ". Result: " + jsonRespone);
            // Named data1 because the lambda sits in the scope of the local data body string, and
            // C# does not let a lambda local share that name.
            WSTopupHistory data1 = WSHelper.GetData<WSTopupHistory>(jsonRespone);
            if (data1 != null && data1.data.Count > 0) {
                if (page == 1) {
                    if (ShareData.ListTopupHistory != null) {
                        ShareData.ListTopupHistory.data.Clear();
                    }
                    else {
                        ShareData.ListTopupHistory = new WSTopupHistory();
                    }
                }
                ShareData.ListTopupHistory.data.AddRange(data1.data);
                // Recursion passes the same token and callback on; a failure at any page stops the
                // loop without calling onLoadingComplete.
                GetTopupHistory(token, page + 1, onLoadingComplete);
            }
            else {
                Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
                if (onLoadingComplete != null) {
                    onLoadingComplete();
                }
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Sends an in-app purchase receipt. For the Android store the receipt becomes an object with
    /// data and signature; for any other type it is sent as a plain string.
    /// </summary>
    public void Purchase(int type, string receipt, string signature) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        string url = ApiDomain + CTRL_Shop + CMD_Topup_Inapp;

        JSONClass jsonData = new JSONClass();
        jsonData["token"] = ShareData.Token;
        jsonData["type"].AsInt = type;
        if (type == (int)Store.Android) {
            // SimpleJSON creates the nested receipt object on this first write to a missing key,
            // so no explicit object is built.
            jsonData["receipt"]["data"] = receipt;
            jsonData["receipt"]["signature"] = signature;
        }
        else {
            jsonData["receipt"] = receipt;
        }

        StartCoroutine(SendRequestToWS(url, jsonData.ToJSON(), delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            SimpleJSON.JSONNode purchaseData1 = SimpleJSON.JSON.Parse(jsonRespone);
            // Code 1 shows a thank-you toast with the granted gem count, e.g. 100 gives "… 100
            // gems", and asks the network handler to refresh the gem total; any other code shows
            // the server's msg.
            if (purchaseData1["code"].AsInt == 1) {
                int gem = purchaseData1["data"]["gem"].AsInt;
                Toast.Instance.ShowToast(Localization.Get("Toast.ThankForYourPurchase") + " " + gem + " gems");
                MyNetworkHandler.Instance.UpdateGem();
            }
            else {
                Toast.Instance.ShowToast((string)purchaseData1["msg"]);
            }
        }, delegate (string err) {
            // A transport failure only hides the panel; the player sees no toast for it.
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
        }));
    }

    public void GetSeason(System.Action<WSSeason> onSuccess) {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        // Same pattern as the other single-shot getters: panel on, optional callback with parsed
        // season data, and an error toast on failure.
        string url = ApiDomain + CTRL_Events + CMD_GetSeason;

        string data = "{\"token\":\"" + ShareData.Token + "\"}";
        StartCoroutine(SendRequestToWS(url, data, delegate (string jsonRespone) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            MyDebug.Log("Get season: " + jsonRespone);
            if (onSuccess != null) {
                onSuccess(WSHelper.GetData<WSSeason>(jsonRespone));
            }
        }, delegate (string err) {
            Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(false);
            Toast.Instance.ShowToast(err);
        }));
    }
}
