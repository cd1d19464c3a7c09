/*
 * Pre-match PvP lobby, where both players are shown, the bet is animated and each player prepares
 * an attack or defense setup before the match starts. Start wires the back button and class
 * toggle, then either replays stored challenge data after a delay or asks the server to select a
 * room of the current room type. OnGameWaiting receives the match: it fills in missing room data,
 * splits the players into ShareData.MyData and CompetitorData, shows the panel for the player's
 * role, schedules OnReady and runs the reveal animation. OnPlayerReady and OnEnterGame finish the
 * flow by locking the ready buttons and loading Campaign. OnDestroy clears the selected room.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using AssetBundles;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

public class PrePvpScene : BaseScene
{
	public static PrePvpScene Instance;
	public Transform[] anchorGroups;
	public UIButton BackBtn;
	public UILabel CountDownLbl;
	public UILabel TotalBetLbl;

	public Transform[] ListBetItem;
	public Transform[] ListPlayer;

	public GameObject CompetitorInfo;

	public AttackPanel MyAttackPanel;
	public DefensePanel MyDefensePanel;
	public UISprite[] AttackStates;
	public UIToggle MyCurrentClass;
	public Transform RoomInfoTransform;

	private void Awake()
	{
		Instance = this;
		// The class defaults to 1, which matches the toggle being off; the toggle being on gives
		// class 2.
		ShareData.MyClass = 1;
	}

	IEnumerator IEJoinRoom()
	{
		yield return new WaitForSeconds(2);

		StartCoroutine(ShowAnimAfterLoading());
		yield return new WaitForSeconds(3);
		StartCoroutine(StopRandomAvatar());
	}

	// Use this for initialization
	protected override void Start()
	{
		// Assigned with = rather than +=, so any earlier handler is replaced. StopRandomAvatar
		// later sets the event to null.
		OnShowLoadingComplete = (() => { StartCoroutine(ShowAnimAfterLoading()); });
		EventDelegate.Add(BackBtn.onClick, () =>
		{
			// Leaves the server room before switching scenes.
			MyNetworkHandler.Instance.OutRoom();
			ChangeScene("Main");
		});

		EventDelegate.Add(MyCurrentClass.onChange, () =>
		{
			ShareData.MyClass = MyCurrentClass.value ? 2 : 1;
			if (MyAttackPanel.gameObject.activeSelf)
			{
				MyAttackPanel.InitUI();
			}
			if (MyDefensePanel.gameObject.activeSelf)
			{
				MyDefensePanel.InitUI();
			}
		});
		CheckGotChallengeData();
		base.Start();
		ChangeUI();
	}

	private void OnDestroy()
	{
		ShareData.CurrentRoomPvP = null;
		AssetBundleManager.UnloadAssetBundle(TWAssetBundleManager.PREFAB_PREPVP);
	}

	private void ChangeUI()
	{
		SetRoomInfoUI(RoomInfoTransform);
		if (ShareData.CurrentRoomPvP != null)
		{
			foreach (Transform tf in ListBetItem)
			{
				// Each bet item shows the entry fee of the selected room.
				tf.GetComponentInChildren<UILabel>().text = ShareData.CurrentRoomPvP.fee.ToString();
			}
		}

		// ListPlayer[0] holds the local player and ListPlayer[1] holds the opponent.
		SetPlayerUI(ListPlayer[0], ShareData.Username, ShareData.MyUserInfo.pvpRank, ShareData.myAvatarTexture);
	}

	private void SetPlayerUI(Transform container, string name, int rank, Texture avatar)
	{
		if (container != null)
		{
			Transform nameBkg = container.Find("NameBkg");
			nameBkg.Find("Name").GetComponent<UILabel>().text = Utils.CropString(name, 15);
			// Rank sprite names are one-based, so rank 0 uses "rank_1". The icon is scaled to 0.3
			// after MakePixelPerfect sets its native size.
			nameBkg.Find("RankIcon").GetComponent<UISprite>().spriteName = "rank_" + (rank + 1);
			nameBkg.Find("RankIcon").GetComponent<UISprite>().MakePixelPerfect();
			nameBkg.Find("RankIcon").transform.localScale = 0.3f * Vector3.one;
		}

		if (avatar != null)
		{
			Transform avatarBkg = container.Find("AvatarBkg");
			avatarBkg.GetComponentInChildren<UITexture>().mainTexture = avatar;
		}
	}

	/// <summary>
	/// Shows the name and rank straight away. The avatar is fetched asynchronously and applied only
	/// if a texture comes back.
	/// </summary>
	private void SetFBPlayerUI(Transform container, string name, int rank, string fbId)
	{
		SetPlayerUI(container, name, rank, null);
		if (!string.IsNullOrEmpty(fbId))
		{
			FBGraph.GetPlayerAvatar(fbId, texture =>
			{
				if (texture != null)
				{
					SetPlayerUI(container, name, rank, texture);
				}
			});
		}
	}

	private void SetRoomInfoUI(Transform container)
	{
		Transform diamondContainer = container.Find("Diamond");
		// The prize shown is twice the fee; for example, a fee of 50 shows 100. Lives are fixed at
		// "3", and both the prize and time labels are empty when no room is set.
		diamondContainer.GetComponentInChildren<UILabel>().text = ShareData.CurrentRoomPvP != null ? (ShareData.CurrentRoomPvP.fee * 2).ToString() : string.Empty;

		Transform liveContainer = container.Find("Live");
		liveContainer.GetComponentInChildren<UILabel>().text = "3";

		Transform timeContainer = container.Find("Time");
		timeContainer.GetComponentInChildren<UILabel>().text = ShareData.CurrentRoomPvP != null ? Utils.FormatTime(ShareData.CurrentRoomPvP.playTime) : string.Empty;
	}

	private void CheckGotChallengeData()
	{
		// On the challenge path, the back button is hidden and OnGameWaiting is replayed with the
		// stored data after 4 seconds, then that data is cleared. On the other path,
		// CurrentRoomPvP must be set because its roomType is read.
		if (ShareData.challengeData != null)
		{
			MyDebug.Log("Game waiting data exist");
			BackBtn.gameObject.SetActive(false);
			DOTween.Sequence().AppendInterval(4).AppendCallback(() =>
			{
				OnGameWaiting(ShareData.challengeData);
				ShareData.challengeData = null;
			});
		}
		else
		{
			PrePvpNetworkHandler.Instance.SelectRoom(ShareData.CurrentRoomPvP.roomType);
		}
	}

	/// <summary>
	/// OnGameWaiting schedules this through Invoke by name, so renaming the method breaks that
	/// schedule. Attackers send hero id 0, defenders send their selected hero, and minion ids are
	/// always sent.
	/// </summary>
	public void OnReady()
	{
		ShareData.MyClass = MyCurrentClass.value ? 2 : 1;
		PrePvpNetworkHandler.Instance.Ready(ShareData.MyClass, ShareData.MyData.IsAttackPlayer ? 0 : MyDefensePanel.GetHeroId(), MyAttackPanel.GetMinionsId().ToArray());
	}

	protected override void OnPressBack()
	{
	}

	/// <summary>
	/// Updates the label once per second from currentValue down to 0 inclusive, then waits one more
	/// second. For example, 3 shows "3s", "2s", "1s" and "0s" over 4 seconds and ends after 5
	/// seconds.
	/// </summary>
	IEnumerator StartCountdown(int currentValue)
	{
		while (currentValue >= 0)
		{
			yield return new WaitForSeconds(1);
			CountDownLbl.text = currentValue + "s";
			currentValue--;
		}

		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// Plays the intro tweens by id, then starts the bet and random-avatar tweens 0.7 seconds
	/// later.
	/// </summary>
	IEnumerator ShowAnimAfterLoading()
	{
		DOTween.PlayForward("initui");
		DOTween.PlayForward("showmatchinfo");
		yield return new WaitForSeconds(0.7f);
		DOTween.PlayForward("showbetmine");

		DOTween.PlayForward("randomAvatar");
	}

	/// <summary>
	/// Clearing OnShowLoadingComplete stops a later loading completion from restarting the intro.
	/// Completing "randomAvatar" ends the cycling avatars.
	/// </summary>
	IEnumerator StopRandomAvatar()
	{
		BackBtn.gameObject.SetActive(false);
		OnShowLoadingComplete = null;
		DOTween.Complete("randomAvatar", false);
		yield return new WaitForSeconds(0.5f);
		CompetitorInfo.SetActive(true);

		DOTween.PlayForward("showbetopt");
		yield return new WaitForSeconds(1);
		// Both bet items fly to the total label while fading out. The total becomes fee*2 only
		// after the first item arrives, which needs CurrentRoomPvP to be set.
		ListBetItem[0].DOMove(TotalBetLbl.transform.position, 0.4f).OnComplete(() =>
		{
			int prize = ShareData.CurrentRoomPvP.fee*2;
			TotalBetLbl.text = prize.ToString();
		});
		DOTween.To(() => ListBetItem[0].GetComponent<UISprite>().color, x => ListBetItem[0].GetComponent<UISprite>().color = x, Color.clear, 0.8f);
		ListBetItem[1].DOMove(TotalBetLbl.transform.position, 0.4f);
		DOTween.To(() => ListBetItem[1].GetComponent<UISprite>().color, x => ListBetItem[1].GetComponent<UISprite>().color = x, Color.clear, 0.4f);

		yield return new WaitForSeconds(1);

		// About 2.5 seconds after the method starts, the match info is hidden, both players move
		// to their anchors and the army panel is revealed.
		DOTween.PlayBackwards("showmatchinfo");
		DOTween.PlayForward("zoomout");
		ListPlayer[0].transform.DOMove(anchorGroups[0].position, 0.3f);
		ListPlayer[1].transform.DOMove(anchorGroups[1].position, 0.3f);
		DOTween.PlayBackwards("showbetmine");
		DOTween.PlayForward("showarmypanel");
	}

	public void OnGameWaiting(ISFSObject param)
	{
		BackBtn.gameObject.SetActive(false);
		if (ShareData.CurrentRoomPvP == null)
		{
			// When the player arrives without a chosen room, as on the challenge path, a room is
			// built from the server's fee and game time so the labels can be filled in.
			ShareData.CurrentRoomPvP = new WSRoomData.Data {fee = param.GetInt(ParamId.fee), playTime = param.GetInt(ParamId.gameTime)};
			ChangeUI();
		}

		float waitTime = param.GetFloat(ParamId.waitTime);
		MyAttackPanel.StartCount(waitTime);
		MyDefensePanel.StartCount(waitTime);
		// The same waitTime drives both panel counters and the automatic OnReady call, so
		// everything ends together.
		Invoke("OnReady", waitTime);
		ISFSArray players = param.GetSFSArray(ParamId.players);
		foreach (ISFSObject player in players)
		{
			var data = new PlayerData(player);
			// The local player is the entry whose PlayerId matches the SmartFox MySelf; every
			// other entry is stored as the competitor.
			if (data.PlayerId == TowerDefence.Network.NetworkConnector.Instance.SfsServices.MySelf.PlayerId)
			{
				ShareData.MyData = data;
			}
			else
			{
				ShareData.CompetitorData = data;
				// Enables the opponent's avatar texture and hides its grid before the name, rank
				// and avatar are filled in.
				ListPlayer[1].GetComponentInChildren<UITexture>().enabled = true;
				ListPlayer[1].GetComponentInChildren<UIGrid>().gameObject.SetActive(false);
				SetFBPlayerUI(ListPlayer[1], data.username, data.rank, data.fbId);
			}
		}

		// Only the panel for the player's role is active and initialised. AttackStates[0] shows
		// the player's own role and AttackStates[1] shows the opponent's.
		if (ShareData.MyData.IsAttackPlayer)
		{
			MyAttackPanel.gameObject.SetActive(true);
			MyDefensePanel.gameObject.SetActive(false);
			MyAttackPanel.InitUI();
			AttackStates[0].spriteName = "find_match_attack_icon";
			AttackStates[1].spriteName = "find_match_defense_icon";
		}
		else
		{
			MyAttackPanel.gameObject.SetActive(false);
			MyDefensePanel.gameObject.SetActive(true);
			MyDefensePanel.InitUI();
			AttackStates[0].spriteName = "find_match_defense_icon";
			AttackStates[1].spriteName = "find_match_attack_icon";
		}

		StartCoroutine(StopRandomAvatar());
	}

	public void OnPlayerReady(ISFSObject param)
	{
		Debug.Log("OnPlayerReady " + param.GetUtfString(ParamId.error));
		// An absent or empty error string means the ready was accepted, so both ready buttons are
		// locked.
		if (string.IsNullOrEmpty(param.GetUtfString(ParamId.error)))
		{
			MyDefensePanel.ReadyBtn.isEnabled = false;
			MyAttackPanel.ReadyBtn.isEnabled = false;
		}
	}

	public void OnEnterGame(ISFSObject param)
	{
		// Attackers play with hero id 0, matching what OnReady sent.
		ShareData.HeroId = ShareData.MyData.IsAttackPlayer ? 0 : MyDefensePanel.GetHeroId();
		ChangeScene("Campaign");
	}
}
