using UnityEngine;
using TowerDefense.Data;
using System;

public class OverviewPanel : MonoBehaviour
{
    public Transform[] ranks;

    void OnEnable()
    {
        Singleton<WebAPIConfig>.Instance.GetRoomInfo(ShareData.Token, (WSRoomData data) =>
        {
            for (int i = 0; i < ranks.Length; i++)
            {
                if (i < data.data.Count)
                {
                    ranks[i].GetChild(0).GetComponent<UILabel>().text = data.data[i].minElo.ToString();
                }

                for (int j = 0; j < 5; j++)
                {
                    ranks[i].GetChild(j + 3).GetComponent<UILabel>().text = Localization.Get("UI.Tier") + " " + Utils.ToRoman(j + 1);
                }
            }
        });

        // Runs at once, before the response arrives. Tier 1 places the highlight at y 35 and each
        // later tier moves it 25 lower, so tier 3 sits at -15.
        Transform selectHighlight = ranks[ShareData.MyUserInfo.pvpRank].GetChild(1);
        selectHighlight.gameObject.SetActive(true);
        selectHighlight.localPosition = Vector3.up * 35 + Vector3.down * (ShareData.MyUserInfo.tier - 1) * 25;
    }

}
