using UnityEngine;
using TowerDefense.Data;
using TowerDefence.Network;

/// <summary>
/// One tower upgrade of the upgrade dialog: its picture, name, level and star cost, and the button
/// that buys its next level.
/// </summary>
public class UpgradeTowerItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel NameLbl;
    public UILabel DescLbl;
    public UILabel LevelLbl;
    public UILabel CostLbl;
    public UIButton UpgradeBtn;

    private TowerTypeUpgrade _upgradeData;

    void Start()
    {
        // Reads the data at click time, so a later SetData changes which upgrade is bought.
        EventDelegate.Add(UpgradeBtn.onClick, () => MyNetworkHandler.Instance.UpgradeTower(_upgradeData.upgradeType));
    }

    public void SetData(TowerTypeUpgrade data, bool canUpgrade)
    {
        _upgradeData = data;
        Icon.spriteName = data.image;
        NameLbl.text = Localization.Get(data.localizeName);
        DescLbl.text = Localization.Get(data.desc);
        LevelLbl.text = data.level + "/" + data.maxLevel;
        CostLbl.text = data.cost.ToString();
        UpgradeBtn.isEnabled = canUpgrade;
    }
}
