/*
 * Singleton that holds the waiting panel, loading panel, ping label and challenge notification. It
 * loads saved game progress when it wakes and saves it when it is destroyed.
 */
using UnityEngine;
using TowerDefense.Data;
using Spine.Unity;
using Ultility;

public class DontDestroy : Singleton<DontDestroy>
{
    public UIPanel WatingPanel;
    public LoadingPanel LoadingPanel;
    public UILabel PingLbl;

    public ChallengeNotification challengeNotification;
    #region Singleton
    public override void Awake()
    {
        base.Awake();
        GameProgress.Instance.LoadGameProgess();
		// The ping label is shown only when the web API config is in debug mode.
		PingLbl.gameObject.SetActive (Singleton<WebAPIConfig>.Instance.IsDebug);
    }

    void OnDestroy()
    {
        GameProgress.Instance.SaveGameProgress();
    }
    #endregion

    public void ShowChallengeNotification(string username, int betting, bool isShowAcceptBtn = false)
    {
        // The notification is activated before its data is set.
        challengeNotification.gameObject.SetActive(true);
        challengeNotification.SetData(username, betting, isShowAcceptBtn);
    }
}
