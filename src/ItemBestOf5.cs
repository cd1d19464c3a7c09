/*
 * Fills one leaderboard row for a player who has recent rank battles: position, cropped name, win
 * count, a streak icon at five or more consecutive wins, and one icon per recent battle. Clicking
 * the row opens the invite popup for that player.
 */
using TowerDefense.Data;
using UnityEngine;

public class ItemBestOf5 : MonoBehaviour
{
    [Header("UI reference")]
    public UILabel playerId;
    public UILabel playerName;
    public UILabel win;
    public Transform groupBestOfFive;
    public UISprite fireArchie;
    public UISprite bkg;

    private WSTopPlayerData.TopPlayerData playerData;

    public static Color MineColor = new Color(47 / 255f, 113 / 255f, 21 / 255f, 1);
    public static Color DarkColor = new Color(0, 0, 0, 0.5f);

    public void SetData(int id, WSTopPlayerData.TopPlayerData data)
    {
        playerData = data;

        // id is the zero-based position in the ranking, shown counting from 1.
        playerId.text = (id + 1).ToString();
        playerName.text = Utils.CropString(data.username, 15);
        win.text = data.pvpWin.ToString();
        fireArchie.gameObject.SetActive(data.pvpWinCombo >= 5);

        // rankBattles is read one character per battle: '1' is a win, anything else is a loss, and
        // slots past its end stay empty. With "101" and five slots the icons are check, cross,
        // check, empty, empty.
        for (int i = 0; i < groupBestOfFive.childCount; i++)
        {
            if (i >= data.rankBattles.Length)
            {
                groupBestOfFive.GetChild(i).GetComponent<UISprite>().spriteName = "empty_icon";
            }
            else
            {
                groupBestOfFive.GetChild(i).GetComponent<UISprite>().spriteName = data.rankBattles[i] == '1' ? "check_icon" : "cross_icon";
            }
            groupBestOfFive.GetChild(i).GetComponent<UISprite>().MakePixelPerfect();
        }

        // The user's own row is always shown in green. Other rows get a dark stripe on odd
        // displayed positions, so id 0 is striped and id 1 is not.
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

    void OnClick()
    {
        Ranking.instance.ShowInvitePopup(playerData.username, playerName.transform.position);
    }
}
