using System.Collections.Generic;
using UnityEngine;
using TowerDefense.Data;

/// <summary>
/// Soldier training: one entry for each of the player's minions, of both classes. Only one soldier
/// trains at a time, so the train buttons of the others are disabled while one does.
/// </summary>
public class ShopSoldierDialog : BaseDialog
{
    public GameObject ShopSoldierItemPrefab;
    public UIGrid SoldiersHolder;
    public UIButton CloseBtn;

    private List<ShopSoldierItem> _listItems = new List<ShopSoldierItem>();

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        bool isTraining = IsTrainingSoldier();
        foreach (List<MinionInfo> listMinion in ShareData.MyUserInfo.ListMinionsData)
        {
            foreach (MinionInfo minionInfo in listMinion)
            {
                ShopSoldierItem item = NGUITools.AddChild(SoldiersHolder.gameObject, ShopSoldierItemPrefab).GetComponent<ShopSoldierItem>();
                item.SetItemminionInfo(minionInfo, isTraining);
                _listItems.Add(item);
            }
        }
        SoldiersHolder.Reposition();
    }

    /// <summary>Shows the training state of every minion again, after the server changed one.</summary>
    public void UpdateUI()
    {
        bool isTraining = IsTrainingSoldier();
        foreach (ShopSoldierItem item in _listItems)
        {
            item.UpdateUI(isTraining);
        }
    }

    private bool IsTrainingSoldier()
    {
        foreach (List<MinionInfo> listMinion in ShareData.MyUserInfo.ListMinionsData)
        {
            foreach (MinionInfo minionInfo in listMinion)
            {
                if (minionInfo.training == 1)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
