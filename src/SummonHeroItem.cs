/*
 * Plays a summon reveal for a hero, then shows its rarity, stats and Spine model. SetHeroInfo
 * starts the flip effect first, which hides the info group until the tween sequence finishes. The
 * labels and model are set in the meantime, so they are already filled in when the group
 * reappears.
 */
using UnityEngine;
using TowerDefense.Data;
using Spine.Unity;
using DG.Tweening;

public class SummonHeroItem : MonoBehaviour 
{
	public Color[]					RareColor;
	public ParticleSystem 			SummonParticle;
	public GameObject				HeroInfoGroup;
	public UILabel      			RareLbl;
	public UILabel    				HeroNameLbl;
	public UILabel      			HeroLevelLbl;
	public UILabel					CurrentDamgeLbl;
	public UILabel					BonusDamgeLbl;
	public UILabel					CurrentArmorLbl;
	public UILabel					BonusArmorLbl;
	public UILabel					CurrentHpLbl;
	public UILabel					BonusHpLbl;
	public UIProgressBar[] 			StatProgressBar;
	public SkeletonAnimation 		HeroSkeleton;

	public void ShowSummonEffect()
	{
		HeroInfoGroup.SetActive(false);
		// Each loop squashes the item to zero width and back in 0.16 s. Ten loops take about 1.6 s
		// before OnComplete shows the info and stops the particles.
		DOTween.Sequence ()
			.Append (this.transform.DOScaleX (0, 0.08f))
			.Append (this.transform.DOScaleX (1, 0.08f))
			.SetLoops (10)
			.OnComplete (()=>{
				HeroInfoGroup.SetActive(true);
				SummonParticle.Stop();
			});
	}

	public void SetHeroInfo(HeroInfoData heroInfo)
	{
		ShowSummonEffect();

		// classify is 1-based for RareColor but used directly for RARE_TYPE, so classify 1 pairs
		// colour 0 with rare-type entry 1.
		RareLbl.color 			= RareColor[heroInfo.spec.classify - 1];
		RareLbl.text			= Const.RARE_TYPE[heroInfo.spec.classify];
		HeroNameLbl.text        = heroInfo.spec.name;
		HeroLevelLbl.text       = "Level " + heroInfo.heroLevel;

		CurrentDamgeLbl.text	= (heroInfo.heroLevel * ((heroInfo.heroBonus.minDamage + heroInfo.heroBonus.maxDamage) / 2) + heroInfo.spec.dame).ToString();
		// The bonus labels show the per-level gain used in the totals, e.g. +5 for min 4 and max
		// 6.
		BonusDamgeLbl.text		= "+" + ((heroInfo.heroBonus.minDamage + heroInfo.heroBonus.maxDamage) / 2).ToString();
		// Each bar is the label's value over MAX_HERO_LEVEL * MAX_STAT_BONUS plus that stat's
		// base.
		StatProgressBar[0].value = float.Parse(CurrentDamgeLbl.text) / (Const.MAX_HERO_LEVEL * Const.MAX_STAT_BONUS + heroInfo.spec.dame);
		CurrentArmorLbl.text	= (heroInfo.heroLevel * heroInfo.heroBonus.armor + heroInfo.spec.amor).ToString();
		BonusArmorLbl.text      = "+" + heroInfo.heroBonus.armor.ToString();
		StatProgressBar[1].value = float.Parse(CurrentArmorLbl.text) / (Const.MAX_HERO_LEVEL * Const.MAX_STAT_BONUS + heroInfo.spec.amor);
		CurrentHpLbl.text		= (heroInfo.heroLevel * heroInfo.heroBonus.hp + heroInfo.spec.hp).ToString();
		BonusHpLbl.text  		= "+" + heroInfo.heroBonus.hp.ToString();
		StatProgressBar[2].value = float.Parse(CurrentHpLbl.text) / (Const.MAX_HERO_LEVEL * Const.MAX_STAT_BONUS + heroInfo.spec.hp);

		Vector3 position;
		Vector3 size;
		// Types 80 and 74 sit lower at scale 150. Type 78 is at y 60 and every other type at y 78,
		// both at scale 250.
		if (heroInfo.heroType == 80 || heroInfo.heroType == 74)
		{
			position = new Vector3 (146,-50,0);
			size = Vector3.one * 150;
		}
		else
		{
			if (heroInfo.heroType == 78)
				position = new Vector3 (146,60,0);
			else position = new Vector3 (146,78,0);
			size = Vector3.one * 250;
		}
		HeroSkeleton.transform.localPosition = position;
		HeroSkeleton.transform.localScale = size;
		HeroSkeleton.skeletonDataAsset     = ResourceManager.GetCommonAsset<SkeletonDataAsset>(ResourceManager.PathSpineHero + "/" + ((DefensePanel.HeroType)heroInfo.heroType).ToString() + "/skeleton_SkeletonData.asset");
		// Initialize(true) rebuilds the skeleton from the newly assigned asset; the slot lookup
		// below needs that rebuilt skeleton.
		HeroSkeleton.Initialize(true);
		// Setting alpha to 0 hides whatever is drawn in the Bong_Char slot.
		HeroSkeleton.skeleton.FindSlot("Bong_Char").A = 0f;
	}
}
