// The host: does the engine's part of a start. It starts the server stand-ins on loopback, loads the first
// scene, runs frames and reads typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Each frame is handed a fixed 1/60 second, while the engine measures deltaTime from the real
    /// time between frames.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        var accounts = new Servers.Accounts();
        var gameServer = new Servers.GameServer(accounts, 0);
        gameServer.Start();
        var webApi = new Servers.WebApiServer(accounts, Servers.WebApiServer.ViewPort) { GameServerAddress = gameServer.Address };
        webApi.Start();
        Console.WriteLine("web API at " + webApi.Domain + ", game server at " + gameServer.Address);
        FrameLoop.SceneLoaded += s => Console.WriteLine("== scene " + s);
        SceneManager.LoadScene("Loading");
        string line;
        while ((line = Console.ReadLine()) != null && !Application.QuitRequested)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "frames":
                    int n = words.Length > 1 ? int.Parse(words[1]) : 1;
                    // Frames keep pace with the clock, so the servers' answers arrive as they would.
                    for (int i = 0; i < n; i++) { FrameLoop.Frame(FrameTime); System.Threading.Thread.Sleep(4); }
                    break;
                case "click":
                    GameObject target = Find(words.Length > 1 ? words[1] : "");
                    if (target == null) Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : ""));
                    else target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    break;
                case "type":
                    GameObject field = Find(words.Length > 1 ? words[1] : "");
                    string text = words.Length > 2 ? words[2] : "";
                    if (field == null) Console.WriteLine("no active object " + (words.Length > 1 ? words[1] : ""));
                    else if (field.GetComponent<UIInput>() != null) field.GetComponent<UIInput>().value = text;
                    else if (field.GetComponent<UILabel>() != null) field.GetComponent<UILabel>().text = text;
                    else Console.WriteLine(words[1] + " takes no text");
                    break;
                case "scene":
                    Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                    foreach (GameObject root in FrameLoop.AllObjects().Where(g => g.transform.parent == null).ToArray()) Print(root, 1);
                    break;
                case "quit":
                    Quit();
                    return;
                default:
                    Console.WriteLine("commands: frames N, click NAME, type NAME TEXT, scene, quit");
                    break;
            }
        }
        Quit();
    }

    /// <summary>The engine ends every object when the game quits, so their OnDestroy runs.</summary>
    static void Quit()
    {
        FrameLoop.Reset();
    }

    static GameObject Find(string name)
    {
        return FrameLoop.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    static void Print(GameObject go, int indent)
    {
        if (!go.activeInHierarchy) return;
        string scripts = string.Join(", ", go.GetComponents<MonoBehaviour>().Select(m => m.GetType().Name));
        // What a player would read on it: a label's text, a toggle's state.
        UILabel label = go.GetComponent<UILabel>();
        UIToggle toggle = go.GetComponent<UIToggle>();
        string shown = (label != null && !string.IsNullOrEmpty(label.text) ? " \"" + label.text + "\"" : "") + (toggle != null ? (toggle.value ? " on" : " off") : "");
        Console.WriteLine(new string(' ', indent * 2) + go.name + (scripts == "" ? "" : " [" + scripts + "]") + shown);
        for (int i = 0; i < go.transform.childCount; i++) Print(go.transform.GetChild(i).gameObject, indent + 1);
    }
}
