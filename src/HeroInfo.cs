/*
 * Drives one hero's portrait slot: a level label, a health fill and a selection toggle that passes
 * its state to the scene's current hero. When health reaches zero, the toggle is cleared and a
 * respawn countdown overlay appears. ResetHero stores the countdown length and hides the overlay
 * again.
 */
using UnityEngine;
using DG.Tweening;

public class HeroInfo : MonoBehaviour
{
    public UILabel HeroLevelLbl;
    public UISprite HealthBar;
    public UISprite HeroAvatar;
    public UISprite CountdownBkg;
    public UIToggle heroToggle;
    private float spawnTime;
    private void Awake()
    {
        EventDelegate.Add(heroToggle.onChange, () =>
        {
            if (CampaignScene.Instance.CurrentHero != null)
            {
                CampaignScene.Instance.CurrentHero.SetSelect(heroToggle.value);
            }
        });
    }

    public void ResetHero(string spriteName, int level, float spawnTime)
    {
        this.spawnTime = spawnTime;
        HeroAvatar.spriteName = spriteName;
        CountdownBkg.gameObject.SetActive(false);
        heroToggle.value = false;
        HeroLevelLbl.text = level.ToString();
    }

    public void SetLevel(int level)
    {
        HeroLevelLbl.text = level.ToString();
    }

    public void OnHpChange(float percent)
    {
        HealthBar.fillAmount = percent;
        if(percent <= 0)
        {
            heroToggle.value = false;
            StartCountDownOnDead();
        }
    }

    public void StartCountDownOnDead()
    {
        CountdownBkg.gameObject.SetActive(true);
        // Tweens the overlay fill linearly from 1 down to 0 over the spawnTime last passed to
        // ResetHero.
        DOTween.To((float x) =>
        {
            CountdownBkg.fillAmount = x;
        }, 1, 0, spawnTime).SetEase(Ease.Linear);
    }
}
