/*
 * Shows one hero skill as an icon with level pips and requests an upgrade on click. A click counts
 * only when this item is the active toggle in group 2, and the first such click just sets
 * CanClickUpgrade, so a later click sends the upgrade.
 */
using UnityEngine;
using TowerDefence.Network;
using TowerDefense.Data;

public class HeroSkillItem : MonoBehaviour 
{
	public HeroSkillData 	SkillData;
	public UISprite			SkillIcon; 
	public GameObject[]		LevelIcons; 
	public bool 			CanClickUpgrade = false;

	private HeroInfoData 	mHeroData;

	public void SetSkillData(HeroInfoData heroData, HeroSkillData skillData)
	{
		mHeroData = heroData;
		SkillData = skillData;
		SkillIcon.spriteName = ((DefensePanel.HeroType)heroData.heroType).ToString() + "_" + skillData.name;

		// Pip i is on when i < level, so level 2 lights pips 0 and 1.
		for (int i = 0; i < LevelIcons.Length; i++)
			LevelIcons[i].SetActive(i < SkillData.level);
	}

	void OnClick()
	{
		if (UIToggle.GetActiveToggle(2).gameObject == gameObject)
		{ 
			// No request is sent once the level reaches 3.
			if (CanClickUpgrade && SkillData.level < 3)
			{
				MyNetworkHandler.Instance.UpgradeSkill(mHeroData.heroId, SkillData.skill);
			}
			else CanClickUpgrade = true;
		}
	}
}
