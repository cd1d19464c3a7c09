/*
 * Builds an in-game item bar from ShareData when it starts. As an attack bar, it makes one
 * draggable entry per minion type and starts each entry's spawn countdown. Otherwise it makes a
 * fixed row of skill-item slots that start disabled and are enabled for items the player has. Each
 * entry is spawned from a prefab with its slide-out tween offset, the background is anchored to
 * the last entry, and the UIPlayTween is played. DisableItem and CountdownItem later find entries
 * by their type.
 */
using System;
using System.Collections.Generic;
using TowerDefense.Data;
using UnityEngine;

/// <summary>
/// Han le hien thi cac item trong man choi
/// </summary>
public class ShopItemInGame : MonoBehaviour
{   
    /// <summary>
    /// Number of skill-item slots; slot types run from 1 to this value.
    /// </summary>
    public static int NumItem = 5;

    public bool canCollapse; // Kha nang thu gon

    // prefab compoment
    public GameObject InGameItemPrefab;
    public GameObject ItemHolder;
    public UISprite ItemBkg;
    public bool IsAttackBar;

    private void Start()
    {
        List<EnemyItemData> enemyData = new List<EnemyItemData>();

        if (IsAttackBar)
        {
            // With no minion list, no entries are built and the background is not activated.
            if (ShareData.MyData.ListMinions != null)
            {
                for (int i = 0; i < ShareData.MyData.ListMinions.Count; i++)
                {
                    // The enum member name serves as both the icon name and the prefab file name.
                    int enemyType = ShareData.MyData.ListMinions[i];
                    string enemyName = ((WavesEnemyContainer.EnemyName)enemyType).ToString();
                    enemyData.Add(new EnemyItemData()
                    {
                        Type = enemyType,
                        IconName = enemyName,
                        PrefabName = ResourceManager.PathPrefabEnemy + enemyName + ".prefab",
                        CanDrag = true
                    });
                }

                SetListItem(enemyData);
            }
        }
        else
        {
            List<EnemyItemData> itemData = new List<EnemyItemData>();

            for (int i = 0; i < NumItem; i++)
            {
                EnemyItemData createItemData = new EnemyItemData();
                // Slots start disabled and are enabled below only for items found in ListItems.
                createItemData.IsDisable = true;
                createItemData.Type = i + 1;
                createItemData.IconName = ((SkillItem.ItemType)createItemData.Type).ToString();

                // Only three types get a drag prefab; the other slots keep no prefab and are not
                // marked draggable. Only FrozenStaff may be dropped anywhere.
                switch ((SkillItem.ItemType)createItemData.Type)
                {
                    case SkillItem.ItemType.FrozenStaff:
                        createItemData.PrefabName = ResourceManager.ORANGE_SKILL_ITEM_DRAG;
                        createItemData.CanDrag = true;
                        createItemData.CanDropAnyWhere = true;
                        break;
                    case SkillItem.ItemType.WineGourd:
                        createItemData.PrefabName = ResourceManager.VIOLET_SKILL_ITEM_DRAG;
                        createItemData.CanDrag = true;
                        break;
                    case SkillItem.ItemType.Dynamite:
                        createItemData.PrefabName = ResourceManager.RED_SKILL_ITEM_DRAG;
                        createItemData.CanDrag = true;
                        break;
                }

                itemData.Add(createItemData);
            }

            if (ShareData.MyData.ListItems != null)
            {
                for (int i = 0; i < ShareData.MyData.ListItems.Count; i++)
                {
                    // Item types count from 1, so type 3 enables slot index 2; a type outside 1 to
                    // NumItem throws.
                    itemData[ShareData.MyData.ListItems[i] - 1].IsDisable = false;
                }
            }

            SetListItem(itemData);
        }
        
        GetComponent<UIPlayTween>().Play(true);
    }

    private void ToggleGroupItem()
    {
        
    }

    public void SetListItem(List<EnemyItemData> listItemData)
    {
        BaseGameItem newItem = null;
        for (int i = 0; i < listItemData.Count; i++)
        {
            newItem = NGUITools.AddChild(ItemHolder, InGameItemPrefab).GetComponent<BaseGameItem>();
            newItem.SetItemData(listItemData[i]);

            if (IsAttackBar)
            {
                // Entries slide out 100 units per position, to the right for the attack bar and to
                // the left otherwise, so the third entry (i = 2) goes to 300 or -300.
                newItem.GetComponent<TweenPosition>().to = new Vector3((i + 1) * 100, 0, 0);
            }
            else
            {
                newItem.GetComponent<TweenPosition>().to = new Vector3(-(i + 1) * 100, 0, 0);
            }

            if (IsAttackBar)
            {
                // ListMinions and spawnTimes are read at the same index as listItemData, so for
                // the attack bar the list must be in ListMinions order. The search also reaches
                // earlier entries that have the same type.
                CountdownItem(ShareData.MyData.ListMinions[i], ShareData.MyData.spawnTimes[i]);
            }
        }

        // Anchoring the background to the last entry stretches it across the row; with an empty
        // list it is not shown.
        if (newItem != null)
        {
            if (IsAttackBar)
            {
                ItemBkg.rightAnchor.target = newItem.transform;
            }
            else
            {
                ItemBkg.leftAnchor.target = newItem.transform;
            }

            ItemBkg.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Disable item trong wave editor scene khi get duoc item trong game
    /// vi du: item ban ra 1 item thap lua, wave editor se disable item thap lua
    /// </summary>
    /// <param name="itemType"></param>
    public void DisableItem(int itemType)
    {
        // Every entry of the matching type is disabled, not just the first.
        foreach (Transform child in ItemHolder.transform)
        {
            if(child.GetComponent<BaseGameItem>() != null && child.GetComponent<BaseGameItem>().itemData.Type == itemType)
            {
                child.GetComponent<UIButton>().isEnabled = false;
            }
        }
    }

    public void CountdownItem(int itemId, float duration)
    {
        // Restarts the countdown on every entry whose type matches itemId; if nothing matches,
        // nothing happens.
        foreach (Transform child in ItemHolder.transform)
        {
            BaseGameItem item = child.GetComponent<BaseGameItem>();

            if (item != null && item.itemData.Type == itemId)
            {
                item.StartCountDown(duration);
            }
        }
    }
}
