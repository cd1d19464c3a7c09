/*
 * Popup of actions on another player. Clicking the touch trigger hides it, and the challenge and
 * delete buttons call the actions the caller assigns. A challenge is sent only while the shared
 * challenge notification is inactive; otherwise a toast says no more requests can be sent.
 */
using Code.UI.Lobby;
using TowerDefense.Data;
using UnityEngine;

public class InvitePopup : MonoBehaviour
{
    public GameObject touchTrigger;
    public UIButton viewBtn;
    public UIButton challengeBtn;
    public UIButton deleteBtn;

    public System.Action viewAction;
    public System.Action challengeAction;
    public System.Action deleteAction;

    void Start()
    {
        // The touch trigger and the delete button are optional and get handlers only when they are
        // assigned.
        if (touchTrigger != null)
        {
            UIEventListener.Get(touchTrigger).onClick = (go) => { Hide(); };
        }
        EventDelegate.Add(viewBtn.onClick, () =>
        {
        });
        EventDelegate.Add(challengeBtn.onClick, () =>
        {
            if (challengeAction != null)
            {
                if(!Singleton<DontDestroy>.Instance.challengeNotification.gameObject.activeSelf){
                    challengeAction();
                }
                else
                {
                    Toast.Instance.ShowToast(Localization.Get("Toast.CantSendMoreRequest"));
                }
            }
        });
        if (deleteBtn != null)
        {
            EventDelegate.Add(deleteBtn.onClick, () =>
            {
                if (deleteAction != null)
                {
                    deleteAction();
                }
            });
        }
    }

    public void SetData(int targetId)
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Besides being deactivated, the popup is moved far up, out of view.
        transform.position = Vector3.up * int.MaxValue;
    }
}
