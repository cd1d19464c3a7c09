/*
 * Routes the game client's SmartFoxServer traffic. It hooks connection, login and extension events
 * on the connector's SmartFox client, logs in once a connection is up, and sends and receives the
 * custom extension commands. Each request method in the API region builds an SFSObject and sends
 * an ExtensionRequest under a short command string. The server's reply comes back through
 * OnExtensionResponse, which switches on that same string and passes the payload to a private
 * handler or to whichever scene singleton is non-null. Most request methods show the shared
 * waiting panel and their reply handlers hide it again. Handlers write results into ShareData and
 * MyUserInfo, then broadcast EventManager events or refresh an open dialog so the UI rereads that
 * state.
 */
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Requests;
using System.Collections.Generic;
using System;
using System.Collections;
using Sfs2X.Entities.Variables;
using Newtonsoft.Json;
using tdpvp.manager.map;
using System.Security.Cryptography;
using TowerDefense.Data;
using UnityEngine;

namespace TowerDefence.Network
{
    /// <summary>
    /// Reached only through Instance. It keeps no per-request state, so every outcome of a reply
    /// lives in ShareData, MyUserInfo or the scenes and dialogs it calls.
    /// </summary>
    public class MyNetworkHandler
    {
        #region Variable
        /// <summary>
        /// Filled on the first read of Instance and never cleared or replaced by this class.
        /// </summary>
        static MyNetworkHandler _instance;
        /// <summary>
        /// Captured once in the constructor. It supplies the SmartFox client, the default host and
        /// TCP port, and the zone used for token logins.
        /// </summary>
        NetworkConnector _connector;
        #endregion

        #region Properties
        public static MyNetworkHandler Instance
        {
            get
            {
                // The first access constructs the handler, which reads NetworkConnector.Instance
                // at that moment. Every later access returns that same object.
                if (_instance == null)
                {
                    _instance = new MyNetworkHandler();
                }
                return _instance;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Private, so Instance is the only way to get a handler.
        /// </summary>
        MyNetworkHandler()
        {
            _connector = NetworkConnector.Instance;
        }

        /// <summary>
        /// Must run before a connection is made, or the CONNECTION and LOGIN events that start the
        /// login chain are missed. CONNECTION leads to OnConnection sending the login request,
        /// LOGIN to OnLogin starting UDP and lag monitoring, and EXTENSION_RESPONSE to the command
        /// switch in OnExtensionResponse.
        /// </summary>
        public void AddEventListener()
        {
            _connector.SfsServices.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            _connector.SfsServices.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            _connector.SfsServices.AddEventListener(SFSEvent.LOGIN, OnLogin);
            _connector.SfsServices.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            _connector.SfsServices.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            // Both of these handlers are anonymous lambdas with no stored reference, so
            // RemoveEventListener has nothing to pass back for them. The UDP one only logs the
            // success flag.
            _connector.SfsServices.AddEventListener(SFSEvent.UDP_INIT, (BaseEvent e) =>
            {
                MyDebug.Log("Init UDP " + (bool)e.Params["success"]);
            });
            // PING_PONG events come from the lag monitor that OnLogin enables. A lagValue of 42 is
            // shown as "42ms" in the persistent ping label.
            _connector.SfsServices.AddEventListener(SFSEvent.PING_PONG, (BaseEvent e) =>
            {
                int lagValue = (int)e.Params["lagValue"];
                DontDestroy.Instance.PingLbl.text = lagValue + "ms";
            });
        }

        /// <summary>
        /// Detaches only the connection, login and extension-response handlers. CONNECTION_LOST,
        /// LOGIN_ERROR and the UDP and ping callbacks stay attached after this call.
        /// </summary>
        public void RemoveEventListener()
        {
            _connector.SfsServices.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
            _connector.SfsServices.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
            _connector.SfsServices.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        }

        /// <summary>
        /// Runs when any connect attempt finishes, including the reconnect to a game server started
        /// by an FC reply, so a second login is sent on that server too.
        /// </summary>
        public void OnConnection(BaseEvent evt)
        {
            // The boxed flag is turned into text and parsed back, so a boxed true becomes "True"
            // and parses as true.
            bool success = bool.Parse(evt.Params["success"].ToString());

            // On failure a toast appears, the waiting panel is hidden and the login buttons are
            // restored so the user can retry. The method does not return here; it goes on to the
            // IsConnected check, and a login is sent only when that check reports a connection.
            if (!success)
            {
                Toast.Instance.ShowToast(Localization.Get("Toast.CantConnectServer"));
                DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
                // The buttons are restored only when the login scene singleton exists.
                if (LoginScene.Instance != null)
                {
                    LoginScene.Instance.ShowLoginButtons();
                }
            }
            Debug.Log("OnConnection " + evt.Params["success"]);

            if (NetworkConnector.Instance.SfsServices.IsConnected)
            {
                // Without a stored token the plain username and password are sent. With one, the
                // password is left empty, the token goes into the login parameters under
                // ParamId.token, and the request is addressed to the connector's zone.
                if (ShareData.Token == null)
                {
                    MyDebug.Log("Login username: " + ShareData.Username);
                    NetworkConnector.Instance.SfsServices.Send(new LoginRequest(ShareData.Username, ShareData.Password));
                }
                else
                {
                    MyDebug.Log("Login username: " + ShareData.Username);
                    ISFSObject loginParam = new SFSObject();
                    loginParam.PutUtfString(ParamId.token, ShareData.Token);
                    NetworkConnector.Instance.SfsServices.Send(new LoginRequest(ShareData.Username, string.Empty, NetworkConnector.Instance.Zone, loginParam));
                }
            }
        }

        /// <summary>
        /// Any reason other than a manual disconnect counts as a failure: a toast appears and the
        /// Login scene loads from wherever the player is. A manual disconnect only logs the reason.
        /// </summary>
        private void OnConnectionLost(BaseEvent evt)
        {
            // Get event parameters
            String reason = (string)evt.Params["reason"];
            Debug.LogError("Connection was lost, Reason: " + reason);
            if (!reason.Equals(ClientDisconnectionReason.MANUAL))
            {

                // Show a friendly dialog message
                Toast.Instance.ShowToast(Localization.Get("Toast.CantConnectServer"));

                BaseScene.ChangeSceneFromAnywhere("Login");
            }
        }

        /// <summary>
        /// UDP is started on the same host and port as the TCP connection. The lag monitor enabled
        /// next is what produces the PING_PONG events shown in the ping label; the clock is then
        /// synchronised with the server's.
        /// </summary>
        void OnLogin(BaseEvent evt)
        {
            // Runs only after the server accepts a login sent by OnConnection, whether the
            // password or the token path was used.
            MyDebug.Log("OnConnection " + evt.Params["success"]);

            MyDebug.Log("Login success ");

            MyDebug.Log("Init UDP " + _connector.DefaultHost + " port " + _connector.DefaultTcpPort);
            // InitUDP reads DefaultHost and DefaultTcpPort when the login succeeds. After an FC
            // reply has repointed the connector, the UDP channel therefore follows to the game
            // server.
            _connector.SfsServices.InitUDP(_connector.DefaultHost, _connector.DefaultTcpPort);
            NetworkConnector.Instance.SfsServices.EnableLagMonitor(true);
            // The reply to this arrives as SFCommand.GET_TIME_SERVER, and the dispatcher passes it
            // to TimeSync.Instance.OnGetTimeServer.
            TimeSync.Instance.GetTimeServer();
        }

        /// <summary>
        /// As a failed connection does: the server's message is shown and the login buttons return.
        /// </summary>
        void OnLoginError(BaseEvent evt)
        {
            // The raw errorMessage goes both to the console and, without localization, to the
            // toast. The extension handlers below instead treat their error strings as
            // localization keys.
            Console.WriteLine("Login failure: " + (string)evt.Params["errorMessage"]);
            Toast.Instance.ShowToast((string)evt.Params["errorMessage"]);
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            if (LoginScene.Instance != null)
            {
                LoginScene.Instance.ShowLoginButtons();
            }
        }

        /// <summary>
        /// Handle response to custom extension response 
        /// </summary>
        public void OnExtensionResponse(BaseEvent evt)
        {
            // Both values are read with the as operator. A cmd that is not a string, or params
            // that are not an SFSObject, arrive as null, and a null cmd matches no case.
            string cmd = evt.Params["cmd"] as string;
            ISFSObject dataObject = evt.Params["params"] as SFSObject;

            // There is no default branch, so unknown commands are dropped silently. Scene-bound
            // cases try their scene singletons in the order written, so the loaded scene decides
            // who handles the payload.
            switch (cmd)
            {
                case SFCommand.GET_TIME_SERVER:
                    TimeSync.Instance.OnGetTimeServer(dataObject);
                    break;
                // Only logged; no state changes.
                case "JRT":
                    MyDebug.Log("JOIN_ROOM_TYPE");
                    break;
                case "FC":
                    MyDebug.Log("FOUND_COMPETITOR");

                    // The payload names a game server as host:port. A value "h:9933" splits into
                    // "h" and "9933", sets the connector's host to h and its TCP port to 9933, and
                    // reconnects, after which OnConnection logs in again on that server. An empty
                    // address, or one that does not split into exactly two parts, is ignored. A
                    // non-numeric port makes int.Parse throw a FormatException.
                    string gameServerAddress = dataObject.GetUtfString(ParamId.gameServerAddress);
                    if (!string.IsNullOrEmpty(gameServerAddress))
                    {

                        Debug.LogError("OnFoundCompetition " + gameServerAddress);
                        string[] hostName = gameServerAddress.Split(':');
                        if (hostName != null && hostName.Length == 2)
                        {
                            NetworkConnector.Instance.DefaultHost = hostName[0];
                            NetworkConnector.Instance.DefaultTcpPort = int.Parse(hostName[1]);
                            NetworkConnector.Instance.Connect();
                        }
                    }
                    break;
                case "pR":
                    MyDebug.Log("PLAYER_READY");
                    // The waiting panel is hidden even when no PrePvp scene is present to take the
                    // payload.
                    DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
                    if (PrePvpScene.Instance != null)
                    {
                        PrePvpScene.Instance.OnPlayerReady(dataObject);
                    }
                    break;
                case "gW":
                    // The PrePvp, Map and Campaign scenes are tried in that order. If none is
                    // loaded, the payload is kept in ShareData.challengeData instead of being
                    // dropped.
                    MyDebug.Log("GAME_WAITING");
                    if (PrePvpScene.Instance != null)
                    {
                        PrePvpScene.Instance.OnGameWaiting(dataObject);
                    }
                    else if (MapScene.Instance != null)
                    {
                        MapScene.Instance.OnGameWaiting(dataObject);
                    }
                    else if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnGameWaiting(dataObject);
                    }
                    else
                    {
                        MyDebug.Log("Save game waiting data");
                        ShareData.challengeData = dataObject;
                    }

                    break;
                case "GUI":
                    MyDebug.Log("GET_USER_INFO");
                    // Handled only while the login scene exists; elsewhere the reply is discarded.
                    if (LoginScene.Instance != null)
                    {
                        LoginScene.Instance.OnGetUserInfo(dataObject);
                    }
                    break;
                case "sC":
                    MyDebug.Log("START_CAMPAIN");
                    OnStartCampaign(dataObject);
                    break;
                case "eG":
                    MyDebug.Log("ENTER_GAME");
                    // Map data and PvP mode are set before any scene sees the payload, so both
                    // change even when none of the listed scenes is loaded. In the campaign scene
                    // this reply only triggers a change to the Campaign scene.
                    MapHelper.mapData = new MapData(dataObject);
                    ShareData.GameMode = Const.GAME_MODE_PVP;
                    if (PrePvpScene.Instance != null)
                    {
                        PrePvpScene.Instance.OnEnterGame(dataObject);
                    }                                        
                    else if (MapScene.Instance != null)
                    {
                        MapScene.Instance.OnEnterGame(dataObject);
                    }
                    else if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.ChangeScene("Campaign");
                    }
                    break;
                case "sG":
                    MyDebug.Log("START_GAME");
                    // Only the campaign scene receives the start payload.
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnStartGame(dataObject);
                    }
                    break;
                case SFCommand.END_GAME:
                    // The campaign scene gets the end-of-game payload; from PrePvp the game
                    // returns to Main without reading it.
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnEndGame(dataObject);
                    }
                    else if (PrePvpScene.Instance != null)
                    {
                        PrePvpScene.Instance.ChangeScene("Main");
                    }
                    break;
                case "cCp":
                    MyDebug.Log("COMPLETE_CAMPAIGN");
                    // This case and the in-game cases below it through SOLDIER_ATK go only to the
                    // campaign scene and are dropped in any other scene.
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnCompleteCampaign(dataObject);
                    }
                    break;
                case SFCommand.UPDATE_DATA:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnUpdateData(dataObject);
                    }
                    break;
                case SFCommand.UPDATE_POS:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnUpdatePosition(dataObject);
                    }
                    break;
                case SFCommand.USE_ITEM:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnUsetItem(dataObject);
                    }
                    break;
                case "uIC":
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnUsetItemCampaign(dataObject);
                    }
                    break;                
                // Matched but deliberately empty, so this reply has no effect on the client.
                case SFCommand.HERO_LEVELUP:
                    break;
                case SFCommand.WAVE_INFOR:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnGetWaveInfo(dataObject);
                    }
                    break;
                case SFCommand.ATTACK_CMD:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnAttack(dataObject);
                    }
                    break;
                case SFCommand.MOVETO_ATTACK_TARGET:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnMoveToAttackTarget(dataObject);
                    }
                    break;
                case SFCommand.SUMMON_MONSTERS:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnSummonMonster(dataObject);
                    }
                    break;
                case SFCommand.BUILD_TOWER:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnBuildTower(dataObject);
                    }
                    break;
                case SFCommand.LEVELUP_TOWER:
                     if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnUpgradeTower(dataObject);
                    }
                     break;
                case SFCommand.SELL_TOWER:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnSellTower(dataObject);
                    }
                    break;                
                case SFCommand.TOWER_ATTACK:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnTowerAttack(dataObject);
                    }
                    break;
                case SFCommand.TOWER_CAMP:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnChangeTowerCamp(dataObject);
                    }
                    break;
                case SFCommand.CREATE_SOLDIER:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnCreateSoldier(dataObject);
                    }
                    break;
                case SFCommand.SOLDIER_MOVE_ON:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnSoldierMoveOn(dataObject);
                    }
                    break;                
                case SFCommand.SOLDIER_ACTIVE_SKILL:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnSoldierPlaySkill(dataObject);
                    }
                    break;
                case SFCommand.SOLDIER_ATK:
                    if (CampaignScene.Instance != null)
                    {
                        CampaignScene.Instance.OnSoldierAttack(dataObject);
                    }
                    break;
                // From here on, each case answers a request sent by the API region below under the
                // same command string. For example, BuyItem sends bIm and its reply lands at the
                // bIm case.
                case "DRI":
                    OnReceiveFreeItemInfo(dataObject);
                    break;
                case "DFPR":
                    OnReceiveFirstPvpReward(dataObject);
                    break;
                case "FRAT":
                    OnReceiveFreeGemAfterTime(dataObject);
                    break;
                case "bGs":
                    OnBuyGem(dataObject);
                    break;
                case "bIm":
                    OnBuyItem(dataObject);
                    break;
                case "bHP":
                    OnBuyHero(dataObject);
                    break;
                case "tNM":
                    OnTrainingResult(dataObject);
                    break;
                // Serves both FinishTrainSoldier and FinishTrainHero, which share this command.
                case "fTS":

                    OnFinishTrainSoldier(dataObject);
                    break;
                case "dLH":
                    OnDeleteHero(dataObject);
                    break;
                case "rSH":
                    OnResetHero(dataObject);
                    break;
                case "rHS":
                    OnResetHeroSkill(dataObject);
                    break;
                case "uSH":
                    OnUpgradeHeroSkill(dataObject);
                    break;
                case "rNH":
                    OnRenameHero(dataObject);
                    break;
                // uGT and rUT come from UpgradeTower and ResetSkillTower. Both replies carry the
                // full tower-upgrade table, so one handler serves them.
                case "uGT":
                    OnSkillTowerChanged(dataObject);
                    break;
                case "rUT":
                    OnSkillTowerChanged(dataObject);
                    break;
                case "wVD":
                    OnWatchedVideoAds(dataObject);
                    break;
                case "FIV":
                    OnInviteFriendResult(dataObject);
                    break;
                // GFDs and ASF, from GetFriendList and AddSocialFriends, both end in a full
                // rebuild of the friend buckets.
                case "GFDs":
                    OnGetFriendListResult(dataObject);
                    break;
                case "ACF":
                    OnFriendAccept(dataObject);
                    break;
                case "RMF":
                    OnFriendRemove(dataObject);
                    break;
                case "ASF":
                    OnGetFriendListResult(dataObject);
                    break;
                // The three challenge commands cover three things: the reply to the player's own
                // invitation, an invitation pushed from another player, and the reply to accepting
                // one.
                case "JRTBI":
                    OnChallengeResult(dataObject);
                    break;
                case "JRTBIR":
                    OnReceiveInviteChallenge(dataObject);
                    break;
                case "JRTBIA":
                    OnAcceptChallengetResult(dataObject);
                    break;
                case "CUrN":
                    OnChangeUserName(dataObject);
                    break;
            }
        }

        /// <summary>
        /// Sets campaign mode, deserializes the mapInfo JSON string with Json.NET and calls parse
        /// on the result. It then copies six string fields of that object into a fresh SFSObject
        /// under matching ParamId keys. This lets MapData be built through the same SFSObject
        /// constructor the eG reply uses for PvP. Both ShareData.mapInfo and MapHelper.mapData are
        /// assigned before the Campaign scene is requested.
        /// </summary>
        void OnStartCampaign(ISFSObject dataObj)
        {
            ShareData.GameMode = Const.GAME_MODE_CAMPAIGN;
            ShareData.mapInfo = JsonConvert.DeserializeObject<MapInfo>(dataObj.GetUtfString(ParamId.mapInfo));
            ShareData.mapInfo.parse();
            ISFSObject metaData = new SFSObject();
            metaData.PutUtfString(ParamId.buildPoints, ShareData.mapInfo.buildPoints);
            metaData.PutUtfString(ParamId.movePaths, ShareData.mapInfo.movePaths);
            metaData.PutUtfString(ParamId.otherBuildings, ShareData.mapInfo.otherBuildings);
            metaData.PutUtfString(ParamId.backgrounds, ShareData.mapInfo.backgrounds);
            metaData.PutUtfString(ParamId.decorators, ShareData.mapInfo.decorators);
            metaData.PutUtfString(ParamId.pathCollider, ShareData.mapInfo.pathCollider);
            MapHelper.mapData = new MapData(metaData);
            BaseScene.ChangeSceneFromAnywhere("Campaign");
        }

        /// <summary>
        /// The error-first pattern most handlers here share: a null or empty error string means
        /// success and the payload is applied; otherwise the string is used as a localization key
        /// for a toast. Here success overwrites the gem total and broadcasts UPDATE_GEM. The
        /// waiting panel is not touched, matching WatchedVideoAds, which never shows it.
        /// </summary>
        void OnWatchedVideoAds(ISFSObject dataObj)
        {
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                int gem = dataObj.GetInt(ParamId.userGems);
                ShareData.MyUserInfo.gems = gem;
                EventManager.Broadcast(EventName.UPDATE_GEM);
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Answers UpdateGem. There is no error check: the reply's userGems always overwrites the
        /// local gem total before listeners are told.
        /// </summary>
        void OnBuyGem(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            ShareData.MyUserInfo.gems = dataObj.GetInt(ParamId.userGems);
            EventManager.Broadcast(EventName.UPDATE_GEM);
        }

        /// <summary>
        /// Passes the payload to the free-gem shop dialog when it is open. Otherwise the reply only
        /// hides the waiting panel.
        /// </summary>
        void OnReceiveFreeItemInfo(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            ShopFreeGemDialog dialog = (ShopFreeGemDialog)DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_FREE_GEM_DIALOG);
            if (dialog != null)
            {
                dialog.OnReceiveFreeItemInfo(dataObj);
            }
        }

        /// <summary>
        /// On success the gem total is replaced, and the firstPvPReward integer is spliced into the
        /// toast, so 50 gives the localized text followed by "50 gems". An open free-gem dialog is
        /// then told the reward was received.
        /// </summary>
        void OnReceiveFirstPvpReward(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                ShareData.MyUserInfo.gems = dataObj.GetInt(ParamId.userGems);
                EventManager.Broadcast(EventName.UPDATE_GEM);
                Toast.Instance.ShowToast(Localization.Get("Toast.YouHaveReceived") + " " + dataObj.GetInt(ParamId.firstPvPReward) + " gems");

                ShopFreeGemDialog dialog = (ShopFreeGemDialog)DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_FREE_GEM_DIALOG);
                if (dialog != null)
                {
                    dialog.OnReceivePvpReward();
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Follows the same steps as the first-win reward, with the amount read from
        /// freeRewardAfterTime. It also passes the remain and duration integers, in that order, to
        /// an open free-gem dialog.
        /// </summary>
        void OnReceiveFreeGemAfterTime(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                ShareData.MyUserInfo.gems = dataObj.GetInt(ParamId.userGems);
                EventManager.Broadcast(EventName.UPDATE_GEM);
                Toast.Instance.ShowToast(Localization.Get("Toast.YouHaveReceived") + " " + dataObj.GetInt(ParamId.freeRewardAfterTime) + " gems");

                ShopFreeGemDialog dialog = (ShopFreeGemDialog)DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_FREE_GEM_DIALOG);
                if (dialog != null)
                {
                    dialog.OnReceiveFreeGemAfterTime(dataObj.GetInt(ParamId.remain), dataObj.GetInt(ParamId.duration));
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// The gem total and UPDATE_GEM are applied before the error check, so the reply's gem
        /// count is written whether or not the purchase worked. When showGemShop is true, shop
        /// items are fetched through WebAPIConfig and the gem shop dialog opens in its callback. In
        /// that branch this method leaves the waiting panel as it is.
        /// </summary>
        void OnBuyItem(ISFSObject dataObj)
        {
            string error = dataObj.GetUtfString(ParamId.error);
            bool showGemShop = dataObj.GetBool(ParamId.showGemShop);
            ShareData.MyUserInfo.gems = dataObj.GetInt(ParamId.userGems);
            EventManager.Broadcast(EventName.UPDATE_GEM);

            if (showGemShop)
            {
                Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(1, 1, () =>
                {
                    DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_GEM_DIALOG);
                });
            }
            else
            {
                DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            }


            if (string.IsNullOrEmpty(error))
            {
                // UpdateUserItem receives the item type and the quantity taken from the reply.
                ShareData.UpdateUserItem(dataObj.GetInt(ParamId.itemType), dataObj.GetInt(ParamId.itemQuantity));
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }

            // Broadcast on both success and error, so item counters redraw either way.
            EventManager.Broadcast(EventName.UPDATE_ITEM_QUANTITY);
        }

        /// <summary>
        /// Starts like OnBuyItem: gems, UPDATE_GEM and the showGemShop choice all come before the
        /// error check.
        /// </summary>
        void OnBuyHero(ISFSObject dataObj)
        {
            string error = dataObj.GetUtfString(ParamId.error);
            bool showGemShop = dataObj.GetBool(ParamId.showGemShop);
            ShareData.MyUserInfo.gems = dataObj.GetInt(ParamId.userGems);
            EventManager.Broadcast(EventName.UPDATE_GEM);

            if (showGemShop)
            {
                Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(1, 1, () =>
                {
                    DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_GEM_DIALOG);
                });
            }
            else
            {
                DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            }

            if (string.IsNullOrEmpty(error))
            {
                // The heroes in the reply are shown in the summon dialog that ShowDialog opens and
                // returns, and merged into the cached user info through UpdateHero.
                List<HeroInfoData> listHero = BaseData.GetArrayObject<HeroInfoData>(dataObj.GetSFSArray(ParamId.userHeroes));
                SummonHeroDialog shd = ((SummonHeroDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.SUMMON_HERO_DIALOG));
                shd.SetHeroes(listHero);
                ShareData.MyUserInfo.UpdateHero(listHero);

                // Only when the reply carries duration: the remaining free hero-pack count drops
                // by one, and TimeRemainOpenHeroPack takes that value, read as a long.
                if (dataObj.ContainsKey(ParamId.duration))
                {
                    ShareData.MyUserInfo.FreeItemInfo.numRemainOpenHeroPack--;
                    ShareData.MyUserInfo.FreeItemInfo.TimeRemainOpenHeroPack = dataObj.GetLong(ParamId.duration);
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Answers both TrainSoldier and TrainHero, which share the tNM command. The key present in
        /// the reply picks the branch, and soliderSpecId is tested before heroId. A reply with
        /// neither key changes nothing but still hides the panel.
        /// </summary>
        void OnTrainingResult(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // Read once for whichever branch runs. It is stored divided by 1000f, so a
                // duration of 90000 becomes 90.
                long trainTime = dataObj.GetLong(ParamId.duration);
                if (dataObj.ContainsKey(ParamId.soliderSpecId))
                {
                    MinionInfo minionInfo = ShareData.MyUserInfo.GetMinionInfoById(dataObj.GetInt(ParamId.soliderSpecId));
                    if (minionInfo != null)
                    {
                        // The training flag is set to 1 locally from this reply alone. An id
                        // missing from the cache skips the update, but the open dialog is still
                        // refreshed.
                        minionInfo.training = 1;
                        minionInfo.TrainingRemainTime = trainTime / 1000f;
                    }

                    BaseDialog shopSoldierDialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_SOLDIER_DIALOG);
                    if (shopSoldierDialog != null)
                    {
                        ((ShopSoldierDialog)shopSoldierDialog).UpdateUI();
                    }
                }
                else if (dataObj.ContainsKey(ParamId.heroId))
                {
                    HeroInfoData heroInfo = ShareData.MyUserInfo.GetHeroInfoById(dataObj.GetInt(ParamId.heroId));
                    if (heroInfo != null)
                    {
                        heroInfo.training = 1;
                        heroInfo.TrainingRemainTime = trainTime / 1000f;
                    }

                    BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                    if (dialog != null)
                    {
                        ((SelectHeroDialog)dialog).UpdateUI();
                    }
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Answers FinishTrainSoldier and FinishTrainHero, branching on which id key the reply
        /// holds. The gem total is replaced and UPDATE_GEM broadcast before either branch.
        /// </summary>
        void OnFinishTrainSoldier(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                ShareData.MyUserInfo.gems = dataObj.GetInt(ParamId.userGems);
                EventManager.Broadcast(EventName.UPDATE_GEM);

                if (dataObj.ContainsKey(ParamId.soliderSpecId))
                {
                    // A temporary MinionInfo is parsed from userMinions only to learn the spec id.
                    // Its level, training flag and remaining time are then copied into the cached
                    // entry; other cached fields stay as they were.
                    MinionInfo minionInfo = new MinionInfo(dataObj.GetSFSObject(ParamId.userMinions));
                    MinionInfo minionInfoTemp = ShareData.MyUserInfo.GetMinionInfoById(minionInfo.soldierSpec.soliderSpecId);
                    if (minionInfoTemp != null)
                    {
                        minionInfoTemp.minionLevel = minionInfo.minionLevel;
                        minionInfoTemp.training = minionInfo.training;
                        minionInfoTemp.TrainingRemainTime = minionInfo.TrainingRemainTime;
                    }

                    BaseDialog shopSoldierDialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_SOLDIER_DIALOG);
                    if (shopSoldierDialog != null)
                    {
                        ((ShopSoldierDialog)shopSoldierDialog).UpdateUI();
                    }
                }
                else if (dataObj.ContainsKey(ParamId.heroId))
                {
                    // Here the temporary HeroInfoData only yields heroId. The cached hero is then
                    // refilled in place from the same userHeroes object through FromSFFObject.
                    HeroInfoData heroInfo = new HeroInfoData(dataObj.GetSFSObject(ParamId.userHeroes));
                    HeroInfoData heroInfoTemp = ShareData.MyUserInfo.GetHeroInfoById(heroInfo.heroId);
                    if (heroInfoTemp != null)
                    {
                        heroInfoTemp.FromSFFObject(dataObj.GetSFSObject(ParamId.userHeroes));
                    }

                    BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                    if (dialog != null)
                    {
                        ((SelectHeroDialog)dialog).UpdateUI();
                    }
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnDeleteHero(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // The soul amount for the hero's class is overwritten with the total from the
                // reply, not added to.
                HeroSoulInfo soulInfo = new HeroSoulInfo(dataObj.GetSFSObject(ParamId.userSouls));
                ShareData.MyUserInfo.GetSoulInfo(soulInfo.heroClassify).amount = soulInfo.amount;
                // The hero is looked up before RemoveHeroInfo so the dialog still gets its data
                // after it leaves the cache. Swapping these two lines would lose that reference.
                HeroInfoData heroInfoData = ShareData.MyUserInfo.GetHeroInfoById(dataObj.GetInt(ParamId.heroId));
                ShareData.MyUserInfo.RemoveHeroInfo(dataObj.GetInt(ParamId.heroId));
                BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                if (dialog != null)
                {                   
                    ((SelectHeroDialog)dialog).DeleteHeroSuccess(heroInfoData);
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnResetHero(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // The same soul update as deletion comes first; the cached hero is then refreshed
                // in place from userHeroes.
                HeroSoulInfo soulInfo = new HeroSoulInfo(dataObj.GetSFSObject(ParamId.userSouls));
                ShareData.MyUserInfo.GetSoulInfo(soulInfo.heroClassify).amount = soulInfo.amount;
                HeroInfoData heroInfo = new HeroInfoData(dataObj.GetSFSObject(ParamId.userHeroes));
                HeroInfoData heroInfoData = ShareData.MyUserInfo.GetHeroInfoById(heroInfo.heroId);
                if (heroInfoData != null)
                {
                    heroInfoData.FromSFFObject(dataObj.GetSFSObject(ParamId.userHeroes));
                }

                BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                if (dialog != null)
                {
                    ((SelectHeroDialog)dialog).UpdateUI();
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnResetHeroSkill(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // Only the hero record is refreshed from the reply; souls are not touched.
                HeroInfoData heroInfo = new HeroInfoData(dataObj.GetSFSObject(ParamId.userHeroes));
                HeroInfoData heroInfoData = ShareData.MyUserInfo.GetHeroInfoById(heroInfo.heroId);
                if (heroInfoData != null)
                {
                    heroInfoData.FromSFFObject(dataObj.GetSFSObject(ParamId.userHeroes));
                }

                BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                if (dialog != null)
                {
                    ((SelectHeroDialog)dialog).UpdateUI();
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnUpgradeHeroSkill(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                HeroInfoData heroInfoData = ShareData.MyUserInfo.GetHeroInfoById(dataObj.GetInt(ParamId.heroId));
                if (heroInfoData != null)
                {
                    // Skill points come straight from the reply before the levels are copied.
                    heroInfoData.skillPoints = dataObj.GetInt(ParamId.skillPoints);
                    HeroSkillData[] skillData = JsonHelper.GetJsonArray<HeroSkillData>(dataObj.GetUtfString(ParamId.skillUpgrades));
                    // Levels are copied by position: the i-th entry of the JSON array goes to
                    // SkillData[i]. Both lists must therefore share order, and the reply's list
                    // must not be longer than SkillData, or indexing throws.
                    for (int i = 0; i < skillData.Length; i++)
                    {
                        heroInfoData.SkillData[i].level = skillData[i].level;
                    }
                }
                BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                if (dialog != null)
                {
                    ((SelectHeroDialog)dialog).UpdateSkillUI();
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Unlike the other handlers this one is public. The cached name, and the name label of an
        /// open hero dialog, change only when the hero id is found.
        /// </summary>
        public void OnRenameHero(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                HeroInfoData heroInfoData = ShareData.MyUserInfo.GetHeroInfoById(dataObj.GetInt(ParamId.heroId));
                if (heroInfoData != null)
                {
                    heroInfoData.name = dataObj.GetUtfString(ParamId.name);
                    BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
                    if (dialog != null)
                    {
                        ((SelectHeroDialog)dialog).HeroName.text = heroInfoData.name;
                    }
                }
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Answers both UpgradeTower and ResetSkillTower, and errors are logged as well as toasted.
        /// </summary>
        void OnSkillTowerChanged(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // The whole table is rebuilt: each entry pairs a towerType with a JSON array
                // string parsed by JsonHelper. Two entries with the same towerType make
                // Dictionary.Add throw an ArgumentException.
                Dictionary<int, List<TowerTypeUpgrade>> listTower = new Dictionary<int, List<TowerTypeUpgrade>>();
                ISFSArray listData = dataObj.GetSFSArray(ParamId.userTowerUpgrades);
                foreach (ISFSObject sfsData in listData)
                {
                    int towerType = sfsData.GetInt(ParamId.towerType);
                    listTower.Add(towerType, new List<TowerTypeUpgrade>(JsonHelper.GetJsonArray<TowerTypeUpgrade>(sfsData.GetUtfString(ParamId.towerUpgrades))));
                }

                ShareData.MyUserInfo.campaignStars = dataObj.GetInt(ParamId.campaignStars);

                // The new table replaces ListTowerUpgrade outright rather than merging, and
                // campaignStars was refreshed from the same reply just above.
                ShareData.MyUserInfo.ListTowerUpgrade = listTower;
                BaseDialog dialog = DialogManager.Instance.GetDialog(DialogManager.DialogType.UPGRADE_TOWER_DIALOG);
                if (dialog != null)
                {

                    ((UpgradeTowerDialog)dialog).UpdateUI();
                }
            }
            else
            {
                MyDebug.LogError(error);
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Success shows the localized invite text with " !!!" appended; failure toasts the error
        /// key.
        /// </summary>
        void OnInviteFriendResult(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                Toast.Instance.ShowToast(Localization.Get("Toast.SendInviteSuccess") + " !!!");
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// No waiting panel is touched, matching GetFriendList and AddSocialFriends, which never
        /// show it. On error the buckets are left as they were.
        /// </summary>
        void OnGetFriendListResult(ISFSObject dataObj)
        {
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // All three buckets are emptied before refilling. The local lists then hold
                // exactly the reply's friends, grouped by each friend's state value.
                ShareData.listFriends[FriendInfoData.STATE_IN_RELATIONSHIP].Clear();
                ShareData.listFriends[FriendInfoData.STATE_REQUESTING].Clear();
                ShareData.listFriends[FriendInfoData.STATE_WAIT_FOR_ACCEPT].Clear();
                List<FriendInfoData> listFriend = BaseData.GetArrayObject<FriendInfoData>(dataObj.GetSFSArray(ParamId.friends));

                foreach (FriendInfoData data in listFriend)
                {
                    ShareData.listFriends[data.state].Add(data);
                }
                EventManager.Broadcast(EventName.UPDATE_FRIEND_LIST);

            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnFriendAccept(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // The new friend is parsed only for the username in the toast. The buckets are
                // rebuilt later, when the GFDs reply to the GetFriendList call arrives.
                FriendInfoData friendInfo = new FriendInfoData(dataObj.GetSFSObject(ParamId.friendInfo));
                GetFriendList();
                Toast.Instance.ShowToast(Localization.Get("Toast.BeingFriendWith") + " " + friendInfo.username);
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnFriendRemove(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // The removed user's name is read from ParamId.name and placed before the
                // localized text. As with accepting, the list is refetched rather than edited
                // locally.
                string username = dataObj.GetUtfString(ParamId.name);
                GetFriendList();
                Toast.Instance.ShowToast(username + " " + Localization.Get("Toast.hasBeenRemoved"));
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// Reply to Challenge. On success the notification names the user under inviteename and
        /// passes false as its last argument; the incoming invitation below uses invitername and
        /// true.
        /// </summary>
        void OnChallengeResult(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                string inviter = dataObj.GetUtfString(ParamId.inviteename);
                DontDestroy.Instance.ShowChallengeNotification(inviter, 2000000, false);
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        /// <summary>
        /// A server push, not a reply, so there is no panel to hide. Invitations arriving while
        /// Utils.CheckIsInBattle is true are dropped without any answer.
        /// </summary>
        void OnReceiveInviteChallenge(ISFSObject dataObj)
        {
            if (!Utils.CheckIsInBattle())
            {
                string inviter = dataObj.GetUtfString(ParamId.invitername);
                DontDestroy.Instance.ShowChallengeNotification(inviter, 2000000, true);
            }
        }

        void OnAcceptChallengetResult(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // On success the invitation notification is hidden and the PrePvp scene loads.
                // That scene is where later pR, gW and eG replies are handled first.
                DontDestroy.Instance.challengeNotification.Hide();
                BaseScene.ChangeSceneFromAnywhere("PrePvp");
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        void OnChangeUserName(ISFSObject dataObj)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(false);
            string error = dataObj.GetUtfString(ParamId.error);
            if (string.IsNullOrEmpty(error))
            {
                // Only the local username changes here. UPDATE_USER_INFO lets listeners redraw it.
                ShareData.Username = dataObj.GetUtfString(ParamId.username);
                EventManager.Broadcast(EventName.UPDATE_USER_INFO);
            }
            else
            {
                Toast.Instance.ShowToast(Localization.Get(error));
            }
        }

        #region -- API --
        /// <summary>
        /// Sends ORT with an empty payload and no waiting panel. The dispatcher has no ORT case, so
        /// any reply is ignored.
        /// </summary>
        public void OutRoom()
        {
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("ORT", new SFSObject()));
        }

        /// <summary>
        /// Sends bGs with no payload. OnBuyGem takes the gem count from the reply and hides the
        /// panel.
        /// </summary>
        public void UpdateGem()
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("bGs", dataObj));
        }

        /// <summary>
        /// The item type is the only argument. The bIm reply brings back the gem total, itemType
        /// and itemQuantity for OnBuyItem.
        /// </summary>
        public void BuyItem(int itemType)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.itemType, itemType);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("bIm", dataObj));
        }

        /// <summary>
        /// The pack id goes under heroItemPackId. The bHP reply lists the heroes obtained.
        /// </summary>
        public void BuyHero(int packId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroItemPackId, packId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("bHP", dataObj));
        }

        /// <summary>
        /// The DRI reply is handed to the free-gem dialog if that dialog is open.
        /// </summary>
        public void GetFreeItemInfo()
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("DRI", dataObj));
        }

        /// <summary>
        /// Answered under DFPR by OnReceiveFirstPvpReward.
        /// </summary>
        public void CollectFreeGemByFirstPvpWin()
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("DFPR", dataObj));
        }

        /// <summary>
        /// Answered under FRAT by OnReceiveFreeGemAfterTime, which also passes remain and duration
        /// to the dialog.
        /// </summary>
        public void CollctFreeGemByTime()
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("FRAT", dataObj));
        }

        /// <summary>
        /// TrainSoldier and TrainHero share tNM and differ only in the id key they send.
        /// OnTrainingResult branches on which key the reply carries.
        /// </summary>
        public void TrainSoldier(int soldierId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.soliderSpecId, soldierId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("tNM", dataObj));
        }

        public void TrainHero(int heroId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroId, heroId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("tNM", dataObj));
        }

        /// <summary>
        /// FinishTrainSoldier and FinishTrainHero share fS and are told apart the same way, by id
        /// key.
        /// </summary>
        public void FinishTrainSoldier(int soldierId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.soliderSpecId, soldierId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("fTS", dataObj));
        }

        public void FinishTrainHero(int heroId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroId, heroId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("fTS", dataObj));
        }

        /// <summary>
        /// Answered by OnDeleteHero, which reads the hero id back from the reply to remove it from
        /// the cache.
        /// </summary>
        public void DeleteHero(int heroId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroId, heroId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("dLH", dataObj));
        }

        /// <summary>
        /// Sent as rSH and answered by OnResetHero, which also updates the hero's soul total.
        /// </summary>
        public void ResetHeroStats(int heroId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroId, heroId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("rSH", dataObj));
        }

        /// <summary>
        /// The skill id is sent under ParamId.skillType. The uSH reply returns all skill levels,
        /// not just the upgraded one.
        /// </summary>
        public void UpgradeSkill(int heroId, int skillId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();


            dataObj.PutInt(ParamId.heroId, heroId);
            dataObj.PutInt(ParamId.skillType, skillId);


            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("uSH", dataObj));
        }

        /// <summary>
        /// Sent as rHS; OnResetHeroSkill reloads the whole hero record.
        /// </summary>
        public void ResetHeroSkill(int heroId)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroId, heroId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("rHS", dataObj));
        }

        /// <summary>
        /// The new name goes under ParamId.name, the same key OnRenameHero reads from the reply.
        /// </summary>
        public void RenameHero(int heroId, string newName)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.heroId, heroId);
            dataObj.PutUtfString(ParamId.name, newName);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("rNH", dataObj));
        }

        /// <summary>
        /// The id is sent under upgradeTowerType. OnSkillTowerChanged replaces the whole local
        /// table with the reply.
        /// </summary>
        public void UpgradeTower(int idSkill)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutInt(ParamId.upgradeTowerType, idSkill);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("uGT", dataObj));
        }

        /// <summary>
        /// Sends an empty payload; its rUT reply is handled exactly like an upgrade.
        /// </summary>
        public void ResetSkillTower()
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("rUT", dataObj));
        }

        /// <summary>
        /// The target username goes under inviteename. The FIV reply only produces a success or
        /// error toast.
        /// </summary>
        public void InviteFriendByUsername(string userName)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString(ParamId.inviteename, userName);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("FIV", dataObj));
        }

        /// <summary>
        /// No waiting panel here, because OnFriendAccept and OnFriendRemove call this right after
        /// hiding it, and its reply handler never hides one.
        /// </summary>
        public void GetFriendList()
        {
            ISFSObject dataObj = new SFSObject();
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("GFDs", dataObj));
        }

        /// <summary>
        /// Both the inviter's name and id are sent. A successful ACF reply triggers a fresh
        /// friend-list request.
        /// </summary>
        public void FriendAccept(int userId, string username)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString(ParamId.invitername, username);
            dataObj.PutInt(ParamId.inviterId, userId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("ACF", dataObj));
        }

        /// <summary>
        /// The username goes under ParamId.name. OnFriendRemove reads the toast name from the same
        /// key of the reply.
        /// </summary>
        public void RemoveFriend(int userId, string username)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString(ParamId.name, username);
            dataObj.PutInt(ParamId.friendId, userId);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("RMF", dataObj));
        }

        /// <summary>
        /// Returns without sending while Utils.CheckIsInBattle is true, so no panel is shown
        /// either.
        /// </summary>
        public void Challenge(string inviteName)
        {
            if (Utils.CheckIsInBattle())
            {
                return;
            }
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString(ParamId.inviteename, inviteName);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("JRTBI", dataObj));
        }

        /// <summary>
        /// The same battle guard as Challenge. The inviter's name goes under invitername, and
        /// success leads to the PrePvp scene.
        /// </summary>
        public void AcceptChallenge(string inviteName)
        {
            if (Utils.CheckIsInBattle())
            {
                return;
            }
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString(ParamId.invitername, inviteName);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("JRTBIA", dataObj));
        }

        /// <summary>
        /// Answered under CUrN by OnChangeUserName, which stores the username the server returns.
        /// </summary>
        public void ChangeUserName(string username)
        {
            DontDestroy.Instance.WatingPanel.gameObject.SetActive(true);
            ISFSObject dataObj = new SFSObject();
            dataObj.PutUtfString(ParamId.username, username);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("CUrN", dataObj));
        }

        /// <summary>
        /// Collects every FBId into an SFSArray of strings under ParamId.friends; an empty sequence
        /// still sends an empty array. The ASF reply rebuilds the friend buckets, and no panel is
        /// shown.
        /// </summary>
        public void AddSocialFriends(IEnumerable<FBFriend> friends)
        {
            ISFSObject dataObj = new SFSObject();
            ISFSArray listFriend = new SFSArray();
            foreach (FBFriend friend in friends)
            {
                listFriend.AddUtfString(friend.FBId);
            }
            dataObj.PutSFSArray(ParamId.friends, listFriend);
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("ASF", dataObj));
        }

        /// <summary>
        /// No payload and no waiting panel. OnWatchedVideoAds applies the new gem total or toasts
        /// the error.
        /// </summary>
        public void WatchedVideoAds()
        {
            NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("wVD", new SFSObject()));
        }        
        #endregion 
        #endregion Public Methods
    }
}
