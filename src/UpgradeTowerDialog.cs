using System.Collections.Generic;
using UnityEngine;
using TowerDefense.Data;
using TowerDefence.Network;

/// <summary>
/// Tower upgrades bought with campaign stars, one tower type per tab (tabs in ascending tower
/// type). An upgrade rises one level at a time up to its max, once the upgrade before it in the
/// list has a level; reset gives all the stars back.
/// </summary>
public class UpgradeTowerDialog : BaseDialog
{
    public UIToggle[] TowerTypeTabs;
    public GameObject UpgradeTowerItemPrefab;
    public UIGrid UpgradesHolder;
    public UILabel StarLbl;
    public UIButton ResetBtn;
    public UIButton CloseBtn;

    private int _currentTab;

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        EventDelegate.Add(ResetBtn.onClick, () => MyNetworkHandler.Instance.ResetSkillTower());
        // The first tab is on before the handlers are added, so opening shows it once.
        TowerTypeTabs[0].value = true;
        for (int i = 0; i < TowerTypeTabs.Length; i++)
        {
            // Per-iteration copy, so each tab shows its own tower type.
            int tab = i;
            EventDelegate.Add(TowerTypeTabs[i].onChange, () =>
            {
                if (TowerTypeTabs[tab].value)
                {
                    _currentTab = tab;
                    UpdateUI();
                }
            });
        }
        UpdateUI();
    }

    /// <summary>Shows the stars and the upgrades of the chosen tower type as the player has them now.</summary>
    public void UpdateUI()
    {
        int stars = ShareData.MyUserInfo.campaignStars;
        StarLbl.text = stars.ToString();
        List<int> towerTypes = new List<int>(ShareData.MyUserInfo.ListTowerUpgrade.Keys);
        towerTypes.Sort();
        for (int i = 0; i < TowerTypeTabs.Length; i++)
        {
            TowerTypeTabs[i].gameObject.SetActive(i < towerTypes.Count);
        }

        List<TowerTypeUpgrade> upgrades = _currentTab < towerTypes.Count
            ? ShareData.MyUserInfo.ListTowerUpgrade[towerTypes[_currentTab]]
            : new List<TowerTypeUpgrade>();
        for (int i = 0; i < upgrades.Count; i++)
        {
            // Item objects are reused; new ones are added only for a longer list.
            GameObject item = i < UpgradesHolder.transform.childCount
                ? UpgradesHolder.transform.GetChild(i).gameObject
                : NGUITools.AddChild(UpgradesHolder.gameObject, UpgradeTowerItemPrefab);
            TowerTypeUpgrade upgrade = upgrades[i];
            bool canUpgrade = upgrade.level < upgrade.maxLevel
                && (i == 0 || upgrades[i - 1].level > 0)
                && stars >= upgrade.cost;
            item.GetComponent<UpgradeTowerItem>().SetData(upgrade, canUpgrade);
        }
        // Leftover items of a longer list go.
        for (int i = UpgradesHolder.transform.childCount - 1; i >= upgrades.Count; i--)
        {
            GameObject.DestroyImmediate(UpgradesHolder.transform.GetChild(i).gameObject);
        }
        UpgradesHolder.Reposition();
    }
}
