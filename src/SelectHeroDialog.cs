/*
 * Shows the player's heroes of one class as toggles in a grid, with the selected hero's stats,
 * skills and animated skeleton. It sends train, fast-train, stat reset, skill reset, rename and
 * delete requests through the network handler. A class toggle runs ShowHeroWithClass to rebuild
 * the grid and turns on its first avatar. OnChangeSelectHero then calls SelectHero, which stores
 * mCurrentSelectedHero and refreshes everything through UpdateUI. Button handlers and Update read
 * that field, so they rely on a hero having been selected. Update polls training state every
 * frame.
 */
using UnityEngine;
using TowerDefense.Data;
using DG.Tweening;
using Spine.Unity;

public class SelectHeroDialog : BaseDialog
{
    /// <summary>
    /// Group ids passed to UIToggle.GetActiveToggle to find the active avatar, skill or class
    /// toggle.
    /// </summary>
    const int TOGGLE_HERO = 1;
    const int TOGGLE_SKILL = 2;
    const int TOGGLE_CLASS = 3;

    [Header("Prefab")]
    public GameObject SelectHeroAvatarPrefab;

    [Header("Menu bar")]
    public UIButton SortBtn;
    public UIButton HelpBtn;
    public UIButton BuyHeroBtn;
    public UIToggle[] ClassButtons;
    public UIButton CloseBtn;
    public UIButton ResetStatBtn;
    public UIButton UpLevelBtn;
    public UIButton FastTrainBtn;
    public UIButton ResetBtn;
    public UIButton DeleteHeroBtn;
    public UILabel TrainingTimeLbl;
    public UILabel FastTrainGemLbl;

    [Header("Hero list")]
    public UIGrid HeroesHolder;

    [Header("Hero info")]
    public UILabel HeroName;
    public UILabel HeroLevel;
    public UIProgressBar LevelProgress;
    public UILabel DamgeLbl;
    public UILabel DamgeBonusLbl;
    public UILabel ArmorLbl;
    public UILabel ArmorBonusLbl;
    public UILabel HpLbl;
    public UILabel HpBonusLbl;
    public UILabel ResetCostLbl;
    public UISprite[] RareTypeIcons;
    public UILabel DeleteSoulLbl;
    public SkeletonAnimation HeroSkeleton;

    [Header("Hero's skill info")]
    public UISprite SelectedSkillIcon;
    public UILabel SelectedSkillName;
    public UILabel SelectedSkillDesc;
    public UILabel SkillPoint;
    public HeroSkillItem[] ListSkills;
    public Transform DefaultHeroGroupSkill;

    public TutorialPanel tutorialPanel;

    private HeroInfoData mCurrentSelectedHero;
    private HeroSkillData mCurrentSelectedSkill;
    /// <summary>
    /// Set once a finish-training request has been sent for a hero waiting to complete, so Update
    /// does not resend it every frame.
    /// </summary>
    bool pending;

    void Start()
    {
        // Builds the first class's grid before any handlers are attached.
        ShowHeroWithClass(1);
        EventDelegate.Add(ClassButtons[0].onChange, OnChangeClass);
        EventDelegate.Add(ClassButtons[1].onChange, OnChangeClass);
        EventDelegate.Add(SortBtn.onClick, SortHero);
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        EventDelegate.Add(HelpBtn.onClick, () =>
        {
            SetShowTutorial(true, 0);
        });
        EventDelegate.Add(BuyHeroBtn.onClick, () =>
        {
            Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(TowerDefense.Data.ConfigData.ItemType.HERO, TowerDefense.Data.ConfigData.ItemSubType.BASIC, () =>
            {
                DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_HERO_DIALOG);
            });
        });

        EventDelegate.Add(ResetStatBtn.onClick, () =>
        {
            // These handlers pass mCurrentSelectedHero.heroId, and their buttons are hidden by
            // HideHeroInfoIfNoHeroFound when the class has no heroes.
            TowerDefence.Network.MyNetworkHandler.Instance.ResetHeroStats(mCurrentSelectedHero.heroId);
        });

        EventDelegate.Add(UpLevelBtn.onClick, () =>
        {
            TowerDefence.Network.MyNetworkHandler.Instance.TrainHero(mCurrentSelectedHero.heroId);
        });

        EventDelegate.Add(FastTrainBtn.onClick, () =>
        {
            TowerDefence.Network.MyNetworkHandler.Instance.FinishTrainHero(mCurrentSelectedHero.heroId);
        });
        EventDelegate.Add(ResetBtn.onClick, () =>
        {
            TowerDefence.Network.MyNetworkHandler.Instance.ResetHeroSkill(mCurrentSelectedHero.heroId);
        });

        EventDelegate.Add(DeleteHeroBtn.onClick, () => {
            SimpleDialog confirmDialog = (SimpleDialog)DialogManager.Instance.ShowDialog(DialogManager.DialogType.SIMPLE_DIALOG);
            confirmDialog.SetData(string.Empty, Localization.Get("UI.ConfirmDeleteHero"),
                 new string[] { Localization.Get("UI.Okay"), Localization.Get("UI.Cancel") },
                 new System.Action[] {
                    () => { TowerDefence.Network.MyNetworkHandler.Instance.DeleteHero(mCurrentSelectedHero.heroId); confirmDialog.Close(); },
                    () => { confirmDialog.Close(); }
                 });
            });
        foreach (var skill in ListSkills)
        {
            EventDelegate.Add(skill.GetComponent<UIToggle>().onChange, OnChangeSelectSkill);
        }
        // Turns the first class toggle on now that OnChangeClass is attached, so a change of state
        // runs the class selection path.
        ClassButtons[0].value = true;
        pending = false;
        // The tutorial is marked as shown before it opens, so it appears automatically only on the
        // first visit; the help button can show it again at any time.
        if (!GameSetting.Instance.CheckShowedTutorial(Const.TUTORIAL_BUY_HERO))
        {
            GameSetting.Instance.SetShowedTutorial(Const.TUTORIAL_BUY_HERO);
            SetShowTutorial(true, 0);
        }
    }

    void SetShowTutorial(bool isShow, int group)
    {
        // Shows the panel and only the group at index group; an index outside the array hides
        // every group.
        tutorialPanel.gameObject.SetActive(isShow);
        for (int i = 0; i < tutorialPanel.tutorialsGroup.Length; i++)
        {
            tutorialPanel.tutorialsGroup[i].gameObject.SetActive(i == group);
        }
    }
    public void ShowHeroWithClass(int heroClass)
    {
        HideHeroInfoIfNoHeroFound(heroClass);
        // Puts the hero list's panel one depth above this dialog's panel so the avatars draw over
        // it.
        HeroesHolder.transform.parent.GetComponent<UIPanel>().depth = GetComponent<UIPanel>().depth + 1;
        int count = 0;
        // heroClass is one-based, so class 1 reads ListHeroInfo[0].
        for (int i = 0; i < ShareData.MyUserInfo.ListHeroInfo[heroClass - 1].Count; i++)
        {
            GameObject avatar;
            // Existing avatar objects are reused, and only missing ones are created from the
            // prefab.
            if (i >= HeroesHolder.transform.childCount)
            {
                avatar = NGUITools.AddChild(HeroesHolder.gameObject, SelectHeroAvatarPrefab);
            }
            else
            {
                avatar = HeroesHolder.transform.GetChild(i).gameObject;
            }
            EventDelegate.Add(avatar.GetComponent<UIToggle>().onChange, OnChangeSelectHero);
            avatar.GetComponent<SelectHeroAvatar>().SetHeroInfo(ShareData.MyUserInfo.ListHeroInfo[heroClass - 1][i]);
            count++;
        }
        int heroCount = HeroesHolder.transform.childCount;
        // DestroyImmediate removes the child at once, so index count always points at the next
        // surplus avatar. With 7 children and 4 heroes the loop runs three times, each time
        // removing index 4.
        for (int i = heroCount; i > count; i--)
        {
            GameObject.DestroyImmediate(HeroesHolder.transform.GetChild(count).gameObject);
        }
        HeroesHolder.Reposition();
    }

    private void HideHeroInfoIfNoHeroFound(int heroClass)
    {
        // One flag drives the visibility of all stat labels, the skeleton and the action buttons,
        // and the level bar is zeroed when the class is empty.
        bool isHasHero = ShareData.MyUserInfo.ListHeroInfo[heroClass - 1].Count > 0;
        ResetStatBtn.gameObject.SetActive(isHasHero);
        HeroName.gameObject.SetActive(isHasHero);
        HeroLevel.gameObject.SetActive(isHasHero);
        if (!isHasHero)
        {
            LevelProgress.value = 0;
        }
        DamgeLbl.gameObject.SetActive(isHasHero);
        DamgeBonusLbl.gameObject.SetActive(isHasHero);
        ArmorLbl.gameObject.SetActive(isHasHero);
        ArmorBonusLbl.gameObject.SetActive(isHasHero);
        HpLbl.gameObject.SetActive(isHasHero);
        HpBonusLbl.gameObject.SetActive(isHasHero);
        DeleteSoulLbl.gameObject.SetActive(isHasHero);
        HeroSkeleton.gameObject.SetActive(isHasHero);
        SkillPoint.transform.parent.gameObject.SetActive(isHasHero);
        DeleteHeroBtn.gameObject.SetActive(isHasHero);
        ResetBtn.gameObject.SetActive(isHasHero);
        FastTrainBtn.gameObject.SetActive(isHasHero);
        UpLevelBtn.gameObject.SetActive(isHasHero);
    }

    public void OnChangeHeroName()
    {
        // Sends the label's current text as the new name for the selected hero.
        TowerDefence.Network.MyNetworkHandler.Instance.RenameHero(mCurrentSelectedHero.heroId, HeroName.text);
    }

    private void OnChangeClass()
    {
        UIToggle activeToggle = UIToggle.GetActiveToggle(TOGGLE_CLASS);
        if (activeToggle != null)
        {
            // The first class toggle maps to class 1 and any other to class 2.
            ShowHeroWithClass(activeToggle == ClassButtons[0] ? 1 : 2);
            if (HeroesHolder.transform.childCount > 0)
            {
                // Turns on the first avatar. OnChangeSelectHero is also called directly, so a hero
                // is chosen even when that toggle was already on.
                HeroesHolder.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            }
            OnChangeSelectHero();
            SortHero();
        }

    }

    private void OnChangeSelectHero()
    {
        // onChange fires for toggles turning off as well as on, so the group's active toggle is
        // looked up rather than the sender; null means nothing is selected.
        UIToggle activeToggle = UIToggle.GetActiveToggle(TOGGLE_HERO);
        if (activeToggle != null)
        {
            SelectHero(activeToggle.GetComponent<SelectHeroAvatar>().HeroData);
        }
    }

    private void OnChangeSelectSkill()
    {
        // Clears the upgrade flag on every skill before picking up the active one.
        foreach (var skill in ListSkills)
        {
            skill.GetComponent<HeroSkillItem>().CanClickUpgrade = false;
        }
        UIToggle activeToggle = UIToggle.GetActiveToggle(TOGGLE_SKILL);
        if (activeToggle != null)
        {
            mCurrentSelectedSkill = activeToggle.GetComponent<HeroSkillItem>().SkillData;
            UpdateSkillUI();
        }
    }

    public void UpdateSkillUI()
    {
        // Skill points are shown against a fixed maximum of 15.
        SkillPoint.text = Localization.Get("UI.SkillPoint") + ": " + mCurrentSelectedHero.skillPoints + " /" + 15;
        // The icon sprite name joins the hero type's enum name and the skill name with an
        // underscore.
        SelectedSkillIcon.spriteName = ((DefensePanel.HeroType)mCurrentSelectedHero.heroType).ToString() + "_" + mCurrentSelectedSkill.name;
        SelectedSkillName.text = mCurrentSelectedSkill.name;
        SelectedSkillDesc.text = Localization.Get(mCurrentSelectedSkill.desc);

        for (int i = 0; i < mCurrentSelectedHero.SkillData.Length; i++)
        {
            ListSkills[i].SetSkillData(mCurrentSelectedHero, mCurrentSelectedHero.SkillData[i]);
        }
    }


    public void SelectHero(HeroInfoData heroData)
    {
        // Reselecting the same hero object returns early, so its animation and skeleton are not
        // reloaded.
        if (mCurrentSelectedHero == heroData)
        {
            return;
        }
        mCurrentSelectedHero = heroData;
        UpdateUI();

        HeroSkeleton.loop = true;
        HeroSkeleton.AnimationName = "idle";
        HeroSkeleton.Skeleton.SetToSetupPose();

        Vector3 heroPosition;
        Vector3 heroScale;

        // Two hero types use a lower, smaller placement, one type a middle one, and all others the
        // default.
        if (heroData.heroType == (int)DefensePanel.HeroType.TicketOak || heroData.heroType == (int)DefensePanel.HeroType.Meleys)
        {
            heroPosition = new Vector3(-130, -225, 0);
            heroScale = Vector3.one * 160;
        }
        else if (heroData.heroType == (int)DefensePanel.HeroType.Arya)
        {
            heroPosition = new Vector3(-130, -110, 0);
            heroScale = Vector3.one * 270;
        }
        else
        {
            heroPosition = new Vector3(-130, -80, 0);
            heroScale = Vector3.one * 300;
        }
        HeroSkeleton.transform.localPosition = heroPosition;
        HeroSkeleton.transform.localScale = heroScale;

        // The skeleton asset is loaded from a folder named after the hero type's enum name, then
        // Initialize(true) rebuilds the skeleton from it.
        HeroSkeleton.skeletonDataAsset = ResourceManager.GetCommonAsset<SkeletonDataAsset>(ResourceManager.PathSpineHero + "/" + ((DefensePanel.HeroType)heroData.heroType).ToString() + "/skeleton_SkeletonData.asset");
        HeroSkeleton.Initialize(true);
        // Sets that slot's alpha to 0 so its attachment is not drawn in this view.
        HeroSkeleton.skeleton.FindSlot("Bong_Char").A = 0;
    }

    private void UpdateHeroAvatar()
    {
        foreach (Transform heroAvatar in HeroesHolder.transform)
        {
            heroAvatar.GetComponent<SelectHeroAvatar>().UpdateUI();
        }
    }

    public void DeleteHeroSuccess(HeroInfoData heroInfoData)
    {
        // Soul counts are refreshed on every delete. The removal animation and list changes happen
        // only when the deleted hero is the selected one.
        UpdateSoulInfo();
        if (heroInfoData == mCurrentSelectedHero)
        {
            HeroSkeleton.loop = false;
            HeroSkeleton.AnimationName = "die";
            // Waits 1.5 seconds so the die animation can play before the avatar is removed.
            DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
            {
                HideHeroInfoIfNoHeroFound(heroInfoData.classType);
                Vector3 position = Vector3.zero;
                foreach (Transform child in HeroesHolder.transform)
                {
                    if (child.GetComponent<SelectHeroAvatar>().HeroData == mCurrentSelectedHero)
                    {
                        // Remembers where the deleted avatar sat so the scroll view can move the
                        // replacement into that spot.
                        position = child.localPosition;
                        GameObject.DestroyImmediate(child.gameObject);
                        break;
                    }
                }
                if (HeroesHolder.transform.childCount > 0)
                {
                    // mCurrentSelectedHero still holds the deleted hero here. Turning the
                    // replacement's toggle on selects it through OnChangeSelectHero.
                    var sameHero = GetSameHero(mCurrentSelectedHero);
                    sameHero.value = true;
                    HeroesHolder.transform.parent.GetComponent<UIScrollView>().MoveRelative(position - sameHero.transform.localPosition);
                }
                HeroesHolder.repositionNow = true;
                HeroesHolder.transform.parent.GetComponent<UIScrollView>().RestrictWithinBounds(true);
                // With fewer than 8 avatars the scroll view is reset to its start.
                if (HeroesHolder.transform.childCount < 8)
                    HeroesHolder.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            });
        }
    }
    public UIToggle GetSameHero(HeroInfoData mCurrentSelectedHero)
    {
        // Prefers another hero of the same type, then one of the same classify, then the first
        // avatar; the given hero is skipped in the first two passes. The fallback needs at least
        // one child, which DeleteHeroSuccess checks before calling.
        foreach(Transform child in HeroesHolder.transform)
        {
            var hero = child.GetComponent<SelectHeroAvatar>().HeroData;
            if(hero != mCurrentSelectedHero && hero.heroType == mCurrentSelectedHero.heroType)
            {
                return child.GetComponent<UIToggle>();
            }
        }
        foreach (Transform child in HeroesHolder.transform)
        {
            var hero = child.GetComponent<SelectHeroAvatar>().HeroData;
            if (hero != mCurrentSelectedHero && hero.spec.classify == mCurrentSelectedHero.spec.classify)
            {
                return child.GetComponent<UIToggle>();
            }
        }
        return HeroesHolder.transform.GetChild(0).GetComponent<UIToggle>();
    }

    private void UpdateSoulInfo()
    {
        DeleteSoulLbl.text = ShareData.MyUserInfo.GetSoulInfo(mCurrentSelectedHero.spec.classify).amount.ToString();
        RareTypeIcons[0].spriteName = "shop_hero_classify_" + mCurrentSelectedHero.spec.classify;
        RareTypeIcons[1].spriteName = "shop_hero_classify_" + mCurrentSelectedHero.spec.classify;

        // Stat reset is enabled only while the hero's classify has at least Const.REST_COST souls.
        ResetStatBtn.isEnabled = ShareData.MyUserInfo.GetSoulInfo(mCurrentSelectedHero.spec.classify).amount >= Const.REST_COST;
    }

    public void UpdateUI()
    {
        // Heroes with fewer than four skills show a fixed panel with the names and descriptions of
        // skills 0 and 1, so those heroes need at least two skills.
        if (mCurrentSelectedHero.SkillData.Length < 4)
        {
            for (int i = 0; i < ListSkills.Length; i++)
            {
                ListSkills[i].gameObject.SetActive(false);
            }
            ResetBtn.gameObject.SetActive(false);
            DefaultHeroGroupSkill.gameObject.SetActive(true);
            DefaultHeroGroupSkill.GetChild(0).GetComponent<UILabel>().text = mCurrentSelectedHero.SkillData[0].name;
            DefaultHeroGroupSkill.GetChild(1).GetComponent<UILabel>().text = Localization.Get(mCurrentSelectedHero.SkillData[0].desc);
            DefaultHeroGroupSkill.GetChild(2).GetComponent<UILabel>().text = mCurrentSelectedHero.SkillData[1].name;
            DefaultHeroGroupSkill.GetChild(3).GetComponent<UILabel>().text = Localization.Get(mCurrentSelectedHero.SkillData[1].desc);
        }
        else
        {
            for (int i = 0; i < mCurrentSelectedHero.SkillData.Length; i++)
            {
                ListSkills[i].gameObject.SetActive(true);
                ListSkills[i].SetSkillData(mCurrentSelectedHero, mCurrentSelectedHero.SkillData[i]);
            }
            ResetBtn.gameObject.SetActive(true);
            DefaultHeroGroupSkill.gameObject.SetActive(false);
            // Reads the active skill toggle so the detail panel matches the new hero's skill list.
            OnChangeSelectSkill();
        }

        UpdateSoulInfo();
        UpdateHeroAvatar();
        SkillPoint.text = Localization.Get("UI.SkillPoint") + ": " + mCurrentSelectedHero.skillPoints + "/" + 15;

        HeroName.text = mCurrentSelectedHero.name;
        HeroLevel.text = Localization.Get("UI.Level") + " " + mCurrentSelectedHero.heroLevel;
        // The level bar is the level over Const.MAX_HERO_LEVEL; for example, level 15 with a
        // maximum of 30 gives 0.5.
        LevelProgress.value = (1f * mCurrentSelectedHero.heroLevel) / Const.MAX_HERO_LEVEL;

        // Damage is the level times the average of the bonus range, plus base damage. With min 10,
        // max 14, level 5 and base 40 this gives 5 × 12 + 40 = 100.
        DamgeLbl.text = (mCurrentSelectedHero.heroLevel *
            ((mCurrentSelectedHero.heroBonus.minDamage + mCurrentSelectedHero.heroBonus.maxDamage) / 2) +
            mCurrentSelectedHero.spec.dame).ToString();
        DamgeBonusLbl.text = "+" + ((mCurrentSelectedHero.heroBonus.minDamage + mCurrentSelectedHero.heroBonus.maxDamage) / 2);

        // HP and armor follow the same rule: the level times the per-level bonus, plus the base
        // value.
        HpLbl.text = (mCurrentSelectedHero.heroLevel * mCurrentSelectedHero.heroBonus.hp + mCurrentSelectedHero.spec.hp).ToString();
        HpBonusLbl.text = "+" + mCurrentSelectedHero.heroBonus.hp;

        ArmorLbl.text = (mCurrentSelectedHero.heroLevel * mCurrentSelectedHero.heroBonus.armor + mCurrentSelectedHero.spec.amor).ToString();
        ArmorBonusLbl.text = "+" + mCurrentSelectedHero.heroBonus.armor;
    }

    void Update()
    {
        // The skeleton is shown only while this dialog is the top dialog and the list has avatars.
        HeroSkeleton.gameObject.SetActive(DialogManager.Instance.GetTopDialog().MyType == DialogManager.DialogType.SELECT_HERO_DIALOG && HeroesHolder.transform.childCount > 0);

        if (mCurrentSelectedHero == null)
        {
            return;
        }

        switch (mCurrentSelectedHero.GetTrainingState())
        {
            case TowerDefense.Data.BaseData.TrainingState.IDLE:
                UpLevelBtn.gameObject.SetActive(true);
                // Training can start only when no hero is currently training.
                UpLevelBtn.isEnabled = !ShareData.MyUserInfo.IsTrainingHero();
                FastTrainBtn.gameObject.SetActive(false);
                break;
            case TowerDefense.Data.BaseData.TrainingState.TRAINING:
                UpLevelBtn.gameObject.SetActive(false);
                FastTrainBtn.gameObject.SetActive(true);
                break;
            case TowerDefense.Data.BaseData.TrainingState.WAIT_COMPLETE:
                // The finish request is sent once, guarded by pending, rather than on every frame.
                if (!pending)
                {
                    pending = true;
                    UpLevelBtn.gameObject.SetActive(false);
                    FastTrainBtn.gameObject.SetActive(true);
                    TowerDefence.Network.MyNetworkHandler.Instance.FinishTrainHero(mCurrentSelectedHero.heroId);
                }
                break;
        }

        if (mCurrentSelectedHero.GetTrainingState() == TowerDefense.Data.BaseData.TrainingState.TRAINING)
        {
            // While training, the remaining time and the gem cost for finishing early are
            // refreshed every frame.
            TrainingTimeLbl.text = "Training: " + Utils.FormatTime(mCurrentSelectedHero.GetTrainingRemainTime());
            FastTrainGemLbl.text = mCurrentSelectedHero.CalculateGemCost().ToString();
        }
        else
        {
            TrainingTimeLbl.text = string.Empty;
        }
    }

    public override void Close()
    {
        DialogManager.Instance.CloseDialog(this);
    }

    void SortHero()
    {
        if (mCurrentSelectedHero == null)
        {
            return;
        }
        // classType is one-based, so the list at classType - 1 is sorted.
        ShareData.MyUserInfo.SortHero(mCurrentSelectedHero.classType - 1);
        for (int i = 0; i < HeroesHolder.transform.childCount; i++)
        {
            // Names each avatar with its SiblingIndex padded to three digits, e.g. 7 becomes 007,
            // so a name-sorted grid places 010 after 009. repositionNow lays them out again on the
            // grid's next update.
            HeroesHolder.transform.GetChild(i).name = string.Format("{0:000}", HeroesHolder.transform.GetChild(i).GetComponent<SelectHeroAvatar>().HeroData.SiblingIndex);
        }
        HeroesHolder.repositionNow = true;
    }
}
