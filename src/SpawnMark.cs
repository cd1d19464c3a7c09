using System;
using UnityEngine;

/// <summary>
/// Mark over a spawn point of the coming wave. Its fill empties as the wave delay runs out, and the
/// mark goes when the wave comes; a click on it before then calls the wave early.
/// </summary>
public class SpawnMark : MonoBehaviour
{
    public UISprite CountdownSprite;
    public Action OnClickAction;

    private Vector3 _realPosition;
    private float _duration;
    private float _remainTime;

    /// <summary>Starts the countdown of the wave delay, in seconds.</summary>
    public void StartCount(float time)
    {
        _duration = time;
        _remainTime = time;
        CountdownSprite.fillAmount = 1f;
    }

    /// <summary>The spawn point in the world; the mark follows it on the UI as the camera moves.</summary>
    public void SetPosition(Vector3 position)
    {
        _realPosition = position;
        transform.position = Utils.ViewPortUnityToNguiCamera(_realPosition);
    }

    void Update()
    {
        _remainTime -= Time.deltaTime;
        if (_remainTime <= 0f)
        {
            Destroy(gameObject);
            return;
        }
        CountdownSprite.fillAmount = _remainTime / _duration;
        transform.position = Utils.ViewPortUnityToNguiCamera(_realPosition);
    }

    void OnClick()
    {
        if (OnClickAction != null)
        {
            OnClickAction();
        }
    }
}
