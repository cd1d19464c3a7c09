/*
 * Displays a hero's avatar sprite, level and training flag. SetHeroInfo stores the data and sets
 * the sprite once; UpdateUI can be called again to refresh the level and training label from the
 * same stored object.
 */
using TowerDefense.Data;
using UnityEngine;

public class SelectHeroAvatar : MonoBehaviour 
{
	public UISprite 		HeroAvatar;
	public UISprite 		NotifyIcon;
	public UILabel 			TrainingLbl;
	public UILabel 			LevelLbl;
	public HeroInfoData 	HeroData;

	public void SetHeroInfo(HeroInfoData heroData)
	{
		HeroData = heroData;
		HeroAvatar.spriteName = "HeroWithBar" + ((DefensePanel.HeroType)heroData.heroType).ToString();
		UpdateUI();
	}

	public void UpdateUI()
	{
		LevelLbl.text = HeroData.heroLevel.ToString();
		TrainingLbl.gameObject.SetActive(HeroData.training == 1);
	}
}
