/*
 * Upgrade menu for a tower's first skill (ListSkills[0]). Init hides the upgrade icon once the
 * skill is at its max level. A first tap selects the icon; a second tap, if IsAble, sends
 * UpgradeSkillTower with the tower id and skill name and hides the panel. OnEnable plays the
 * scale-in and refreshes affordability but does not call Init.
 */
using UnityEngine;
using DG.Tweening;
using TowerDefense.Data;
using TowerDefense.Unit;

public class UpdateGoldMinePanel : BasePanel {
    public bool CouldUpdate;
    public BaseBuildIcon UpdateIcon;
    public BaseBuildIcon LockIcon;

    public Transform CurrentCircle;
    public Transform NextLevelCircle;

    void Start()
    {
        EventDelegate.Add(UpdateIcon.GetComponent<UIButton>().onClick, () =>
        {
            OnTouchIcon(UpdateIcon);
        });
    }

    public override void Init()
    {
        LevelUpSkillData data = CurrentTower.GetComponent<BaseTower>().TowerData.ListSkills[0];
        CouldUpdate = true;
        CurrentCircle.gameObject.SetActive(false);
        NextLevelCircle.gameObject.SetActive(false);

        UpdateIcon.SetNotSelected();
        LockIcon.SetNotSelected();
        // A Level equal to MaxLevel hides the icon, so a maxed skill offers no upgrade.
        UpdateIcon.gameObject.SetActive(data.Level != data.MaxLevel);
        if(data.Level != data.MaxLevel)
        {
            UpdateIcon.InitIcon(0, data.Money);
        }
        UpdateIcon.InitIcon("Tower2_upgrade", data.Money, 0, 0, false);       
    }

    void OnTouchIcon(BaseBuildIcon target)
    {
        if (target.IsSelected)
        {
            if (target.IsAble)
            {
                // Only an icon whose GameObject is named UpdateIcon sends a request; any other
                // able, selected icon just closes the panel.
                switch(target.name)
                {
                    case "UpdateIcon":
                        BaseTower tower = CurrentTower.GetComponent<BaseTower>();
                        CampaignScene.Instance.gameAdapter.UpgradeSkillTower(tower.TowerData.Id, tower.TowerData.ListSkills[0].Name);
                        break;
                }
                gameObject.SetActive(false);
            }
        }
        else
        {
            UpdateIcon.SetNotSelected();
            target.SetSelected();
        }
    }

    void OnEnable()
    {
        transform.localScale = Vector3.one / 2;
        transform.DOScale(Vector3.one, 0.1f);
        CheckEnoughMoneyToUpgrade();
    }

    public override void CheckEnoughMoneyToUpgrade()
    {
        base.CheckEnoughMoneyToUpgrade();
        if (ShareData.MyData == null)
            return;
        UpdateIcon.UpdateIconState();
    }
}
