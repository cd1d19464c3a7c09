// Stand-in for the game server: a plain TcpListener on loopback speaking the game-server client's wire
// format (one JSON line per message, see stubs/Sfs2X/SmartFox.cs). It answers login and the extension
// commands of SFCommand that the client sends, from the request, the logged-in player's account and
// Data/. Requests wait in a queue and are answered on the engine's frames, like the client's events.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

namespace Servers
{
    public partial class GameServer
    {
        /// <summary>One connected client.</summary>
        public class Session
        {
            internal TcpClient tcp;
            internal StreamWriter writer;
            public Account Account;
            /// <summary>The player's seat in the room it plays in (1 or 2).</summary>
            public int PlayerId = 1;

            public void Send(string evt, JObject p)
            {
                string line = new JObject { ["e"] = evt, ["p"] = p }.ToString(Newtonsoft.Json.Formatting.None);
                try { lock (this) { writer.Write(line + "\n"); writer.Flush(); } }
                catch (Exception) { }
            }

            /// <summary>An extension response with the command and its data.</summary>
            public void Reply(string cmd, ISFSObject data)
            {
                Send("extensionResponse", new JObject { ["cmd"] = cmd, ["params"] = JObject.Parse(data.ToJson()), ["room"] = -1 });
            }
        }

        readonly TcpListener listener;
        /// <summary>The second port of this server, where players play their matches (see GameServer.Pvp.cs).</summary>
        readonly TcpListener matchListener = new TcpListener(IPAddress.Loopback, 0);
        readonly Accounts accounts;
        readonly ConcurrentQueue<Action> requests = new ConcurrentQueue<Action>();
        readonly Dictionary<string, Action<Session, ISFSObject>> commands = new Dictionary<string, Action<Session, ISFSObject>>();
        readonly List<Session> sessions = new List<Session>();
        bool stopped;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
        public string Address { get { return "127.0.0.1:" + Port; } }
        public string MatchAddress { get { return "127.0.0.1:" + ((IPEndPoint)matchListener.LocalEndpoint).Port; } }

        /// <summary>Listens on loopback at the given port (0: a free one).</summary>
        public GameServer(Accounts accounts, int port)
        {
            this.accounts = accounts;
            listener = new TcpListener(IPAddress.Loopback, port);
            commands[SFCommand.GET_TIME_SERVER] = (s, d) => s.Reply(SFCommand.GET_TIME_SERVER, Sfs(new JObject { [ParamId.gameTime] = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds }));
            commands[SFCommand.UPDATE_CLIENT_OFFSET] = (s, d) => s.Account.ClientOffset = d.GetFloat(ParamId.clientOffset);
            commands[SFCommand.UPDATE_GEM] = (s, d) => s.Reply(SFCommand.UPDATE_GEM, Sfs(new JObject { [ParamId.userGems] = s.Account.Info[ParamId.userGems] }));
            AddCampaignCommands();
            AddPvpCommands();
            AddSocialCommands();
            AddShopCommands();
        }

        // The commands of each part of the game, in the other files of this stand-in.
        partial void AddCampaignCommands();
        partial void AddPvpCommands();
        partial void AddSocialCommands();
        partial void AddShopCommands();
        // A player who logged in, and a room that one asks to join (GameServer.Pvp.cs).
        partial void LoggedIn(Session s);
        partial void JoinRoom(Session s, string room);

        public void Start()
        {
            foreach (TcpListener l in new[] { listener, matchListener })
            {
                l.Start();
                new Thread(() => Accept(l)) { IsBackground = true, Name = "game server" }.Start();
            }
            UnityEngine.FrameLoop.AddTicker(Answer);
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
            matchListener.Stop();
            lock (sessions) foreach (Session s in sessions) s.tcp.Close();
        }

        void Accept(TcpListener port)
        {
            while (!stopped)
            {
                TcpClient tcp;
                Session s;
                try
                {
                    tcp = port.AcceptTcpClient();
                    s = new Session { tcp = tcp, writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) };
                }
                catch (Exception) { return; }
                lock (sessions) sessions.Add(s);
                new Thread(() => Read(s)) { IsBackground = true }.Start();
            }
        }

        void Read(Session s)
        {
            try
            {
                var reader = new StreamReader(s.tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject msg = JObject.Parse(line);
                    requests.Enqueue(() => Handle(s, msg));
                }
            }
            catch (Exception) { }
            lock (sessions) sessions.Remove(s);
        }

        /// <summary>Answers the waiting requests, on the engine's frame.</summary>
        void Answer()
        {
            Action request;
            while (!stopped && requests.TryDequeue(out request)) request();
        }

        void Handle(Session s, JObject msg)
        {
            switch ((string)msg["c"])
            {
                case "login":
                    Login(s, (string)msg["user"], (string)msg["pass"], msg["params"] as JObject);
                    break;
                case "join":
                    JoinRoom(s, (string)msg["room"]);
                    break;
                case "ping":
                    s.Send("pingPong", new JObject());
                    break;
                case "ext":
                    Action<Session, ISFSObject> command;
                    if (s.Account == null || !commands.TryGetValue((string)msg["cmd"], out command)) return;
                    command(s, SFSObject.NewFromJsonData(msg["params"] == null ? "{}" : msg["params"].ToString()));
                    break;
            }
        }

        /// <summary>By the session token from the web API, else by user name and password.</summary>
        void Login(Session s, string user, string password, JObject param)
        {
            string token = param == null ? null : (string)param[ParamId.token];
            Account a = token != null ? accounts.ByToken(token) : accounts.ByName(user);
            if (a == null || (token == null && a.Password != password))
            {
                s.Send("loginError", new JObject { ["errorMessage"] = token != null ? "Session expired" : "Wrong user name or password", ["errorCode"] = 2 });
                return;
            }
            s.Account = a;
            s.Send("login", new JObject { ["user"] = new JObject { ["id"] = a.Id, ["name"] = a.Name, ["playerId"] = s.PlayerId }, ["data"] = new JObject() });
            s.Reply(SFCommand.GET_USER_INFO, UserInfo(a));
            LoggedIn(s);
        }

        /// <summary>The player's info and every game table, as LoginScene.OnGetUserInfo reads them.</summary>
        ISFSObject UserInfo(Account a)
        {
            ISFSObject data = new SFSObject();
            JObject tables = (JObject)ServerData.Load("tables.json")["tables"];
            foreach (JProperty t in tables.Properties())
            {
                ISFSObject table = new SFSObject();
                table.PutUtfString(ParamId.dbKey, (string)t.Value["dbKey"]);
                table.PutUtfString(ParamId.dbData, ServerData.Load((string)t.Value["file"]).ToString(Newtonsoft.Json.Formatting.None));
                data.PutSFSObject(t.Name, table);
            }
            lock (a) data.PutSFSObject(ParamId.userInfo, Sfs(a.Info));
            return data;
        }

        internal static ISFSObject Sfs(JObject o)
        {
            return SFSObject.NewFromJsonData(o.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
