/*
 * Campaign map scene, with map and description panels and a row of utility buttons. Start binds
 * each button to OnClickButton, which uses the button's GameObject name to open a dialog, show the
 * tutorial or return to Main. When the server reports a waiting game, OnGameWaiting sends the
 * selected hero and class to the last joined room. OnEnterGame then moves to the Campaign scene.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

public class MapScene : BaseScene
{
	public static MapScene Instance;
	public MapPanel MapPanel;
	public MapDescriptionPanel MapDescriptionPanel;
	public UIButton[] ListButton;

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	protected override void Start()
	{
		// The map tutorial is shown only the first time, like the main menu tutorial.
		TowerDefence.Network.MyNetworkHandler.Instance.UpdateGem();
		// TutorialPanel
		if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_MAP))
		{
			GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_MAP);
			SetShowTutorial(true, 0);
		}

		OnShowLoadingComplete += (() =>
		{
			DOTween.Play("1");
		});
		base.Start();
		// Dispatch depends on the GameObject name, so names must match the case labels exactly;
		// any other name does nothing.
		foreach (var button in ListButton)
		{
			UIButton tempBtn = button;
			EventDelegate.Add(tempBtn.onClick, () =>
			{
				OnClickButton(tempBtn.name);
			});
		}
	}

	private void OnClickButton(string buttonName)
	{
		switch (buttonName)
		{
			case "BackBtn":
				ChangeScene("Main");
				break;
			case "ShopBtn":
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_DIALOG);
				break;
			case "UpgradeBtn":
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.UPGRADE_TOWER_DIALOG);
				break;
			case "HeroBtn":
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.SELECT_HERO_DIALOG);
				break;
			case "HelpBtn":
				SetShowTutorial(true, 0);
				break;
			case "SettingBtn":
				DialogManager.Instance.ShowDialog(DialogManager.DialogType.SETTING_GUEST_DIALOG);
				break;
		}
	}

	/// <summary>
	/// The hardware back action returns to Main, like BackBtn.
	/// </summary>
	protected override void OnPressBack()
	{
		ChangeScene("Main");
	}

	public void OnEnterGame(ISFSObject param)
	{
		ChangeScene("Campaign");
	}

	/// <summary>
	/// Stores the chosen hero in ShareData.HeroId, then sends it with ShareData.MyClass in a "pR"
	/// extension request to the last joined room.
	/// </summary>
	public void OnGameWaiting(ISFSObject param)
	{
		ISFSObject joinGameParam = new SFSObject();
		ShareData.HeroId = MapDescriptionPanel.HeroPanel.GetHeroId();
		joinGameParam.PutInt(ParamId.heroId, MapDescriptionPanel.HeroPanel.GetHeroId());
		joinGameParam.PutInt(ParamId.playerClass, ShareData.MyClass);
		MyDebug.Log("Play with hero id = " + joinGameParam.GetInt(ParamId.heroId) + " class = " + joinGameParam.GetInt(ParamId.playerClass));
		NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("pR", joinGameParam, NetworkConnector.Instance.SfsServices.LastJoinedRoom));
	}

	private void OnDestroy()
	{
		AssetBundles.AssetBundleManager.UnloadAssetBundle(TWAssetBundleManager.PREFAB_MAP);
	}
}
