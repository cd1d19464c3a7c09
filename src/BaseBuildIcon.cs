using UnityEngine;
using TowerDefense.Data;

/// <summary>
/// An icon of the tower build and upgrade panels. The panel wires the click of its UIButton: a
/// first tap selects the icon, a second tap on a selected, able icon confirms it. Able means the
/// player's gold covers the cost; an icon never given a cost (sell) is always able.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class BaseBuildIcon : MonoBehaviour
{
    public UISprite Icon;
    public UILabel CostLbl;
    /// <summary>Shown while the icon is selected, waiting for the confirming tap.</summary>
    public GameObject SelectedMark;
    /// <summary>Skill upgrades show their level, e.g. "1/3".</summary>
    public UILabel LevelLbl;

    private int _cost;
    private bool _isSkill;
    private int _maxLevel;
    private int _currentLevel;

    /// <summary>The tower type this icon builds.</summary>
    public int Type { get; private set; }
    public string itemName { get; private set; }
    public string itemDesc { get; private set; }
    public bool IsSelected { get; private set; }

    /// <summary>A skill already at its max level cannot be selected.</summary>
    public bool CanSelect
    {
        get { return !_isSkill || _currentLevel < _maxLevel; }
    }

    public bool IsAble
    {
        get { return CanSelect && ShareData.MyData != null && ShareData.MyData.Coin >= _cost; }
    }

    /// <summary>
    /// A build icon: the tower type it builds and its cost; the picture stays the one of the view.
    /// </summary>
    public void InitIcon(int type, int cost)
    {
        Type = type;
        _cost = cost;
        _isSkill = false;
        if (CostLbl != null)
        {
            CostLbl.text = cost.ToString();
        }
        if (LevelLbl != null)
        {
            LevelLbl.gameObject.SetActive(false);
        }
        UpdateIconState();
    }

    /// <summary>
    /// An upgrade icon: the sprite to show, its cost and, for a skill, the levels bought so far
    /// out of those there are (both counted from 0).
    /// </summary>
    public void InitIcon(string iconName, int cost, int maxLevel, int currentLevel, bool isSkill)
    {
        _cost = cost;
        _maxLevel = maxLevel;
        _currentLevel = currentLevel;
        _isSkill = isSkill;
        if (Icon != null)
        {
            Icon.spriteName = iconName;
        }
        if (CostLbl != null)
        {
            CostLbl.text = cost.ToString();
        }
        if (LevelLbl != null)
        {
            LevelLbl.gameObject.SetActive(isSkill);
            LevelLbl.text = currentLevel + "/" + maxLevel;
        }
        UpdateIconState();
    }

    /// <summary>The name and description the panel shows while the icon is selected.</summary>
    public void SetInfo(string name, string desc)
    {
        itemName = name;
        itemDesc = desc;
    }

    public void SetSelected()
    {
        IsSelected = true;
        if (SelectedMark != null)
        {
            SelectedMark.SetActive(true);
        }
    }

    public void SetNotSelected()
    {
        IsSelected = false;
        if (SelectedMark != null)
        {
            SelectedMark.SetActive(false);
        }
    }

    /// <summary>Greys the picture out while the player cannot pay for it.</summary>
    public void UpdateIconState()
    {
        if (Icon != null)
        {
            Icon.color = IsAble ? Color.white : Color.grey;
        }
    }
}
