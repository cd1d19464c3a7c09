/*
 * Drives a pre-battle defence setup panel. It lists the player's idle heroes of the current class
 * as toggles, shows the chosen hero's stats through PrePvpHeroInfo, mirrors that hero's icon in
 * the second special slot, and greys out skill-item slots the user already owns. InitUI must run
 * to fill the panel: it refreshes the skill slots first, then rebuilds the hero toggles and
 * selects the first one. Clicking a skill slot opens the defend shop, and closing the shop
 * refreshes the slots again. StartCount arms a countdown that Update renders each frame, and
 * GetHeroId reports the chosen hero to callers.
 */
using System.Collections.Generic;
using System.Linq;
using TowerDefense.Data;
using UnityEngine;

public class DefensePanel : MonoBehaviour
{
    const int BOSS_GROUP = 1;
    const int HERO_GROUP = 2;
    const string NOT_SELECT_SPRITE = "plus_ico";

    /// <summary>
    /// Values are the numeric hero types stored in HeroInfoData.heroType. Member names are turned
    /// into strings to build sprite names and Spine asset paths, so renaming a member breaks those
    /// lookups. A value with no member prints as its number.
    /// </summary>
    public enum HeroType
    { 
        JorahMormont = 70,
        Daario = 71,
        Oracle = 72,

        BalonGreyjoy = 73,
        Meleys = 74,
        Ygritte = 75,
        Arya = 76,
        Melisandre = 77,
        TicketOak = 78,
        Tessarion = 80,
    }

    public UILabel TimeLabel;

    public GameObject[] AvailabelItemsGroup;
    public Transform[] NormalItems;
    public Transform[] SpecialItems;

    public PrePvpHeroInfo HeroInfo;

    public UIButton ReadyBtn;

    [Header("Prefab")]
    public GameObject AvailabelItemPrefab;

    /// <summary>
    /// Seconds left on the countdown; at zero or below, Update leaves the label untouched.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// Idle heroes of the player's class, refilled by GetHeroesByClass on every InitUI.
    /// </summary>
    private List<HeroInfoData> listHeroData = new List<HeroInfoData>();


    void Start()
    {
        // currentItem is declared inside the loop, so each lambda captures its own slot rather
        // than the shared index.
        for (int i = 0; i < NormalItems.Length; i++)
        {
            var currentItem = NormalItems[i];
            EventDelegate.Add(currentItem.GetComponent<UIButton>().onClick, () =>
            {
                OnClickSelectedNormalItem(currentItem.GetComponent<SelectedItem>());
            });
        }

        // The first special slot opens the same shop flow as the normal slots.
        EventDelegate.Add(SpecialItems[0].GetComponent<UIButton>().onClick, () =>
        {
            OnClickSelectedNormalItem(SpecialItems[0].GetComponent<SelectedItem>());
        });

        if (ReadyBtn != null)
        {
            EventDelegate.Add(ReadyBtn.onClick, () =>
            {
                PrePvpScene.Instance.OnReady();
            });
        }
        
    }

    private void GetHeroesByClass()
    {
        listHeroData.Clear();
        // Children are copied to a list first because destroying them while enumerating the
        // transform would change the sequence being walked. DestroyImmediate empties the group at
        // once, so InitUI's childCount and GetChild(0) only see the new toggles.
        List<Transform> list = AvailabelItemsGroup[0].transform.Cast<Transform>().ToList();

        foreach (var child in list)
        {
            DestroyImmediate(child.gameObject);
        }

        if (ShareData.MyUserInfo != null && ShareData.MyUserInfo.ListHeroInfo != null)
        {
            // ListHeroInfo is indexed by class with MyClass counted from 1, so class 1 reads
            // element 0. Heroes busy in training are left out.
            foreach (HeroInfoData heroData in ShareData.MyUserInfo.ListHeroInfo[ShareData.MyClass - 1])
            {
                if (heroData.GetTrainingState() == BaseData.TrainingState.IDLE)
                {
                    listHeroData.Add(heroData);
                }
            }
        }
    }

    public void InitUI()
    {
        UpdateSkillItemUI();
        GetHeroesByClass();

        if (listHeroData.Count > 0)
        {
            HeroInfo.gameObject.SetActive(true);
            for (int i = 0; i < listHeroData.Count; ++i)
            {
                GameObject item = NGUITools.AddChild(AvailabelItemsGroup[0], AvailabelItemPrefab);

                item.GetComponent<UISprite>().spriteName = "Hero" + ((HeroType)listHeroData[i].heroType).ToString();
                // Group 2 equals HERO_GROUP, which OnSelectHero and GetHeroId query to find the
                // chosen hero.
                item.GetComponent<UIToggle>().group = 2;
                item.GetComponent<AvailabelItem>().itemType = listHeroData[i].heroType;
                item.GetComponent<AvailabelItem>().itemData = listHeroData[i];
                // onChange fires both when a toggle turns on and when it turns off; OnSelectHero
                // reads the group's active toggle and acts only if it is on.
                EventDelegate.Add(item.GetComponent<UIToggle>().onChange, () =>
                {
                    OnSelectHero(item.GetComponent<AvailabelItem>());
                });
                AvailabelItemsGroup[0].GetComponent<UIGrid>().enabled = true;
            }


            // Selecting the first hero fills the info view without waiting for a click.
            if (AvailabelItemsGroup[0].transform.childCount > 0)
            {
                AvailabelItemsGroup[0].transform.GetChild(0).GetComponent<UIToggle>().value = true;
                OnSelectHero(AvailabelItemsGroup[0].transform.GetChild(0).GetComponent<AvailabelItem>());
            }
            AvailabelItemsGroup[0].transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            HeroInfo.gameObject.SetActive(false);
        }
    }
    private void OnSelectHero(AvailabelItem hero)
    {
        // Works from the group's active toggle, which after a change is the hero just turned on.
        UIToggle selectedHeroToggle = UIToggle.GetActiveToggle(HERO_GROUP);

        if (selectedHeroToggle != null && selectedHeroToggle.value)
        {
            HeroInfo.SetHeroData((HeroType)selectedHeroToggle.GetComponent<AvailabelItem>().itemType, (HeroInfoData)selectedHeroToggle.GetComponent<AvailabelItem>().itemData);
            // Copies the chosen hero's type and icon into the second special slot.
            SpecialItems[1].GetComponent<SelectedItem>().SetItem(selectedHeroToggle.GetComponent<AvailabelItem>().itemType, selectedHeroToggle.GetComponent<UISprite>().spriteName);
        }
    }

    private void OnClickSelectedNormalItem(SelectedItem selectedItem)
    {
        // The shop dialog opens only after the web call's callback runs; closing it refreshes the
        // skill slots so anything just bought shows as owned.
        Singleton<WebAPIConfig>.Instance.GetShopCategoryItemByType(3, 1, () =>
        {
            BaseDialog dialog =  DialogManager.Instance.ShowDialog(DialogManager.DialogType.SHOP_ITEM_DEFEND);
            dialog.OnClose = () =>
            {
                UpdateSkillItemUI();
            };
        });
    }
    public void StartCount(float time)
    {
        currentTime = time;
    }
    void Update()
    {
        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            if (currentTime < 0)
            {
                currentTime = 0;
            }
            // For 125.4 seconds left: min = 2 and sec = 125 % 60 = 5, giving "2m5s". Under a
            // minute the minutes part is dropped, so 42.7 shows "42s". At zero the label shows
            // "0s" once and then stops updating.
            int min = (int)Mathf.Floor((currentTime / 60));
            int sec = ((int)Mathf.Floor(currentTime)) % 60;
            TimeLabel.text = (min > 0 ? min + "m" : string.Empty) + sec + "s";
        }
    }

    public int GetHeroId()
    {
        // Returns -1 when the panel is hidden or no hero toggle is on; otherwise returns the
        // heroId of the chosen hero.
        if (this.gameObject.activeSelf == false)
            return -1;

        UIToggle selectedHeroToggle = UIToggle.GetActiveToggle(HERO_GROUP);

        if (selectedHeroToggle != null)
            return (selectedHeroToggle.GetComponent<AvailabelItem>().itemData as HeroInfoData).heroId;
        return -1;
    }

    private void UpdateSkillItemUI()
    {
        // Each slot is first reset to enabled and visible. It is then disabled, with its label
        // hidden, if the user owns a skill item whose itemType equals the slot's Id. MyUserInfo
        // must be set here; unlike GetHeroesByClass, this method has no null check.
        foreach (Transform normalItem in NormalItems)
        {
            normalItem.GetComponent<UIButton>().isEnabled = true;
            normalItem.GetChild(1).gameObject.SetActive(true);

            for (int i = 0; i < ShareData.MyUserInfo.ListSkillItem.Count; i++)
            {
                if (normalItem.GetComponent<SelectedItem>().Id == ShareData.MyUserInfo.ListSkillItem[i].itemType)
                {
                    normalItem.GetComponent<UIButton>().isEnabled = false;
                    normalItem.GetComponentInChildren<UILabel>().gameObject.SetActive(false);
                    break;
                }
            }
        }

        // The first special slot follows the same owned-item rule as the normal slots.
        SpecialItems[0].GetComponent<UIButton>().isEnabled = true;
        SpecialItems[0].GetChild(1).gameObject.SetActive(true);

        for (int i = 0; i < ShareData.MyUserInfo.ListSkillItem.Count; i++)
        {
            if (SpecialItems[0].GetComponent<SelectedItem>().Id == ShareData.MyUserInfo.ListSkillItem[i].itemType)
            {
                SpecialItems[0].GetComponent<UIButton>().isEnabled = false;
                SpecialItems[0].GetComponentInChildren<UILabel>().gameObject.SetActive(false);
                break;
            }
        }
    }
}
