/*
 * Build menu with four tower icons, filled in Start from the first four entries of the player's
 * tower data. A first tap selects an icon, clears the others and shows that tower's preview and
 * info. A second tap on the selected icon, if IsAble, asks the game adapter to build that type at
 * CurrentTower's position and hides the panel. Each enable resets the selection, refreshes
 * affordability and plays a quick scale-in.
 */
using UnityEngine;
using TowerDefense.Data;
using DG.Tweening;
using TowerDefense.Unit;

public class TowerPanelLayer : BasePanel {
	public Transform GroupTempTower;
	public Transform Circle;
	public BaseBuildIcon ArcherIcon;
	public BaseBuildIcon BarrackIcon;
	public BaseBuildIcon MageIcon;
	public BaseBuildIcon ArtilleryIcon;

	void Start()
	{
		AddIcons();

		EventDelegate.Add(ArcherIcon.GetComponent<UIButton>().onClick, () =>
		{
			OnTouchIcon(ArcherIcon);
		});

		EventDelegate.Add(BarrackIcon.GetComponent<UIButton>().onClick, () =>
		{
			OnTouchIcon(BarrackIcon);
		});

		EventDelegate.Add(MageIcon.GetComponent<UIButton>().onClick, () =>
		{
			OnTouchIcon(MageIcon);
		});

		EventDelegate.Add(ArtilleryIcon.GetComponent<UIButton>().onClick, () =>
		{
			OnTouchIcon(ArtilleryIcon);
		});
	}

	public override void Init()
    {
        Circle.gameObject.SetActive(false);
        GroupTempTower.gameObject.SetActive(false);

		ArcherIcon.SetNotSelected();
		BarrackIcon.SetNotSelected();
		MageIcon.SetNotSelected();
		ArtilleryIcon.SetNotSelected();
		HideInfo();
	}
		
	private void AddTower(int type)
    {
		CampaignScene.Instance.gameAdapter.BuildTower(type, CurrentTower.transform.position);
		// Hiding the panel makes the next SetActive(true) run OnEnable, which resets the menu
		// through Init.
		gameObject.SetActive(false);
	}

	private void AddTempTower(int type)
	{
		GroupTempTower.gameObject.SetActive(true);
		for (int i = 0; i < GroupTempTower.childCount; i++)
		{
			// Child i previews tower type i+1: type 3 shows child 2. A type outside 1..childCount
			// leaves every preview hidden inside the active group.
			GroupTempTower.GetChild(i).gameObject.SetActive(type - 1 == i);
		}
	}

	private void AddIcons()
	{
        // Icons are tied to TowerDatas indices 0 to 3, so that list needs at least four entries.
        ArcherIcon.InitIcon(ShareData.MyData.TowerDatas[0].towerType, ShareData.MyData.TowerDatas[0].cost);
        ArcherIcon.SetInfo(Localization.Get(ShareData.MyData.TowerDatas[0].localizeName), Localization.Get(ShareData.MyData.TowerDatas[0].desc));
        BarrackIcon.InitIcon(ShareData.MyData.TowerDatas[1].towerType, ShareData.MyData.TowerDatas[1].cost);
        BarrackIcon.SetInfo(Localization.Get(ShareData.MyData.TowerDatas[1].localizeName), Localization.Get(ShareData.MyData.TowerDatas[1].desc));
        MageIcon.InitIcon(ShareData.MyData.TowerDatas[2].towerType, ShareData.MyData.TowerDatas[2].cost);
        MageIcon.SetInfo(Localization.Get(ShareData.MyData.TowerDatas[2].localizeName), Localization.Get(ShareData.MyData.TowerDatas[2].desc));
        ArtilleryIcon.InitIcon(ShareData.MyData.TowerDatas[3].towerType, ShareData.MyData.TowerDatas[3].cost);
        ArtilleryIcon.SetInfo(Localization.Get(ShareData.MyData.TowerDatas[3].localizeName), Localization.Get(ShareData.MyData.TowerDatas[3].desc));
	}
	
	private void OnTouchIcon(BaseBuildIcon target)
    {
        if (target.IsSelected)
        {
          // If IsAble is false, the second tap is ignored and the icon stays selected.
          if (target.IsAble)
            AddTower(target.Type);
        }
        else
        {
            ArcherIcon.SetNotSelected();
            BarrackIcon.SetNotSelected();
            MageIcon.SetNotSelected();
            ArtilleryIcon.SetNotSelected();
			target.SetSelected();
			AddTempTower(target.Type);
			ShowInfo(target.itemName, target.itemDesc);
        }
	}

	void OnEnable()
	{
		Init();
		CheckEnoughMoneyToUpgrade();
		// Starts at half size and grows to full size over 0.1 seconds.
		transform.localScale = Vector3.one/2;
		transform.DOScale(Vector3.one,0.1f);
	}
		
	public override void CheckEnoughMoneyToUpgrade()
	{
		base.CheckEnoughMoneyToUpgrade();
        if (ShareData.MyData == null)
			return;
		
		ArcherIcon.UpdateIconState();
		BarrackIcon.UpdateIconState();
		MageIcon.UpdateIconState();
		ArtilleryIcon.UpdateIconState();
	}
}
