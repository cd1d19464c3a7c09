/*
 * Main menu scene, through which the player reaches the campaign map, PvP room selection, ranking,
 * friends, shop, upgrade, hero and settings screens. Awake registers the scene in the static
 * Instance and starts web requests for room and shop data. Start binds every menu button to a
 * scene change or a dialog. The PvP path passes through a level gate and a slow-connection
 * warning, then reloads the room list and builds one selectable row per room. Choosing a room
 * stores it in ShareData.CurrentRoomPvP and loads PrePvp. OnFoundCompetition and OnEnterGame react
 * to server messages by reconnecting to a game server or switching scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using DG.Tweening;
using Facebook.Unity;
using Sfs2X.Entities.Data;
using UnityEngine;
using Data = TowerDefense.Data;

public class MainScene : BaseScene
{
	/// <summary>
	/// Set in Awake, so it points to the most recently awoken MainScene and lets other code reach
	/// the live menu.
	/// </summary>
	public static MainScene Instance;
	public GameObject RoomItemPrefab;

	public GameObject RoomItemHolder;
	public GameObject WarningSlowConnection;

	public UIButton CampaignBtn;
	public UIButton PVPBtn;
	public UIButton TournamentBtn;
	public UIButton RankingBtn;
	public UIButton FreeDiamondBtn;
	public UIButton ShopBtn;
	public UIButton UpgradeBtn;
	public UIButton HeroBtn;
	public UIButton FriendsBtn;
	public UIButton settingBtn;
	public UIButton helpBtn;

	[Header("Touch Trigger")]
	public GameObject SelectRankTouchTrigger;

	private void Awake()
	{
		Instance = this;
		// When LastLoginType is 2, the player's picture and friend list are requested through
		// FBGraph. Other login types skip both calls.
		if (GameProgress.Instance.LastLoginType == 2)
		{
            
			FBGraph.GetPlayerPicture();
			FBGraph.GetFriends();
		}
		// Fills ShareData.ListRank when the room response arrives. The PvP button does not read
		// this cached list; it requests the rooms again.
		GetWSInitData();
	}

	private void GetWSInitData()
	{
		Singleton<WebAPIConfig>.Instance.GetRoomInfo(Data.ShareData.Token, (WSRoomData data) =>
		{
			Data.ShareData.ListRank = data.data;
		});
		// No callback is passed, so this scene does not handle the shop response.
		Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(1, 1, null);
	}

	IEnumerator IETest()
	{
		yield return new WaitForSeconds(3);
		Data.ShareData.CurrentRoomPvP = new WSRoomData.Data()
		{
			roomType = 1
		};
		ChangeScene("PrePvp");
	}

	// Use this for initialization
	protected override void Start()
	{
		TowerDefence.Network.MyNetworkHandler.Instance.UpdateGem();

		// TutorialPanel
		if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_MAIN))
		{
			GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_MAIN);
			SetShowTutorial(true, 0);
		}

		// Attached before base.Start() runs, so the handler is already in place if the base class
		// raises the event during its own start.
		OnShowLoadingComplete += (() =>
		{
			PlayShowSceneAnimation();
			
		});
		base.Start();
		// The mode numbers match the cases in OnJoinMode: 0 opens the map, 1 opens PvP rooms, 2
		// shows a coming-soon toast and 3 opens the friends dialog.
		EventDelegate.Add(CampaignBtn.onClick, () => { OnJoinMode(0); });
		EventDelegate.Add(PVPBtn.onClick, () => { OnJoinMode(1); });
		EventDelegate.Add(TournamentBtn.onClick, () => { OnJoinMode(2); });
		EventDelegate.Add(FriendsBtn.onClick, () => { OnJoinMode(3); });
		EventDelegate.Add(UpgradeBtn.onClick, () => { DialogManager.Instance.ShowDialog(DialogManager.DialogType.UPGRADE_TOWER_DIALOG); });
		EventDelegate.Add(HeroBtn.onClick, () => { DialogManager.Instance.ShowDialog(DialogManager.DialogType.SELECT_HERO_DIALOG); });
		EventDelegate.Add(ShopBtn.onClick, () => { DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_DIALOG); });
		EventDelegate.Add(RankingBtn.onClick, () => { ChangeScene("Ranking"); });
		EventDelegate.Add(settingBtn.onClick, () => { DialogManager.Instance.ShowDialog(DialogManager.DialogType.SETTING_GUEST_DIALOG); });
		EventDelegate.Add(helpBtn.onClick, () => { SetShowTutorial(true,0); });
		EventManager.Broadcast(EventName.UPDATE_GEM);
		EventDelegate.Add(FreeDiamondBtn.onClick, () => { DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_FREE_GEM_DIALOG); });
		// The trigger is active only while the room panel is shown, so tapping it closes the
		// panel.
		EventDelegate.Add(SelectRankTouchTrigger.GetComponent<UIButton>().onClick, PlayHideSelectRankPanel);
	}

	/// <summary>
	/// Besides the base behaviour, this activates the object for the chosen group. group indexes
	/// tutorialsGroup, so it must be a valid index.
	/// </summary>
	public override void SetShowTutorial(bool isShow, int group)
	{
		base.SetShowTutorial(isShow, group);
		tutorialPanel.tutorialsGroup[group].gameObject.SetActive(true);
	}

	/// <summary>
	/// Anchors the first two tutorial pointers to the lives and fee widgets of the first room row.
	/// The third pointer goes to the lock icon of the first locked row, or is hidden when no row is
	/// locked. Does nothing if no rows exist yet.
	/// </summary>
	private void ShowTutorialPvp()
	{
		if (RoomItemHolder.transform.childCount > 0)
		{
			SetShowTutorial(true, 1);
			tutorialPanel.tutorialsGroup[1].GetChild(0).GetComponent<UIWidget>().SetAnchor(RoomItemHolder.transform.GetChild(0).GetComponent<SelectRankItem>().lives.gameObject, -268, 4, -151, 78);
			tutorialPanel.tutorialsGroup[1].GetChild(0).GetComponent<UIWidget>().ResetAndUpdateAnchors();
			tutorialPanel.tutorialsGroup[1].GetChild(1).GetComponent<UIWidget>().SetAnchor(RoomItemHolder.transform.GetChild(0).GetComponent<SelectRankItem>().fee.gameObject, -14, -68, 56, 6);
			tutorialPanel.tutorialsGroup[1].GetChild(1).GetComponent<UIWidget>().ResetAndUpdateAnchors();
			for (int i = 0; i < RoomItemHolder.transform.childCount; i++)
			{
				// Only the first locked row gets the pointer; the early return also skips the hide
				// at the end.
				if (RoomItemHolder.transform.GetChild(i).GetComponent<SelectRankItem>().lockIcon.gameObject.activeSelf)
				{
					tutorialPanel.tutorialsGroup[1].GetChild(2).gameObject.SetActive(true);
					tutorialPanel.tutorialsGroup[1].GetChild(2).GetComponent<UIWidget>().SetAnchor(RoomItemHolder.transform.GetChild(i).GetComponent<SelectRankItem>().lockIcon.gameObject, -25, 17, 11, 53);
					tutorialPanel.tutorialsGroup[1].GetChild(2).GetComponent<UIWidget>().ResetAndUpdateAnchors();
					return;
				}
			}
			tutorialPanel.tutorialsGroup[1].GetChild(2).gameObject.SetActive(false);
		}
	}

	private void OnJoinMode(int mode)
	{
		switch (mode)
		{
			case 0:
				ChangeScene("Map");
				break;
			case 1:
				// Players below REQUIRE_FINISHED_LEVEL see tutorial group 2 instead of the room
				// list.
				if (Data.ShareData.MyUserInfo.GetLevelFinished() >= Const.REQUIRE_FINISHED_LEVEL)
				{
					// On a carrier network, the first tap only shows the warning, which
					// AutoDestroy is asked to DelayThenDisable after 5. A second tap while the
					// warning is still active falls through to the else branch and loads the
					// rooms. On other networks the else branch always runs.
					if (Utils.GetNetworkType() == NetworkReachability.ReachableViaCarrierDataNetwork && !WarningSlowConnection.activeSelf)

					{
						WarningSlowConnection.SetActive(true);
						if (WarningSlowConnection.GetComponent<AutoDestroy>() == null)
						{
							WarningSlowConnection.AddComponent<AutoDestroy>();
						}

						WarningSlowConnection.GetComponent<AutoDestroy>().DelayThenDisable(5);
					}
					else
					{
						WarningSlowConnection.SetActive(false);
						// The room list is fetched again on every tap, so each time the panel
						// opens it reflects the server's current rooms.
						Singleton<WebAPIConfig>.Instance.GetRoomInfo(Data.ShareData.Token, (WSRoomData data) =>
						{
							PlayShowSelectRankPanel();
							for (int i = 0; i < data.data.Count; i++)
							{
								GameObject item;
								// Existing rows are reused and new ones are added only when there
								// are more rooms than rows. Rows beyond the room count are left as
								// they are.
								if (i < RoomItemHolder.transform.childCount)
								{
									item = RoomItemHolder.transform.GetChild(i).gameObject;
								}
								else
								{
									item = NGUITools.AddChild(RoomItemHolder, RoomItemPrefab);
								}

								item.GetComponent<SelectRankItem>().SetData(data.data[i]);
								// A per-iteration copy is needed because the for loop variable is
								// shared. Without it, every handler would read the final value of
								// i, which is past the end of the list.
								int tempI = i;
								// The handler replaces any earlier one, so a reused item keeps
								// a single handler bound to the current room.
								EventDelegate.Set(item.GetComponent<UIButton>().onClick, () =>
								{
									// Checks gems first, then requires pvpRank to lie within
									// minRankJoin..maxRankJoin inclusive. For example, with min 2
									// and max 5, rank 5 may join but rank 6 gets the rank toast.
									if (Data.ShareData.MyUserInfo.gems < data.data[tempI].fee)
									{
										Toast.Instance.ShowToast(Localization.Get("Toast.NotEnoughGemToJoin"));
										return;
									}

									if (Data.ShareData.MyUserInfo.pvpRank > data.data[tempI].maxRankJoin ||
									    Data.ShareData.MyUserInfo.pvpRank < data.data[tempI].minRankJoin)
									{
										Toast.Instance.ShowToast(Localization.Get("Toast.NotEnoughRankToJoin"));
										return;
									}

									Data.ShareData.CurrentRoomPvP = data.data[tempI];
									ChangeScene("PrePvp");
								});
							}

							// Re-lays out the grid so newly added rows take their positions.
							RoomItemHolder.GetComponent<UIGrid>().Reposition();

							// TutorialPvP
							if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_PVP))
							{
								GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_PVP);
								ShowTutorialPvp();
							}
						});
					}
				}
				else
				{
					SetShowTutorial(true, 2);
				}

				break;
			case 2:
				Toast.Instance.ShowToast(Localization.Get("Toast.CommingSoon"));
				break;
			case 3:
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.FRIENDS_DIALOG);
				break;
		}
	}

	/// <summary>
	/// Back presses are ignored on the main menu.
	/// </summary>
	protected override void OnPressBack()
	{
	}

	private void PlayShowSceneAnimation()
	{
		DOTween.Play("1");
		DOTween.Play("2");
	}

	/// <summary>
	/// The touch trigger and tween "3" are switched together, so the trigger is clickable exactly
	/// while the panel is shown.
	/// </summary>
	private void PlayShowSelectRankPanel()
	{
		SelectRankTouchTrigger.SetActive(true);
		DOTween.PlayForward("3");
	}

	public void PlayHideSelectRankPanel()
	{
		SelectRankTouchTrigger.SetActive(false);
		DOTween.PlayBackwards("3");
	}

	private void OnDestroy()
	{
		// Releases this scene's prefab bundle when the scene object is destroyed.
		AssetBundleManager.UnloadAssetBundle(TWAssetBundleManager.PREFAB_MAIN);
	}


	/// <summary>
	/// Expects the address as "host:port". For example, "host:9933" sets DefaultHost to "host" and
	/// the TCP port to 9933 before connecting. Any string that does not split into exactly two
	/// parts is ignored. int.Parse throws if the port is not numeric.
	/// </summary>
	public void OnFoundCompetition(ISFSObject param)
	{
		string gameServerAddress = param.GetUtfString(TowerDefence.Network.ParamId.gameServerAddress);
		if (!string.IsNullOrEmpty(gameServerAddress))
		{
			Debug.LogError("OnFoundCompetition " + gameServerAddress);
			string[] splitIp = gameServerAddress.Split(':');
			if (splitIp != null && splitIp.Length == 2)
			{
				TowerDefence.Network.NetworkConnector.Instance.DefaultHost = splitIp[0];
				TowerDefence.Network.NetworkConnector.Instance.DefaultTcpPort = int.Parse(splitIp[1]);
				TowerDefence.Network.NetworkConnector.Instance.Connect();
			}
		}
	}

	/// <summary>
	/// Loads the shared Campaign gameplay scene once the server reports the game has been entered.
	/// </summary>
	public void OnEnterGame(ISFSObject param)
	{
		ChangeScene("Campaign");
	}
}
