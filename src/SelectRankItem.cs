/*
 * Fills one room row with its rank icon, name, fee, player count and play time, and shows a lock
 * when the user's PvP rank is out of range.
 */
using UnityEngine;
using TowerDefense.Data;

// A room of the list is a button (MainScene adds its click handler).
[RequireComponent(typeof(UIButton))]
public class SelectRankItem : MonoBehaviour
{
	public UISprite rankIcon;
	public UISprite lockIcon;
	public UILabel nameLbl;
	public UILabel fee;
	public UILabel online;
	public UILabel lives;
	public UILabel time;

	public void SetData(WSRoomData.Data data)
	{
		// Locked when rank is below min or above max; with a range of 2 to 5, rank 5 is open and
		// rank 6 is locked.
		lockIcon.gameObject.SetActive(ShareData.MyUserInfo.pvpRank > data.maxRankJoin || ShareData.MyUserInfo.pvpRank < data.minRankJoin);
		rankIcon.spriteName = "rank_" + data.roomType;
		rankIcon.MakePixelPerfect();
		nameLbl.text = data.name;
		fee.text = data.fee.ToString();
		online.text = data.userSize.ToString();
		lives.text = "3";
		time.text = Utils.FormatTime(data.playTime);
	}

}
