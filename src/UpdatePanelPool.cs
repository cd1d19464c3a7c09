using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the one panel of each type that slots and towers open over themselves: build, tower
/// upgrade with flag, gold mine upgrade and rally point. Panels start hidden.
/// </summary>
public class UpdatePanelPool : MonoBehaviour
{
    public static UpdatePanelPool Instance;

    public TowerPanelLayer TowerPanel;
    public UpdateGoldMinePanel UpdateGoldMinePanel;
    public UpdatePanleLayerWithFlag UpdateFlagPanel;
    public SetRallyPanel SetRallyPanel;

    private List<BasePanel> _listPanels;

    void Awake()
    {
        Instance = this;
        _listPanels = new List<BasePanel>() { TowerPanel, UpdateGoldMinePanel, UpdateFlagPanel, SetRallyPanel };
        HideAll();
    }

    /// <summary>
    /// Shows the panel of that type. A panel already showing is hidden and shown again, so its
    /// OnEnable resets it for the one asking now.
    /// </summary>
    public BasePanel GetUpdatePanel(BasePanel.PanelType type)
    {
        BasePanel panel = null;
        switch (type)
        {
            case BasePanel.PanelType.TOWER:
                panel = TowerPanel;
                break;
            case BasePanel.PanelType.UPDATE_GOLD_MINE:
                panel = UpdateGoldMinePanel;
                break;
            case BasePanel.PanelType.UPDATE_FLAG:
                panel = UpdateFlagPanel;
                break;
            case BasePanel.PanelType.SET_RALLY:
                panel = SetRallyPanel;
                break;
        }
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        return panel;
    }

    /// <summary>
    /// Hides every panel but the one open over exceptTower; with no tower given, hides them all.
    /// </summary>
    public void HideAll(GameObject exceptTower = null)
    {
        foreach (BasePanel panel in _listPanels)
        {
            if (exceptTower == null || panel.CurrentTower != exceptTower)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>The panel showing now, or null.</summary>
    public BasePanel GetCurrentActivePanel()
    {
        foreach (BasePanel panel in _listPanels)
        {
            if (panel.gameObject.activeSelf)
            {
                return panel;
            }
        }
        return null;
    }

    /// <summary>Lets the panel showing now grey out what the player's gold no longer covers.</summary>
    public void CheckMoneyForAllPanel()
    {
        foreach (BasePanel panel in _listPanels)
        {
            if (panel.gameObject.activeSelf)
            {
                panel.CheckEnoughMoneyToUpgrade();
            }
        }
    }
}
