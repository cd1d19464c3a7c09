using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A start of the game as the host makes it: a fresh engine and data folder, the web API and game
/// server stand-ins on free loopback ports, and the first scene, Loading. The game's statics are reset
/// as a new process would have them.
/// </summary>
sealed class GameWorld : IDisposable
{
    public readonly Servers.Accounts Accounts;
    public readonly Servers.GameServer GameServer;
    public readonly Servers.WebApiServer WebApi;
    public readonly string DataPath;
    /// <summary>The toasts shown so far.</summary>
    public readonly System.Collections.Generic.List<string> Toasts = new System.Collections.Generic.List<string>();

    /// <summary>dataPath: the saved data of an earlier start, else a new folder.</summary>
    public GameWorld(string dataPath = null, Action<Servers.WebApiServer> configure = null)
    {
        FrameLoop.Reset();
        foreach (Type t in new[] { typeof(MyNetworkHandler), typeof(GameSetting), typeof(GameProgress), typeof(TimeSync) })
            t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ShareData.ClearData();
        foreach (var friends in ShareData.listFriends.Values) friends.Clear();
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = DataPath;
        Accounts = new Servers.Accounts();
        GameServer = new Servers.GameServer(Accounts, 0);
        GameServer.Start();
        WebApi = new Servers.WebApiServer(Accounts, 0) { GameServerAddress = GameServer.Address };
        if (configure != null) configure(WebApi);
        WebApi.Start();
        Singleton<WebAPIConfig>.Instance.DevDomain = WebApi.Domain;
        Singleton<WebAPIConfig>.Instance.PublishDomian = WebApi.Domain;
        Debug.Logged += OnLog;
        SceneManager.LoadScene("Loading");
    }

    void OnLog(string line, LogType type)
    {
        if (line.StartsWith("Toast: ")) Toasts.Add(line.Substring(7));
    }

    public string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Runs frames, keeping pace with the servers, until the condition holds; false after maxFrames.</summary>
    public bool RunUntil(Func<bool> condition, int maxFrames = 2000)
    {
        return FrameLoop.RunUntil(condition, maxFrames, 2);
    }

    public bool Reach(string scene)
    {
        return RunUntil(() => Scene == scene);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) FrameLoop.Frame();
    }

    /// <summary>The first active object of that name.</summary>
    public GameObject Find(string name)
    {
        return FrameLoop.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    /// <summary>A click, as the host makes it: the OnClick message to the object.</summary>
    public void Click(string name)
    {
        GameObject target = Find(name);
        if (target == null) throw new InvalidOperationException("no active object " + name);
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>From the first start to the Main scene as a guest.</summary>
    public void LogInAsGuest()
    {
        if (!Reach("Login")) throw new InvalidOperationException("no Login scene");
        // The buttons are wired once the scene has read the server config.
        RunUntil(() => LoginScene.Instance != null && LoginScene.Instance.LoginWithAccountBtn.onClick.Count > 0);
        Click("LoginWithAccountBtn");
        if (!Reach("Main")) throw new InvalidOperationException("no Main scene");
    }

    public void Dispose()
    {
        Debug.Logged -= OnLog;
        if (NetworkConnector.Instance.SfsServices != null) NetworkConnector.Instance.Disconnect();
        FrameLoop.Reset();
        GameServer.Stop();
        WebApi.Stop();
    }
}
