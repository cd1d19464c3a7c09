using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The server's config, read from the web API: whether the servers are under maintenance, the
/// game's version in the store with its link, and the game server's address, which the connector
/// takes as its default (the login scene shows it).
/// </summary>
public class ServerConfig : Singleton<ServerConfig>
{
    /// <summary>
    /// Where the config lies under the web API's domain.
    /// </summary>
    const string CONFIG_PATH = "config/server";

    public bool isServerMaintenance { get; private set; }
    public string serverMaintenanceMsg { get; private set; }
    public string storeVersion { get; private set; }
    public string linkStore { get; private set; }

    /// <summary>
    /// Reads the config anew and then calls back. A config that cannot be read counts as
    /// maintenance, with the error as its message, so the caller offers to try again.
    /// </summary>
    public void LoadConfig(Action callback)
    {
        StartCoroutine(IELoadConfig(callback));
    }

    IEnumerator IELoadConfig(Action callback)
    {
        WebAPIConfig api = Singleton<WebAPIConfig>.Instance;
        string url = (api.IsDebug ? api.DevDomain : api.PublishDomian) + CONFIG_PATH;
        MyDebug.Log(url);
        WWW download = new WWW(url);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            MyDebug.LogError("Error downloading: " + download.error);
            isServerMaintenance = true;
            serverMaintenanceMsg = download.error;
        }
        else
        {
            MyDebug.Log("Server config: " + download.text);
            JSONNode result = JSON.Parse(download.text);
            if (result["code"].AsInt == 1)
            {
                JSONNode data = result["data"];
                isServerMaintenance = data["maintenance"].AsInt == 1;
                serverMaintenanceMsg = data["maintenanceMsg"];
                storeVersion = data["storeVersion"];
                linkStore = data["linkStore"];
                string[] gameServer = ((string)data["gameServer"]).Split(':');
                if (gameServer.Length == 2)
                {
                    TowerDefence.Network.NetworkConnector.Instance.DefaultHost = gameServer[0];
                    TowerDefence.Network.NetworkConnector.Instance.DefaultTcpPort = int.Parse(gameServer[1]);
                }
            }
            else
            {
                isServerMaintenance = true;
                serverMaintenanceMsg = result["msg"];
            }
        }
        callback();
    }
}
