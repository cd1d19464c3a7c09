using UnityEngine;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

/// <summary>
/// Free gems: the reward of the day's first PvP win, and gems that come back every so often a
/// few times a day. Opening it asks the server for the free reward info; the buttons stay disabled
/// until it comes.
/// </summary>
public class ShopFreeGemDialog : BaseDialog
{
    public UIButton CloseBtn;

    [Header("First PvP win")]
    public UILabel FirstPvpRewardLbl;
    public UIButton FirstPvpBtn;

    [Header("Gems after time")]
    public UILabel FreeGemRewardLbl;
    public UILabel FreeGemRemainLbl;
    public UILabel FreeGemTimeLbl;
    public UIButton FreeGemBtn;

    private bool _hasInfo;
    private int _remain;
    private float _waitTime;
    private float _timeReceiveMessage;

    void Start()
    {
        EventDelegate.Add(CloseBtn.onClick, () => Close());
        EventDelegate.Add(FirstPvpBtn.onClick, () => MyNetworkHandler.Instance.CollectFreeGemByFirstPvpWin());
        EventDelegate.Add(FreeGemBtn.onClick, () => MyNetworkHandler.Instance.CollctFreeGemByTime());
        FirstPvpBtn.isEnabled = false;
        FreeGemBtn.isEnabled = false;
        MyNetworkHandler.Instance.GetFreeItemInfo();
    }

    /// <summary>
    /// The info holds the gems of each reward, whether the first PvP win of today waits to be
    /// collected, how many timed collections are left today and how long (ms) until the next.
    /// </summary>
    public void OnReceiveFreeItemInfo(ISFSObject data)
    {
        FirstPvpRewardLbl.text = data.GetInt(ParamId.firstPvPReward).ToString();
        FirstPvpBtn.isEnabled = data.GetBool(ParamId.firstPvP);
        FreeGemRewardLbl.text = data.GetInt(ParamId.freeRewardAfterTime).ToString();
        OnReceiveFreeGemAfterTime(data.GetInt(ParamId.remain), data.GetInt(ParamId.duration));
    }

    /// <summary>The first PvP win's reward is taken, so it cannot be collected again today.</summary>
    public void OnReceivePvpReward()
    {
        FirstPvpBtn.isEnabled = false;
    }

    /// <summary>Restarts the countdown to the next timed collection; duration is in milliseconds.</summary>
    public void OnReceiveFreeGemAfterTime(int remain, int duration)
    {
        _hasInfo = true;
        _remain = remain;
        _waitTime = duration / 1000f;
        _timeReceiveMessage = Time.realtimeSinceStartup;
        FreeGemRemainLbl.text = remain.ToString();
    }

    void Update()
    {
        if (!_hasInfo)
        {
            return;
        }
        float timeLeft = _waitTime - (Time.realtimeSinceStartup - _timeReceiveMessage);
        // None left today: the button stays off and no countdown shows.
        if (_remain <= 0)
        {
            FreeGemBtn.isEnabled = false;
            FreeGemTimeLbl.text = string.Empty;
        }
        else if (timeLeft > 0)
        {
            FreeGemBtn.isEnabled = false;
            FreeGemTimeLbl.text = Utils.FormatTime(timeLeft);
        }
        else
        {
            FreeGemBtn.isEnabled = true;
            FreeGemTimeLbl.text = string.Empty;
        }
    }
}
