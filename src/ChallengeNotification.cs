/*
 * Shows a challenge notice with the other player's name, the bet and a countdown, and hides itself
 * after TIME_DELAY seconds. SetData fills the labels, shows the accept button only when
 * isShowAcceptBtn is set, restarts the auto-hide timer and shows the panel. Update then counts the
 * shown seconds down to zero. Show and Hide play the DOTween tweens with the id "challenge"
 * forwards and backwards.
 */
using DG.Tweening;
using TowerDefence.Network;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeNotification : MonoBehaviour
{
    public static int TIME_DELAY = 10; // thoi gian trong bao lau trong gui loi moi thi cho
    public static string ORANGE = "[e1ad04]";
    public static string BLUE = "[34b3ff]";
    public static string WHITE = "[ffffff]";
    public UILabel mainMessage;
    public UILabel betting;
    public UILabel waiting;
    public UIButton acceptBtn;
    public UIButton closeBtn;
    private float countTime;
    private Sequence hideSequence;

    private void Start()
    {
        EventDelegate.Add(closeBtn.onClick, () => { Hide(); });
    }

    private void OnEnable()
    {
        Show();
    }

    public void SetData(string username, int betMoney, bool isShowAcceptBtn)
    {
        betting.text = string.Format(Localization.Get("UI.Betting"), betMoney);
        waiting.text = string.Format(Localization.Get("UI.ChallengeWaiting"), TIME_DELAY);
        acceptBtn.gameObject.SetActive(isShowAcceptBtn);
        if (isShowAcceptBtn)
        {
            mainMessage.text = string.Format(Localization.Get("UI.WaitingAccepter"), username);
            acceptBtn.gameObject.SetActive(true);
            var tempUsername = username;
            // Each SetData call replaces the accept handler on the button.
            EventDelegate.Set(acceptBtn.onClick, () =>
            {
                MyNetworkHandler.Instance.AcceptChallenge(tempUsername);
                Hide();
            });
        }
        else
        {
            mainMessage.text = string.Format(Localization.Get("UI.WaitingInviter"), username);
        }

        // The previous timer is killed so that a repeated SetData restarts the full delay instead
        // of hiding early.
        if (hideSequence != null) hideSequence.Kill();
        hideSequence = DOTween.Sequence().AppendInterval(TIME_DELAY).AppendCallback(Hide);
        Show();
        countTime = 10f;
    }

    public void Show()
    {
        DOTween.PlayForward("challenge");
    }

    public void Hide()
    {
        DOTween.PlayBackwards("challenge");
        // Deactivation waits one second so the backwards tween can play first; OnEnable calls Show
        // again when the object is reactivated.
        DOTween.Sequence().AppendInterval(1f).AppendCallback(() => { gameObject.SetActive(false); });
    }

    private void Update()
    {
        if (countTime > 0)
        {
            countTime -= Time.deltaTime;
            // FloorToInt shows whole seconds, so 9.7 seconds remaining shows 9.
            waiting.text = string.Format(Localization.Get("UI.ChallengeWaiting"), Mathf.FloorToInt(countTime));
        }
        else
        {
            waiting.text = string.Format(Localization.Get("UI.ChallengeWaiting"), 0);
        }
    }
}
