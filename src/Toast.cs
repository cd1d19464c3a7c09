using UnityEngine;

/// <summary>
/// A short message over every screen. It hides after ShowTime seconds; a new message replaces the
/// one showing and starts the time again. The message also goes to the log.
/// </summary>
public class Toast : MonoBehaviour
{
    public static Toast Instance;

    public UILabel MessageLbl;
    public float ShowTime = 2f;

    void Awake()
    {
        Instance = this;
        MessageLbl.gameObject.SetActive(false);
    }

    public void ShowToast(string message)
    {
        MyDebug.Log("Toast: " + message);
        MessageLbl.text = message;
        MessageLbl.gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", ShowTime);
    }

    void Hide()
    {
        MessageLbl.gameObject.SetActive(false);
    }
}
