/*
 * Action menu shown around a built tower, with up to three upgrade icons, sell, rally flag, attack
 * and a range ring. Init reads the tower's data and picks skill mode (upgradable skills and no
 * level-up specs) or level mode, then lays out and fills one icon per option. Flag and attack act
 * on the first tap. Upgrade and sell icons need one tap to select, which shows info and, in level
 * mode, the next range, and a second tap to confirm through the game adapter. Dragging the range
 * ring far enough orders an attack; tapping it closes every panel.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using TowerDefense.Data;
using TowerDefense.Unit;

public class UpdatePanleLayerWithFlag : BasePanel {
    public bool CouldUpdate;
    public BaseBuildIcon SellIcon;
    public BaseBuildIcon LockIcon;
    public BaseBuildIcon FlagIcon;
    public BaseBuildIcon AttackIcon;
    public BaseBuildIcon[] UpdateIcons;

    public Transform CurrentCircle;
    public Transform NextLevelCircle;
    private float _defaultSize;
    private bool isUpdateSkill;

    /// <summary>
    /// Shared icon used for the upgrade when a tower has only one level-up option.
    /// </summary>
    static string UPGRADE_ICON = "Tower2_upgrade";

    void Awake()
    {
        // The range ring doubles as a control: dragging it can order an attack, and a click hides
        // all pooled panels.
        UIEventListener.Get(CurrentCircle.gameObject).onDragStart += DragStart;
        UIEventListener.Get(CurrentCircle.gameObject).onDragEnd += DragToAttack;
        UIEventListener.Get(CurrentCircle.gameObject).onClick += TouchToClose;
        // Awake reads UpdateIcons[0..2] directly, so the array needs at least three icons.
        EventDelegate.Add(UpdateIcons[0].GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(UpdateIcons[0]);
        });

        EventDelegate.Add(UpdateIcons[1].GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(UpdateIcons[1]);
        });

        EventDelegate.Add(UpdateIcons[2].GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(UpdateIcons[2]);
        });

        EventDelegate.Add(SellIcon.GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(SellIcon);
        });

        EventDelegate.Add(FlagIcon.GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(FlagIcon);
        });

        EventDelegate.Add(AttackIcon.GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(AttackIcon);
        });
        // Ring sprite width divided by 100, used as the ring's size at scale 1; a 200-wide sprite
        // gives 2.
        _defaultSize = CurrentCircle.GetChild(0).GetComponent<UISprite>().localSize.x / 100;
    }

    void DragStart(GameObject go)
    {
        // Camera scrolling is blocked while the ring is dragged and restored when the drag ends,
        // whatever its length.
        CameraScroller.Instance.CanDrag = false;
    }

    void DragToAttack(GameObject go)
    {
        CameraScroller.Instance.CanDrag = true;
        // Only drags whose total movement exceeds 30 order an attack; a 20-unit drag just ends.
        if (UICamera.currentTouch.totalDelta.magnitude > 30)
        {
            CampaignScene.Instance.gameAdapter.Attack(CurrentTower.GetComponent<BaseTower>().TowerData.Id);
        }
    }

    void TouchToClose(GameObject go)
    {
        UpdatePanelPool.Instance.HideAll();
    }

    public override void Init()
    {
        HideInfo();
		TowerData data = CurrentTower.GetComponent<BaseTower>().TowerData;
        CouldUpdate = true;
        CurrentCircle.gameObject.SetActive(true);
        NextLevelCircle.gameObject.SetActive(false);

        LockIcon.SetNotSelected();
        SellIcon.SetNotSelected();
        // The attack icon is shown only when the player's data has IsAttackPlayer set.
        AttackIcon.gameObject.SetActive(ShareData.MyData.IsAttackPlayer);
        SetRange(data.TowerSpec.range);
        List<LevelUpSkillData> listSkill = data.GetListSkillCanUpdate();
        // Example: two upgradable skills and no LevelUpSpecs give skill mode with two icons; two
        // skills and one spec give level mode with one icon.
        isUpdateSkill = listSkill.Count > 0 && data.LevelUpSpecs.Count == 0;

        if (isUpdateSkill)
        {
            UpdateIconPosition(listSkill.Count);
            for (int i = 0; i < listSkill.Count; i++)
            {
                UpdateIcons[i].SetNotSelected();
                LevelUpSkillData skill = listSkill[i];
                MyDebug.Log("Init skill " + skill.Name+"   currLvl: "+ skill.Level+"/"+skill.MaxLevel);
                // Skill icons pass MaxLevel-1, Level-1 and true, while level icons pass 0, 0 and
                // false; a skill at level 2 of 4 passes 3 and 1.
                UpdateIcons[i].InitIcon("Skill_" + skill.Name, skill.Money, skill.MaxLevel - 1, skill.Level - 1,true);
            }
        }else
        {
            UpdateIconPosition(data.LevelUpSpecs.Count);
            for (int i = 0; i < data.LevelUpSpecs.Count; i++)
            {
                UpdateIcons[i].SetNotSelected();
                // With several specs, each icon is named from the tower type and sub-level, so
                // type 1 with sub-level 3 gives Tower1_3; a single spec uses UPGRADE_ICON.
                string iconName = data.LevelUpSpecs.Count > 1 ? ("Tower" + data.TowerSpec.towerType + "_" + data.LevelUpSpecs[i].supLevel) : UPGRADE_ICON;
                UpdateIcons[i].InitIcon(iconName, data.LevelUpSpecs[i].cost, 0, 0, false);
            }
        }

        if (CouldUpdate)
        {

        }
        else
        {
            LockIcon.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows and places the first numIcon upgrade icons: one at top centre, two side by side, or
    /// three in an arc; any other count hides all three.
    /// </summary>
    void UpdateIconPosition(int numIcon)
    {
        switch (numIcon)
        {
            case 1:
                UpdateIcons[2].gameObject.SetActive(false);
                UpdateIcons[1].gameObject.SetActive(false);
                UpdateIcons[0].gameObject.SetActive(true);
                UpdateIcons[0].transform.localPosition = new Vector3(0, 111);
                break;
            case 2:
                UpdateIcons[0].gameObject.SetActive(true);
                UpdateIcons[1].gameObject.SetActive(true);
                UpdateIcons[2].gameObject.SetActive(false);
                UpdateIcons[0].transform.localPosition = new Vector3(-70, 85);
                UpdateIcons[1].transform.localPosition = new Vector3(70, 85);
                break;
            case 3:
                UpdateIcons[0].gameObject.SetActive(true);
                UpdateIcons[1].gameObject.SetActive(true);
                UpdateIcons[2].gameObject.SetActive(true);
                UpdateIcons[0].transform.localPosition = new Vector3(-100, 40);
                UpdateIcons[1].transform.localPosition = new Vector3(0, 111);
                UpdateIcons[2].transform.localPosition = new Vector3(100, 40);
                break;
            default:
                UpdateIcons[0].gameObject.SetActive(false);
                UpdateIcons[1].gameObject.SetActive(false);
                UpdateIcons[2].gameObject.SetActive(false);
                break;
        }
    }

    void SetRange(float range)
    {
        // Scales the ring so its size matches range: range 3 with a _defaultSize of 2 gives scale
        // 1.5.
        CurrentCircle.localScale = Vector3.one * range / _defaultSize;
    }

    void SetNextRange(float range)
    {
        // Same scaling for the preview ring, which this also shows. Init, or selecting an icon
        // that is not an upgrade icon, hides it again.
        NextLevelCircle.localScale = Vector3.one * range / _defaultSize;

        NextLevelCircle.gameObject.SetActive(true);
    }

    void OnTouchIcon(BaseBuildIcon target)
    {
        // Without a tower, the tap closes every pooled panel instead.
        if(CurrentTower == null)
        {
            UpdatePanelPool.Instance.HideAll();
            return;
        }
        TowerData data = CurrentTower.GetComponent<BaseTower>().TowerData;
        // Dispatch is by GameObject name. FlagIcon and AttackIcon act on the first tap and hide
        // this panel; every other icon uses select then confirm.
        switch (target.name)
        {
            case "FlagIcon":
                gameObject.SetActive(false);
                // Hands the same tower to the pooled rally panel, runs its Init, places it at the
                // tower and moves its flag to the tower's CampPos.
                BasePanel panel = UpdatePanelPool.Instance.GetUpdatePanel(PanelType.SET_RALLY);
                panel.GetComponent<SetRallyPanel>().CurrentTower = CurrentTower;
                panel.GetComponent<SetRallyPanel>().Init();
                panel.RealPosition = CurrentTower.transform.position;
                panel.GetComponent<SetRallyPanel>().UpdateFlagPosition(data.CampPos);
                break;
            case "AttackIcon":
                gameObject.SetActive(false);
                CampaignScene.Instance.gameAdapter.Attack(data.Id);
                break;
            default:                
                // Read again on each tap; the names below index this list, so it must match the
                // one Init used to lay out the icons.
                List<LevelUpSkillData> listSkill = data.GetListSkillCanUpdate();
                if (target.IsSelected)
                {
                    if (target.IsAble)
                    {
                        // Names pick the entry: UpdateIcon uses index 0, UpdateIcon1 index 1 and
                        // UpdateIcon2 index 2, in the skill list or LevelUpSpecs by mode, so the
                        // icon names must follow the UpdateIcons order.
                        switch (target.name)
                        {
                            case "UpdateIcon":
                                if (isUpdateSkill)
                                {
                                    CampaignScene.Instance.gameAdapter.UpgradeSkillTower(data.Id, listSkill[0].Name);
                                }else
                                {
                                    // Level mode sends the chosen spec's level and supLevel.
                                    CampaignScene.Instance.gameAdapter.UpgradeTower(data.Id, data.LevelUpSpecs[0].level, data.LevelUpSpecs[0].supLevel);
                                }
                                
                                break;
                            case "UpdateIcon1":
                                if (isUpdateSkill)
                                {
                                    CampaignScene.Instance.gameAdapter.UpgradeSkillTower(data.Id, listSkill[1].Name);
                                }
                                else
                                {
                                    CampaignScene.Instance.gameAdapter.UpgradeTower(data.Id, data.LevelUpSpecs[1].level, data.LevelUpSpecs[1].supLevel);
                                }
                                
                                break;
                            case "UpdateIcon2":
								if (isUpdateSkill)
								{
									CampaignScene.Instance.gameAdapter.UpgradeSkillTower(data.Id, listSkill[2].Name);
								}
								else
								{
									CampaignScene.Instance.gameAdapter.UpgradeTower(data.Id, data.LevelUpSpecs[2].level, data.LevelUpSpecs[2].supLevel);
								}
								
                                break;
                            case "SellIcon":
                                // Selling needs the same select-then-confirm step and IsAble check
                                // as upgrades.
                                CampaignScene.Instance.gameAdapter.SellTower(data.Id);
                                break;
                        }
                        target.SetNotSelected();

                       // In skill mode the panel stays open after a confirmed action, including a
                       // sale; in level mode it closes.
                       if (!isUpdateSkill)
                       {
                           gameObject.SetActive(false);
                       }
                    }
                }
                else
                {
                    // Clears the three upgrade icons and sell before selecting; if CanSelect is
                    // false, none of them stays selected.
                    UpdateIcons[0].SetNotSelected();
                    UpdateIcons[1].SetNotSelected();
                    UpdateIcons[2].SetNotSelected();
                    SellIcon.SetNotSelected();
                    if(target.CanSelect)
                    {
                        target.SetSelected();
                        switch (target.name)
                        {
                            case "UpdateIcon":
                                // Only level mode previews the next range; selecting a skill
                                // leaves the preview ring as it was.
                                if (isUpdateSkill)
                                {
                                    ShowInfo(Localization.Get(listSkill[0].LocalizeName), Localization.Get(listSkill[0].Description));
                                }else
                                {
                                    ShowInfo(Localization.Get(data.LevelUpSpecs[0].localizeName), Localization.Get(data.LevelUpSpecs[0].desc));
                                    SetNextRange(data.LevelUpSpecs[0].range);
                                }
                                
                                break;
                            case "UpdateIcon1":
                                if (isUpdateSkill)
                                {
                                    ShowInfo(Localization.Get(listSkill[1].LocalizeName), Localization.Get(listSkill[1].Description));
                                }
                                else
                                {
                                    ShowInfo(Localization.Get(data.LevelUpSpecs[1].localizeName), Localization.Get(data.LevelUpSpecs[1].desc));
                                   SetNextRange(data.LevelUpSpecs[1].range);
								}
                                break;
                            case "UpdateIcon2":
								if (isUpdateSkill)
								{
									ShowInfo(Localization.Get(listSkill[2].LocalizeName), Localization.Get(listSkill[2].Description));
								}
								else
								{
									ShowInfo(Localization.Get(data.LevelUpSpecs[2].localizeName), Localization.Get(data.LevelUpSpecs[2].desc));
                               SetNextRange(data.LevelUpSpecs[2].range);
								}
                                
                                break;
                            // Any other name, such as SellIcon, hides the next-range preview.
                            default:
                                NextLevelCircle.gameObject.SetActive(false);
                                break;
                        }

                    }
                    
                }
                break;
        }
    }

    void OnEnable()
    {
        transform.localScale = Vector3.one / 2;
        transform.DOScale(Vector3.one, 0.1f);
        // Init is not called here, so the icon layout comes from the last Init before this
        // affordability refresh.
        CheckEnoughMoneyToUpgrade();
    }

    public override void CheckEnoughMoneyToUpgrade()
    {
        base.CheckEnoughMoneyToUpgrade();
        if (ShareData.MyData == null)
            return;

        for (int i = 0; i < UpdateIcons.Length; i++)
        {
            // Icons hidden by UpdateIconPosition are skipped.
            if (UpdateIcons[i].gameObject.activeSelf)
            {
                UpdateIcons[i].UpdateIconState();
            }
        }
    }
}
