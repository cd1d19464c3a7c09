/*
 * Ranking scene with tabbed content and a pop-up for challenging another player. Each tab toggle
 * shows its matching content and hides the popup. ShowInvitePopup opens or closes the popup at a
 * given position. Its challenge action sends a challenge through MyNetworkHandler and then hides
 * the popup.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

public class Ranking : BaseScene
{
    public static Ranking instance;

    public InvitePopup invitePopup;
    public UIButton backBtn;

    public UIToggle[] tabs;
    public Transform[] tabContents;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        EventDelegate.Add(backBtn.onClick, () => { ChangeScene("Main"); });

        for (int i = 0; i < tabs.Length; i++)
        {
            int tempI = i;
            EventDelegate.Add(tabs[tempI].onChange, () => { OnTabChanged(tempI); });
        }
    }

    void OnTabChanged(int tab)
    {
        // onChange fires when a toggle turns off as well as on, so only the toggle that is now
        // active in group 1 switches the content.
        UIToggle current = UIToggle.GetActiveToggle(1);
        if (current != null)
        {
            if (current == tabs[tab])
            {
                for (int i = 0; i < tabContents.Length; i++)
                {
                    // tabs and tabContents must be in the same order, because a tab's index
                    // selects the content to show.
                    tabContents[i].gameObject.SetActive(i == tab);
                }

                invitePopup.Hide();
            }
        }
    }

    public void ShowInvitePopup(string inviterName, Vector3 position)
    {
        // Any call while the popup is open hides it, even if the inviter is different.
        if (invitePopup.gameObject.activeSelf)
        {

            invitePopup.Hide();
        }
        else
        {

            invitePopup.gameObject.SetActive(true);
            invitePopup.transform.position = position;
            invitePopup.challengeAction = new System.Action(() =>
            {
                MyNetworkHandler.Instance.Challenge(inviterName);
                invitePopup.Hide();
            });
        }
    }

    protected override void OnPressBack()
    {
    }

    void OnDestroy()
    {
        AssetBundles.AssetBundleManager.UnloadAssetBundle(TWAssetBundleManager.PREFAB_RANKING);
    }
}
