/*
 * Shows the local player's avatar, name, level, experience bar and PvP rank icon from ShareData,
 * and opens the profile dialog on click. UpdateUI runs in Start and again on each UPDATE_USER_INFO
 * event, and the handler is removed in OnDestroy; OnLocalize redraws only the level caption after
 * a language change.
 */
using UnityEngine;
using TowerDefense.Data;
using UnityEngine.UI;

public class AvatarGroup : MonoBehaviour
{
    public UILabel playerName;
    public UILabel level;
    public UIProgressBar levelProgress;
    public UISprite rankIcon;
    public UITexture avatar;

    // Use this for initialization
    private void Start()
    {
        UpdateUI();
        EventManager.AddHandler(EventName.UPDATE_USER_INFO, UpdateUI);

        EventDelegate.Add(GetComponent<UIButton>().onClick, () =>
        {
            DialogManager.Instance.ShowDialog(DialogManager.DialogType.PROFILE_DIALOG);
        });
    }

    private void OnDestroy()
    {
        EventManager.RemoveHandler(EventName.UPDATE_USER_INFO, UpdateUI);
    }

    private void UpdateUI()
    {
        // While ShareData has no avatar texture, the texture already on the avatar stays in place.
        if (ShareData.myAvatarTexture != null)
        {
            avatar.mainTexture = ShareData.myAvatarTexture;
        }

        playerName.text = Utils.CropString(ShareData.Username, 12);
        level.text = Localization.Get("UI.Level") + " " + ShareData.MyUserInfo.level;
        // The float cast keeps the fraction, so exp 30 of nextLvExp 120 gives 0.25 rather than
        // integer 0.
        levelProgress.value = (float)ShareData.MyUserInfo.exp / ShareData.MyUserInfo.nextLvExp;
        rankIcon.spriteName = "Rank_" + ShareData.MyUserInfo.pvpRank;
        rankIcon.MakePixelPerfect();
        rankIcon.transform.localScale = Vector3.one * 0.2f; // 20/100
    }

    private void OnLocalize()
    {
        level.text = Localization.Get("UI.Level") + " " + ShareData.MyUserInfo.level;
    }
}
