/*
 * Estimates the gap in milliseconds between the server's game clock and this client's UTC clock,
 * then sends that offset back to the server. GetTimeServer must run first, because it records the
 * send time that OnGetTimeServer uses to measure the round trip.
 */
using TowerDefence.Network;

public class TimeSync
{
    private static TimeSync _instance;
    public float Offset;
    private float timeSend;

    public static TimeSync Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimeSync();
            }
            return _instance;
        }
    }

    public void GetTimeServer()
    {
        Singleton<DontDestroy>.Instance.WatingPanel.gameObject.SetActive(true);
        timeSend = UnityEngine.Time.unscaledTime;
        NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.GET_TIME_SERVER, new Sfs2X.Entities.Data.SFSObject()));
    }

    public void UpdateClientOffset(float offset)
    {
        var param = new Sfs2X.Entities.Data.SFSObject();
        param.PutFloat(ParamId.clientOffset, offset);
        NetworkConnector.Instance.SfsServices.Send(new Sfs2X.Requests.ExtensionRequest(SFCommand.UPDATE_CLIENT_OFFSET, param));
    }
    public void OnGetTimeServer(Sfs2X.Entities.Data.ISFSObject data)
    {
        var gameTime = data.GetDouble(ParamId.gameTime);
        // Half the round trip in milliseconds; for example, a reply arriving 0.2 s after sending
        // gives 100 ms.
        float latency = (UnityEngine.Time.unscaledTime - timeSend) * 1000f / 2;
        Offset = (float)(gameTime - GetTimeClient() - latency);
        UpdateClientOffset(Offset);
    }
    public double GetTimeClient()
    {
        // Milliseconds since the Unix epoch in UTC, the same unit as the latency.
        return System.DateTime.Now.ToUniversalTime().Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds;
    }

}
