/*
 * Fills one standard leaderboard row with position, cropped name, wins and elo points, plus
 * optional top-three and win-streak icons. The own-player highlight and the alternating stripe
 * match the best-of-five row.
 */
using UnityEngine;
using TowerDefense.Data;

public class ItemNormalRank : MonoBehaviour
{
    [Header("UI reference")]
    public UILabel playerId;
    public UILabel playerName;
    public UILabel win;
    public UILabel points;
    public UISprite fireArchie;
    public UISprite topRankIcon;
    public UISprite bkg;

    private WSTopPlayerData.TopPlayerData playerData;

    public static Color MineColor = new Color(47 / 255f, 113 / 255f, 21 / 255f, 1);
    public static Color DarkColor = new Color(0, 0, 0, 0.5f);

    public void SetData(int id, WSTopPlayerData.TopPlayerData data)
    {
        playerData = data;

        playerId.text = (id + 1).ToString();
        playerName.text = Utils.CropString(data.username, 15);
        win.text = data.pvpWin.ToString();
        points.text = data.elo.ToString();

        // Either icon reference may be left unset on a row prefab. When it is set, ids 0 to 2 show
        // top1_icon to top3_icon, and the sprite name is assigned even when the icon is hidden.
        if (topRankIcon != null)
        {
            topRankIcon.gameObject.SetActive(id < 3);
            topRankIcon.spriteName = "top" + (id + 1).ToString() + "_icon";
            topRankIcon.MakePixelPerfect();
        }

        if (fireArchie != null)
        {
            fireArchie.gameObject.SetActive(data.pvpWinCombo >= 5);
        }

        //background.
        if (ShareData.MyUserInfo.userId == data.userId)
        {
            bkg.gameObject.SetActive(true);
            bkg.color = MineColor;
        }
        else
        {
            bkg.gameObject.SetActive((id + 1) % 2 != 0);
            bkg.color = DarkColor;
        }
    }

    /// <summary>
    /// Opens the invite popup for this row's player, placed at the name label.
    /// </summary>
    void OnClick()
    {
        Ranking.instance.ShowInvitePopup(playerData.username, playerName.transform.position);
    }
}
