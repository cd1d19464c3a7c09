/*
 * On each enable, fetches the global top players. It fills the user's own row, then fills one
 * reused or new ItemNormalRank row per entry, destroys extra rows, and repositions the grid and
 * its parent table.
 */
using UnityEngine;
using TowerDefense.Data;

public class TopPlayerPanel : MonoBehaviour
{
    public GameObject topPlayerPrefab;
    public GameObject itemHolder;
    public ItemNormalRank myRankItem;

    void OnEnable()
    {
        Singleton<WebAPIConfig>.Instance.GetTopPlayer(ShareData.Token, (WSTopPlayerData data) =>
        {
            if (data != null && data.data != null)
            {
                // The own row is filled from local user data so its userId matches and
                // ItemNormalRank colours it. ranking counts from 1 while SetData takes a
                // zero-based id.
                data.data.myRank.userId = ShareData.MyUserInfo.userId;
                data.data.myRank.username = ShareData.Username;
                data.data.myRank.elo = ShareData.MyUserInfo.elo;
                myRankItem.SetData(data.data.myRank.ranking - 1, data.data.myRank);
            }

            int numChild = 0;
            if (data != null && data.data != null)
            {
                for (int i = 0; i < data.data.topRank.Count; i++)
                {
                    numChild++;

                    GameObject newItem = null;

                    if (i < itemHolder.transform.childCount)
                    {
                        newItem = itemHolder.transform.GetChild(i).gameObject;
                    }
                    else
                    {
                        newItem = NGUITools.AddChild(itemHolder, topPlayerPrefab);
                    }
                    newItem.GetComponent<ItemNormalRank>().SetData(i, data.data.topRank[i]);
                }
            }

            // With a null response numChild stays 0, so every row is removed.
            for (int i = itemHolder.transform.childCount - 1; i >= numChild; i--)
            {
                DestroyImmediate(itemHolder.transform.GetChild(i).gameObject);
            }

            itemHolder.GetComponent<UIGrid>().Reposition();
            itemHolder.transform.parent.GetComponent<UITable>().Reposition();
        });
    }
}
