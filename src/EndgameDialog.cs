/*
 * Fills and animates the end-of-battle dialog for a campaign level or a PvP match. A caller
 * invokes SetCampaignData or SetPvpData after the dialog appears, and each one turns on its own
 * content group and binds buttons[1] to change scene and close. Campaign wins reveal the stars in
 * a coroutine and tween the experience bar through AddExpEffect, which writes the new exp, level
 * and threshold back into ShareData.MyUserInfo. Losses switch the headline to the game-over
 * sprite. In campaign, a loss also shows tips and a retry button that sends the current chapter
 * and level to the server.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System;
using System.Collections;
using System.Collections.Generic;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

public class EndgameDialog : BaseDialog
{
    /// <summary>
    /// buttons[0] is the retry button, shown only after a campaign loss; buttons[1] is bound by
    /// whichever Set...Data method runs.
    /// </summary>
    public UIButton[] buttons;
    public UISprite victoryIcon;
    public UISprite victoryText;
    public UISprite flare;
    public UISprite ken;
    public Transform flagGroup;

    [Header("Campaign")]
    public Transform campaignContent;
    public Transform starGroup;
    public Transform tipsGroup;
    public UILabel livesLbl;
    public UILabel levelLbl;
    public UILabel addExpLbl;
    public UIProgressBar expBar;
    public GameObject minionCollected;
    public UIButton buyHeroBtn;
    public UIButton buyItemBtn;
    
    [Header("Pvp")]
    public Transform pvpContent;
    public Transform axeWingGroup;
    public UILabel pvpLivesLbl;
    public UILabel livesContent;
    public UILabel gemContent;
    public UILabel expContent;
    public UILabel eloContetnt;
    
    // Use this for initialization
    void Start ()
    {
        // Both axe/wing sprites swing forever between their starting rotation and zero, one second
        // each way; the group itself becomes visible only on a PvP win.
        axeWingGroup.GetChild(0).transform.DORotate(Vector3.forward * 0, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        axeWingGroup.GetChild(1).transform.DORotate(Vector3.forward * 0, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        // Each shop button first requests that shop category's normal items, and opens the
        // matching shop dialog only from the request's callback.
        EventDelegate.Add(buyHeroBtn.onClick, () => 
        {
            Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType((int)ShopConfig.CategoryType.HeroSoldier, (int)ShopConfig.ItemType.NORMAL, () =>
            {
                DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_HERO_DIALOG);
            });
        });
        
        EventDelegate.Add(buyItemBtn.onClick, () => 
        {
            Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType((int)ShopConfig.CategoryType.Items, (int)ShopConfig.ItemType.NORMAL, () =>
            {
                DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_ITEM_DEFEND);
            });
        });
    }

    /// <summary>
    /// isLose picks the branch and battleStar is the number of stars to light. When expData is
    /// present, it is read as [0] exp after the battle, [1] exp gained, [2] level after the battle
    /// and [3] exp needed for the next level, matching AddExpEffect.
    /// </summary>
    public void SetCampaignData(bool isLose, int battleStar, int maxHp, int hpRemain, TowerDefense.Data.MinionInfo minionCollectedData = null, List<int> expData = null)
    {
        EventDelegate.Add(buttons[1].onClick, () => 
        {
            CampaignScene.Instance.ChangeScene("Map");
            Close();
        });
        
        campaignContent.gameObject.SetActive(true);
        if (!isLose)
        {
            victoryIcon.gameObject.SetActive(true);
            victoryIcon.spriteName = "victory_defense";
            victoryIcon.MakePixelPerfect();
            victoryText.spriteName = "victory_text";
            flare.gameObject.SetActive(true);
            flagGroup.gameObject.SetActive(true);
            ken.gameObject.SetActive(true);
            livesLbl.gameObject.SetActive(true);
            livesLbl.text =  "Lives: " + hpRemain + "/" + maxHp;
            
            StartCoroutine(IEBattStarEffect(battleStar));

            if (minionCollectedData != null)
            {
                minionCollected.SetActive(true);
                // The collected minion's skeleton data is taken from its soldier prefab's
                // SkeletonAnimator and given to the preview SkeletonAnimation in the dialog.
                GameObject soldierPrefab = ResourceManager.GetInGameAsset(ResourceManager.PathSoldier + minionCollectedData.soldierSpec.prefabUrl + ".prefab") as GameObject;
                minionCollected.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset = soldierPrefab.GetComponent<Spine.Unity.SkeletonAnimator>().skeletonDataAsset;
                // Bumblebee and Falcon prefabs get a fixed scale of 180. Others get 1.5 divided by
                // the skeleton data's own scale, so a data scale of 0.01 gives 150 and different
                // import scales appear at a similar size.
                if (minionCollectedData.soldierSpec.prefabUrl.Contains("Bumblebee")
                    || minionCollectedData.soldierSpec.prefabUrl.Contains("Falcon"))
                {
                    minionCollected.transform.GetChild(0).localScale = Vector3.one * 180f;
                }
                else
                {
                    minionCollected.transform.GetChild(0).localScale = Vector3.one * (1.5f / minionCollected.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().skeletonDataAsset.scale);
                }
                // Initialize(true) rebuilds the skeleton so the newly assigned data asset takes
                // effect.
                minionCollected.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
            }

            expBar.gameObject.SetActive(true);
            // The bar starts at the pre-battle ratio, for example exp 40 of 100 shows 0.4, before
            // AddExpEffect animates the gain.
            expBar.value = (float)ShareData.MyUserInfo.exp / (float)ShareData.MyUserInfo.nextLvExp;
            // Shows the gain in expData[1], or +0 when no exp data was passed.
            addExpLbl.text = "+" +(expData == null ? 0 : expData[1]);
            levelLbl.text = "Lv." + ShareData.MyUserInfo.level;
            
            AddExpEffect(expData);
            
            // The table holding the lives label is laid out again because its siblings were just
            // switched on.
            livesLbl.transform.parent.GetComponent<UITable>().Reposition();
        }
        else
        {
            battleStar = 0;
            victoryText.spriteName = "gameover_text";
            tipsGroup.gameObject.SetActive(true);
            buttons[0].gameObject.SetActive(true);
            // Retry shows the waiting panel, then sends the playing chapter and level in an
            // extension request.
            EventDelegate.Add(buttons[0].onClick, () => 
            {
                Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
                ISFSObject data = new SFSObject();
                data.PutInt(ParamId.mapChapter, ShareData.PlayingChapter);
                data.PutInt(ParamId.mapLevel, ShareData.PlayingLevel);
                NetworkConnector.Instance.SfsServices.Send(new ExtensionRequest("sC", data));
            });
        }
        // Runs after both branches because either branch changes the headline sprite.
        victoryText.MakePixelPerfect();
    }

    /// <summary>
    /// Does nothing unless the gain is positive. Clamp caps local exp at the threshold so the bar
    /// never overfills: exp 40, gain 80 and threshold 100 give 100 and a full bar. After a 0.5 s
    /// delay and a 1 s fill, the values from expData replace the local ones. If the level changed,
    /// the label updates and shakes, and the bar restarts from zero toward the new ratio.
    /// </summary>
    void AddExpEffect(List<int> expData)
    {
        if (expData != null && expData[1] > 0)
        {
            ShareData.MyUserInfo.exp = Mathf.Clamp(ShareData.MyUserInfo.exp + expData[1], 0, ShareData.MyUserInfo.nextLvExp);
            DOTween.To(() => {return expBar.value; },
                (float x) => {expBar.value = x; },
                (float)ShareData.MyUserInfo.exp / (float)ShareData.MyUserInfo.nextLvExp, 1).OnComplete(
                    () =>
                {
                    // Overwrites the clamped local exp with the values carried in expData, so exp
                    // carried past a level-up is kept.
                    ShareData.MyUserInfo.nextLvExp = expData[3];
                    ShareData.MyUserInfo.exp = expData[0];
                    if ( ShareData.MyUserInfo.level != expData[2])
                    {
                        ShareData.MyUserInfo.level = expData[2];
                        levelLbl.text = "Lv." + ShareData.MyUserInfo.level;
                        levelLbl.transform.DOShakeScale(0.3f, 1f, 10, 90).SetEase(Ease.Linear);
                        expBar.value = 0f;
                        DOTween.To(() => { return expBar.value; },
                            (float x) => { expBar.value = x; },
                            (float)ShareData.MyUserInfo.exp / (float)ShareData.MyUserInfo.nextLvExp, 1);
                    }
                }).SetDelay(0.5f);
        }
    }
    
    /// <summary>
    /// Waits 1 s, shows the stars, waits 0.7 s, then lights each child whose index is below
    /// battleStar and shakes it, 0.3 s apart. With three stars and battleStar 2, the first two turn
    /// on and the third stays off.
    /// </summary>
    IEnumerator IEBattStarEffect(int battleStar)
    {
        yield return new WaitForSeconds(1);
        starGroup.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        for (int i = 0; i < starGroup.childCount; i++)
        {
            starGroup.GetChild(i).GetComponent<UIToggle>().value = i < battleStar;
            starGroup.GetChild(i).DOShakeScale(0.3f, 1f, 10, 90).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.3f);
        }
    }
    
    /// <summary>
    /// Here buttons[1] returns to the Main scene instead of Map. On a win, axes mark an attacker's
    /// victory and wings a defender's.
    /// </summary>
    public void SetPvpData(bool isLose, bool isAttacker, int gem, int exp, int elo, int level, int hpRemain, int maxHp)
    {
        EventDelegate.Add(buttons[1].onClick, () => 
        {
            CampaignScene.Instance.ChangeScene("Main");
            Close();
        });
        
        buttons[0].transform.parent.GetComponent<UITable>().Reposition();
        pvpContent.gameObject.SetActive(true);
        if (!isLose)
        {
            victoryIcon.gameObject.SetActive(true);
            victoryIcon.spriteName = isAttacker ? "victory_attack" : "victory_defense";
            victoryIcon.MakePixelPerfect();
            victoryText.spriteName = "victory_text";
            flagGroup.gameObject.SetActive(true);
            flare.gameObject.SetActive(true);
            axeWingGroup.gameObject.SetActive(true);
            axeWingGroup.GetChild(0).GetComponent<UISprite>().spriteName = isAttacker ? "victory_axe" : "victory_wing";
            axeWingGroup.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
            axeWingGroup.GetChild(1).GetComponent<UISprite>().spriteName = isAttacker ? "victory_axe" : "victory_wing";
            axeWingGroup.GetChild(1).GetComponent<UISprite>().MakePixelPerfect();
            ken.MakePixelPerfect();
        }
        else
        {
            victoryText.spriteName = "gameover_text";
        }

        // Lives apply only to the defender, so both lives widgets are hidden for an attacker.
        pvpLivesLbl.gameObject.SetActive(!isAttacker);
        livesContent.gameObject.SetActive(!isAttacker);
        livesContent.text = hpRemain + "/" + maxHp;
        // Gem and elo get a "+" and green only when positive; zero or negative shows red with no
        // added sign, so 0 reads "0" and -15 reads "-15". Exp always gets a "+" and turns white at
        // zero.
        gemContent.text = (gem > 0 ? "+" : string.Empty) + gem.ToString();
        gemContent.color = gem > 0 ? Color.green : Color.red;
        expContent.text = "+" + exp.ToString();
        expContent.color = exp > 0 ? Color.green : Color.white;
        eloContetnt.text = (elo > 0 ? "+" : string.Empty) + elo.ToString();
        eloContetnt.color = elo > 0 ? Color.green : Color.red;
        victoryText.MakePixelPerfect();
    }

    void OnClickButton(string buttonName)
    {
        switch (buttonName)
        {
            case "Buton1": break;
            case "Buton2": break;
        }
    }
}
