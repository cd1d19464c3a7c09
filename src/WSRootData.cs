using UnityEngine;
/// <summary>
/// Common code and message fields shared by every web-service reply.
/// </summary>
[System.Serializable]
public class WSRootData
{
    public int code;
    public string msg;

    /// <summary>
    /// Values of code.
    /// </summary>
    public enum MsgCodeStatus
    {
        SUCCESS = 1
    }
}
