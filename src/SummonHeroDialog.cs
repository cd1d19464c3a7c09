using System.Collections.Generic;
using UnityEngine;
using TowerDefense.Data;

/// <summary>
/// Shows the heroes of an opened hero pack, one summon card each, flipping in.
/// </summary>
public class SummonHeroDialog : BaseDialog
{
    public GameObject SummonHeroItemPrefab;
    public UIGrid HeroesHolder;
    public UIButton CloseBtn;

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
    }

    public void SetHeroes(List<HeroInfoData> heroes)
    {
        foreach (HeroInfoData hero in heroes)
        {
            GameObject item = NGUITools.AddChild(HeroesHolder.gameObject, SummonHeroItemPrefab);
            item.GetComponent<SummonHeroItem>().SetHeroInfo(hero);
        }
        HeroesHolder.Reposition();
    }
}
