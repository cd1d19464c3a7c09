/*
 * Lets the player choose which minions to attack with before a PvP match. Owned minions are split
 * into three normal groups and one boss group of toggles, and turning toggles on fills a row of
 * normal slots and one boss slot. InitUI must run first: it builds the lists, shows and wires the
 * toggles, and preselects the first boss and the first four visible minions. Toggle handlers and
 * slot clicks keep toggles and slots in step through SetNormalItem and UnselectItem, and a slot's
 * Id is -1 when it is empty. GetMinionsId reads the final choice, while StartCount and Update run
 * the on-screen countdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TowerDefense.Data;
using UnityEngine;

public class AttackPanel : MonoBehaviour
{

    /// <summary>
    /// Toggle group number that OnSelectBoss asks for the active boss toggle.
    /// </summary>
    private const int BOSS_GROUP = 1;

    /// <summary>
    /// Sprite shown in an empty slot; every place that clears a slot pairs it with Id -1.
    /// </summary>
    private const string NOT_SELECT_SPRITE = "plus_ico";

    public UILabel TimeLabel;

    public GameObject[] AvailabelItemsGroup;

    public Transform[] NormalItems;

    public Transform BossSlot;

    public UIButton ReadyBtn;
        
    [Header("Prefab")]
    public GameObject AvailabelItemPrefab;

    /// <summary>
    /// Minion type ids per group: indexes 0 to 2 are the normal groups and 3 is the boss group,
    /// matched to AvailabelItemsGroup by index.
    /// </summary>
    private List<List<int>> listAvailabelItem;

    /// <summary>
    /// Seconds left on the countdown; Update only changes the label while this is above zero.
    /// </summary>
    private float currentTime;

    private void Start()
    {
        for (int i = 0; i < NormalItems.Length; i++)
        {
            // Copied into a local so each closure keeps its own slot; a closure over i would see
            // the value i has after the loop ends.
            Transform currentItem = NormalItems[i];
            EventDelegate.Add(currentItem.GetComponent<UIButton>().onClick, () => {
                OnClickSelectedNormalItem(currentItem.GetComponent<SelectedItem>());
            });
        }

        EventDelegate.Add(BossSlot.GetComponent<UIButton>().onClick, () => {
            OnSelectBossSlot(BossSlot.GetComponent<SelectedItem>());
        });

        EventDelegate.Add(ReadyBtn.onClick, () => {
            PrePvpScene.Instance.OnReady();
        });
    }

    public void InitUI()
    {
        // Rebuilt on every call from the player's current minion data.
        listAvailabelItem = SeparateMinionData();
        for (int i = 0; i < NormalItems.Length; i++)
        {
            // Every normal slot starts empty before the preselection below fills some of them.
            NormalItems[i].GetComponent<SelectedItem>().SetItem(-1, NOT_SELECT_SPRITE);
        }
        for (int i = 0; i < AvailabelItemsGroup.Length; i++)
        {
            for (int j = 0; j < AvailabelItemsGroup[i].transform.childCount; j++)
            {
                // Child items past the group's minion count are hidden, and minions past the child
                // count are never shown.
                if (j < listAvailabelItem[i].Count)
                {
                    Transform item = AvailabelItemsGroup[i].transform.GetChild(j);

                    item.gameObject.SetActive(true);

                    // The enum member name for the type id doubles as the sprite name.
                    item.GetComponent<UISprite>().spriteName = ((WavesEnemyContainer.EnemyName)listAvailabelItem[i][j]).ToString();

                    item.GetComponent<AvailabelItem>().itemType = listAvailabelItem[i][j];

                    // Group 3 is the boss group: its toggles only refresh the boss slot and get no
                    // validator, while normal toggles must pass CheckCanSelect before they change.
                    if (i == 3)
                    {
                        EventDelegate.Add(item.GetComponent<UIToggle>().onChange, () => {
                            OnSelectBoss(item.GetComponent<AvailabelItem>());
                        });
                    }
                    else
                    {
                        EventDelegate.Add(item.GetComponent<UIToggle>().onChange, () => {
                            OnClickAvailabelItem(item.GetComponent<AvailabelItem>());
                        });

                        item.GetComponent<UIToggle>().validator = (state) => {
                            
                            return CheckCanSelect(state, item.GetComponent<AvailabelItem>());
                        };
                    }
                }
                else
                {
                    AvailabelItemsGroup[i].transform.GetChild(j).gameObject.SetActive(false);
                }
                // Every child starts switched off, so the preselection below starts from nothing.
                AvailabelItemsGroup[i].transform.GetChild(j).GetComponent<UIToggle>().value = false;
            }
            AvailabelItemsGroup[i].GetComponent<UIGrid>().enabled = true;
        }
        // Preselects the first boss, then calls OnSelectBoss directly so the boss slot is filled
        // from the active boss toggle.
        AvailabelItemsGroup[3].transform.GetChild(0).GetComponent<UIToggle>().Set(true);
        OnSelectBoss(AvailabelItemsGroup[3].transform.GetChild(0).GetComponent<AvailabelItem>());
        // Turns on the first four visible minions in group order, e.g. with 3 in group 0 and 5 in
        // group 1 that is all of group 0 and the first of group 1; every later visible item is
        // switched off.
        int count = 0;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < AvailabelItemsGroup[i].transform.childCount; j++)
            {
                Transform item = AvailabelItemsGroup[i].transform.GetChild(j);
                if (item.gameObject.activeSelf == true)
                {
                    if (count == 4)
                    {
                        item.GetComponent<UIToggle>().value = false;
                    }
                    else
                    {
                        item.GetComponent<UIToggle>().Set(true);
                        OnClickAvailabelItem(item.GetComponent<AvailabelItem>());
                        count++;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// When the boss slot is empty, a click selects the first boss toggle, if it is shown, and
    /// copies its type and sprite into the slot; when it is filled, the slot and its toggle are
    /// cleared.
    /// </summary>
    private void OnSelectBossSlot(SelectedItem bossSlot)
    {
        if (bossSlot.Id < 0)
        {
            if (AvailabelItemsGroup[3].transform.GetChild(0).gameObject.activeSelf)
            {
                Transform boss = AvailabelItemsGroup[3].transform.GetChild(0);
                boss.GetComponent<UIToggle>().value = true;
                bossSlot.SetItem(boss.GetComponent<AvailabelItem>().itemType, boss.GetComponent<UISprite>().spriteName);
            }
        }
        else
        {
            UnselectItem(bossSlot);
        }
    }

    /// <summary>
    /// Fills the boss slot from whichever toggle is active in BOSS_GROUP, not from the argument,
    /// and leaves the slot alone if none is on.
    /// </summary>
    private void OnSelectBoss(AvailabelItem boss)
    {
        UIToggle currentBoss = UIToggle.GetActiveToggle(BOSS_GROUP);
        if (currentBoss != null && currentBoss.value == true)
        {
            BossSlot.GetComponent<SelectedItem>().SetItem(currentBoss.GetComponent<AvailabelItem>().itemType, currentBoss.GetComponent<UISprite>().spriteName);
        }
    }

    /// <summary>
    /// Change handler for normal toggles: on puts the type into a slot, off clears every slot
    /// holding it.
    /// </summary>
    private void OnClickAvailabelItem(AvailabelItem itemSelected)
    {
        SetNormalItem(itemSelected.GetComponent<UIToggle>().value, itemSelected.itemType, itemSelected.GetComponent<UISprite>().spriteName);
    }

    /// <summary>
    /// Clicking an empty slot picks the first visible, unchecked minion in groups 0 to 2 and puts
    /// it in that exact slot; clicking a filled slot frees it. If nothing is left to pick, the slot
    /// stays empty.
    /// </summary>
    private void OnClickSelectedNormalItem(SelectedItem selectedItem)
    {
        if (selectedItem.Id < 0)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < AvailabelItemsGroup[i].transform.childCount; j++)
                {
                    Transform item = AvailabelItemsGroup[i].transform.GetChild(j);
                    if (item.gameObject.activeSelf == true && item.GetComponent<UIToggle>().value == false)
                    {
                        Debug.Log(item.name);
                        // Turning the toggle on runs its validator and change handler, which may
                        // already put the type into a free slot; passing the clicked slot to
                        // SetNormalItem then moves it there and clears the other copy.
                        item.GetComponent<UIToggle>().value = true;
                        SetNormalItem(true, item.GetComponent<AvailabelItem>().itemType, item.GetComponent<UISprite>().spriteName, selectedItem);
                        return;
                    }
                }
            }
        }
        else
        {
            UnselectItem(selectedItem);
        }
    }
    
    /// <summary>
    /// Validator for normal toggles: refuses to turn one on when no slot is free or its type
    /// already sits in a slot, and always allows turning one off.
    /// </summary>
    private bool CheckCanSelect(bool isChecked, AvailabelItem item)
    {
        if (isChecked)
        {
            if (GetFreeNormalSlot() == null)
            {
                return false;
            }
            for (int i = 0; i < NormalItems.Length; i++)
            {
                if (NormalItems[i].GetComponent<SelectedItem>().Id == item.GetComponent<AvailabelItem>().itemType)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// When checked with no slot given, the type goes to the last slot already holding it, else to
    /// the first free slot; with a slot given, other slots holding the same type are emptied first
    /// so it is never listed twice. When unchecked, every slot holding the type is emptied.
    /// </summary>
    public void SetNormalItem(bool isChecked, int itemId, string spriteName, SelectedItem selectedSlot = null)
    {
        if (isChecked)
        {
            if (selectedSlot == null)
            {
                for (int i = 0; i < NormalItems.Length; i++)
                {
                    if (NormalItems[i].GetComponent<SelectedItem>().Id == itemId)
                    {
                        selectedSlot = NormalItems[i].GetComponent<SelectedItem>();
                    }
                }
                if (selectedSlot == null)
                {
                    selectedSlot = GetFreeNormalSlot();
                }

            }
            else
            {
                for (int i = 0; i < NormalItems.Length; i++)
                {
                    if (NormalItems[i].GetComponent<SelectedItem>().Id == itemId)
                    {
                        NormalItems[i].GetComponent<SelectedItem>().SetItem(-1, NOT_SELECT_SPRITE);
                    }
                }
            }
            selectedSlot.SetItem(itemId, spriteName);
        }
        else
        {
            for (int i = 0; i < NormalItems.Length; i++)
            {
                if (NormalItems[i].GetComponent<SelectedItem>().Id == itemId)
                {
                    NormalItems[i].GetComponent<SelectedItem>().SetItem(-1, NOT_SELECT_SPRITE);
                }
            }
        }
    }

    /// <summary>
    /// Frees the slot and switches off the first toggle in any of the four groups whose type equals
    /// the slot's Id; if none matches, only the slot is cleared.
    /// </summary>
    private void UnselectItem(SelectedItem selectedItem)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < AvailabelItemsGroup[i].transform.childCount; j++)
            {
                Transform item = AvailabelItemsGroup[i].transform.GetChild(j);
                if (item.GetComponent<AvailabelItem>().itemType == selectedItem.Id)
                {
                    // The group is set to 0 while the toggle is switched off so group rules cannot
                    // keep it on, then restored so the toggle still belongs to its group.
                    int group = item.GetComponent<UIToggle>().group;
                    item.GetComponent<UIToggle>().group = 0;
                    item.GetComponent<UIToggle>().value = false;
                    item.GetComponent<UIToggle>().group = group;
                    selectedItem.SetItem(-1, NOT_SELECT_SPRITE);
                    return;
                }
            }
        }

        selectedItem.SetItem(-1, NOT_SELECT_SPRITE);
    }

    /// <summary>
    /// First slot with a negative Id, or null when all are filled.
    /// </summary>
    private SelectedItem GetFreeNormalSlot()
    {
        for (int i = 0; i < NormalItems.Length; i++)
        {
            if (NormalItems[i].GetComponent<SelectedItem>().Id < 0)
            {
                return NormalItems[i].GetComponent<SelectedItem>();
            }
        }
        return null;
    }
    
    public void StartCount(float time)
    {
        currentTime = time;
    }

    void Update()
    {
        // Counts down by frame time and stops at zero; the clamp lets the final frame show 0s.
        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            if (currentTime < 0) {
                currentTime = 0;
            }

            // E.g. 125.4 s gives 2 minutes and 5 seconds, shown as 2m5s; under a minute the
            // minutes part is left out, so 45.9 s shows 45s.
            int mins = (int)Mathf.Floor(currentTime / 60);
            int sec = (int)Mathf.Floor(currentTime) % 60;
            TimeLabel.text = (mins > 0 ? mins + "m" : string.Empty) + sec + "s";
        }
    }

    /// <summary>
    /// Returns the chosen type ids: filled normal slots in slot order, then the boss if one is set;
    /// slots with a negative Id are skipped.
    /// </summary>
    public List<int> GetMinionsId()
    {
        List<int> minions = new List<int>();
        for (int i = 0; i < NormalItems.Length; i++)
        {
            if (NormalItems[i].GetComponent<SelectedItem>().Id >= 0)
            {
                minions.Add(NormalItems[i].GetComponent<SelectedItem>().Id);
            }
        }

        if (BossSlot.GetComponent<SelectedItem>().Id >= 0)
        {
            minions.Add(BossSlot.GetComponent<SelectedItem>().Id);
        }
        return minions;
    }

    /// <summary>
    /// Splits the player's minions into the four groups by their position in the list; MyClass 1
    /// reads ListMinionsData[0], and any other value reads ListMinionsData[1].
    /// </summary>
    private List<List<int>> SeparateMinionData()
    {
        List<List<int>> separateList = new List<List<int>>() { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
        
        if (ShareData.MyClass == 1)
        {
            for (int i = 0; i < ShareData.MyUserInfo.ListMinionsData[0].Count; i++)
            {
                // Positions 3, 8 and 14 are bosses; 0 to 2 go to group 0, 4 to 7 go to group 1,
                // and 9 to 13 and anything from 15 on go to group 2.
                if (i == 3 || i == 8 || i == 14)
                {
                    separateList[3].Add(ShareData.MyUserInfo.ListMinionsData[0][i].soldierSpec.soliderSpecId);
                }
                else if (i < 3)
                {
                    separateList[0].Add(ShareData.MyUserInfo.ListMinionsData[0][i].soldierSpec.soliderSpecId);
                }
                else if (i < 8)
                {
                    separateList[1].Add(ShareData.MyUserInfo.ListMinionsData[0][i].soldierSpec.soliderSpecId);
                }
                else
                {
                    separateList[2].Add(ShareData.MyUserInfo.ListMinionsData[0][i].soldierSpec.soliderSpecId);
                }
            }
        }
        else
        {
            for (int i = 0; i < ShareData.MyUserInfo.ListMinionsData[1].Count; i++)
            {
                // Every fifth entry is a boss, so positions 4, 9 and 14 go to group 3; the rest go
                // to group i / 5, e.g. 0 to 3 to group 0, 5 to 8 to group 1 and 10 to 13 to group
                // 2.
                if ((i + 1) % 5 == 0)
                {
                    separateList[3].Add(ShareData.MyUserInfo.ListMinionsData[1][i].soldierSpec.soliderSpecId);
                }
                else
                {
                    separateList[i / 5].Add(ShareData.MyUserInfo.ListMinionsData[1][i].soldierSpec.soliderSpecId);
                }
            }
        }

        return separateList;
    }
}
