/*
 * Shows a hero's name, level, damage, armor and HP, each with its per-level bonus and a bar, and
 * loads the hero's Spine skeleton into the preview at a size chosen per hero.
 */
using Spine.Unity;
using UnityEngine;
using TowerDefense.Data;

public class PrePvpHeroInfo : MonoBehaviour
{

    public UILabel HeroName;
    public UILabel HeroLevel;
    
    public UILabel CurrentDamgeLbl;
    public UILabel BonusDamgeLbl;
    public UILabel CurrentArmorLbl;
    public UILabel BonusArmorLbl;
    public UILabel CurrentHpLbl;
    public UILabel BonusHpLbl;

    public UIProgressBar HeroDamge;
    public UIProgressBar HeroArmor;
    public UIProgressBar HeroHP;

    public SkeletonAnimation HeroSkeleton;

    public void SetHeroData(DefensePanel.HeroType heroType, HeroInfoData heroInfo)
    {
        HeroName.text = heroType.ToString();
        HeroLevel.text = "Level " + heroInfo.heroLevel;

        // Damage is level times the average of the bonus range, plus the base spec value. For
        // example, level 3 with a 10 to 14 range and base 20 gives 3 * 12 + 20 = 56.
        CurrentDamgeLbl.text = (heroInfo.heroLevel * ((heroInfo.heroBonus.minDamage +  heroInfo.heroBonus.maxDamage) / 2) + heroInfo.spec.dame).ToString();
        BonusDamgeLbl.text = "+" + ((heroInfo.heroBonus.minDamage + heroInfo.heroBonus.maxDamage) / 2).ToString();
        // Each bar is the shown value divided by the value at maximum level and maximum bonus. The
        // value is parsed back from the label text, so the label must hold a plain number.
        HeroDamge.value = float.Parse(CurrentDamgeLbl.text) / (Const.MAX_HERO_LEVEL * Const.MAX_STAT_BONUS + heroInfo.spec.dame);

        CurrentArmorLbl.text = (heroInfo.heroLevel * heroInfo.heroBonus.armor + heroInfo.spec.amor).ToString();
        BonusArmorLbl.text = "+" + heroInfo.heroBonus.armor.ToString();
        HeroArmor.value = float.Parse(CurrentArmorLbl.text) / (Const.MAX_HERO_LEVEL * Const.MAX_STAT_BONUS + heroInfo.spec.amor);

        CurrentHpLbl.text = (heroInfo.heroLevel * heroInfo.heroBonus.hp + heroInfo.spec.hp).ToString();
        BonusHpLbl.text = "+" + heroInfo.heroBonus.hp.ToString();
        HeroHP.value = float.Parse(CurrentHpLbl.text) / (Const.MAX_HERO_LEVEL * Const.MAX_STAT_BONUS + heroInfo.spec.hp);

        Vector3 heroPos;
        Vector3 heroScale;

        // These two heroes are drawn lower and at a smaller scale than the rest.
        if ((heroType == DefensePanel.HeroType.Tessarion || heroType == DefensePanel.HeroType.Meleys))
        {
            heroPos = new Vector3(150, -100, 0);
            heroScale = Vector3.one * 150f;
        }
        else
        {
            heroPos = new Vector3(150, 20, 0);
            heroScale = Vector3.one * 200f;
        }

        HeroSkeleton.transform.localPosition = heroPos;
        HeroSkeleton.transform.localScale = heroScale;
        // The asset path is built from the enum member name, so a folder must exist for each hero
        // name. Initialize(true) rebuilds the skeleton from the new asset before the slot is
        // looked up.
        HeroSkeleton.skeletonDataAsset = ResourceManager.GetCommonAsset<SkeletonDataAsset>(ResourceManager.PathSpineHero + "/" + heroType.ToString() + "/skeleton_skeletondata.asset");
        HeroSkeleton.Initialize(true);
        // Setting this slot's alpha to zero hides whatever the slot draws on the hero.
        HeroSkeleton.skeleton.FindSlot("Bong_Char").A = 0f;
    }
}
