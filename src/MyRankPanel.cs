/*
 * Shows the user's rank and tier. Each time the panel is enabled, it fetches the top players of
 * that rank and tier and splits them into two lists: entries that still require rank battles go to
 * the best-of-five list, and the rest go to the normal list. Existing rows are reused and surplus
 * ones destroyed, then both grids and their parent table are repositioned. Dragging the scroll
 * view hides the shared invite popup.
 */
using UnityEngine;
using TowerDefense.Data;

public class MyRankPanel : MonoBehaviour
{
    public GameObject itemBestOf5Prefab;
    public GameObject itemNormalPrefab;
    public UILabel tierLbl;
    public UISprite rankIcon;
    public GameObject bestOf5Holder;
    public GameObject normalRankHolder;
    public UIScrollView scrollView;

    public static Color MineColor = new Color(47 / 255f, 113 / 255f, 21 / 255f, 1);
    public static Color DarkColor = new Color(0, 0, 0, 0.5f);

    void Start()
    {
        scrollView.onDragStarted = () => 
        {
            Ranking.instance.invitePopup.Hide();
        };
    }

    void OnEnable()
    {
        // pvpRank counts from 0 while sprite names count from 1, so rank 0 uses rank_1.
        rankIcon.spriteName = "rank_" + (ShareData.MyUserInfo.pvpRank + 1).ToString();
        tierLbl.text = "Tier " + Utils.ToRoman(ShareData.MyUserInfo.tier);

        Singleton<WebAPIConfig>.Instance.GetTopPlayerTier(ShareData.Token, ShareData.MyUserInfo.pvpRank, ShareData.MyUserInfo.tier, (WSTopPlayerData data) =>
        {
            int numFirstChild = 0;
            int numSecondChild = 0;
            for (int i = 0; i < data.data.topRank.Count; i++)
            {
                GameObject newItem;

                if (data.data.topRank[i].requireRankBattles > 0)
                {
                    numFirstChild++;
                    // Reuse check uses the per-list count, so existing children are reused in order
                    // before new ones are added.
                    if (numFirstChild - 1 < bestOf5Holder.transform.childCount)
                    {
                        newItem = bestOf5Holder.transform.GetChild(numFirstChild - 1).gameObject;
                    }
                    else
                    {
                        newItem = NGUITools.AddChild(bestOf5Holder, itemBestOf5Prefab);
                    }
                    // The overall index i is passed, not the index within this list, so numbering
                    // and striping follow the full ranking. For entries best-of-five, normal,
                    // best-of-five, the best-of-five rows get ids 0 and 2 and the normal row gets
                    // id 1.
                    newItem.GetComponent<ItemBestOf5>().SetData(i, data.data.topRank[i]);
                }
                else
                {
                    numSecondChild++;
                    if (numSecondChild - 1 < normalRankHolder.transform.childCount)
                    {
                        newItem = normalRankHolder.transform.GetChild(numSecondChild - 1).gameObject;
                    }
                    else
                    {
                        newItem = NGUITools.AddChild(normalRankHolder, itemNormalPrefab);
                    }
                    newItem.GetComponent<ItemNormalRank>().SetData(i, data.data.topRank[i]);
                }
            }

            // Surplus rows are removed from the end so the remaining indices stay valid, and
            // DestroyImmediate makes the counts correct before Reposition runs.
            for (int i = bestOf5Holder.transform.childCount - 1; i >= numFirstChild; i--)
            {
                DestroyImmediate(bestOf5Holder.transform.GetChild(i).gameObject);
            }

            for (int i = normalRankHolder.transform.childCount - 1; i >= numSecondChild; i--)
            {
                DestroyImmediate(normalRankHolder.transform.GetChild(i).gameObject);
            }

            bestOf5Holder.GetComponent<UIGrid>().Reposition();
            normalRankHolder.GetComponent<UIGrid>().Reposition();
            // The table is repositioned after both grids so it stacks them at their new heights.
            normalRankHolder.transform.parent.GetComponent<UITable>().Reposition();
        });
    }
}
