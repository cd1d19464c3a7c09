// Stand-in for the game-server client library (Sfs2X): the client connection (SmartFox) and its wire format.
//
// Wire format: UTF-8 text over one TCP connection, one JSON object per line, each line ending in "\n".
//
// Client -> server (written by Send; see Sfs2X.Requests):
//   {"c":"login","user":"<name>","pass":"<password>","zone":"<zone or empty>","params":<SFSObject JSON or null>}
//   {"c":"logout"}
//   {"c":"ext","cmd":"<command>","params":<SFSObject JSON>,"room":<room id or -1>}
//   {"c":"join","room":"<room name or id as string>"}
//   {"c":"ping"}                                   (lag monitor, every interval seconds)
//
// Server -> client: {"e":"<SFSEvent value>","p":{...}}; the fields of "p" become the event's Params
// (JSON objects as SFSObject, arrays as SFSArray, whole numbers as int, or long when too big,
// other numbers as double), with these conversions:
//   "login"             {"user":{"id":1,"name":"x","playerId":0},"data":<SFSObject JSON>}
//                       Params["user"] is a User (IsItMe = true; playerId optional, 0 if absent),
//                       Params["data"] an ISFSObject (empty when absent). The user becomes MySelf.
//   "loginError"        {"errorMessage":"...","errorCode":2}
//   "logout"            {}                       MySelf and LastJoinedRoom are cleared.
//   "extensionResponse" {"cmd":"<command>","params":<SFSObject JSON>,"room":<id or -1>}
//                       Params["cmd"] string, Params["params"] SFSObject (empty when absent),
//                       Params["room"] int (-1 when absent).
//   "roomJoin"          {"room":{"id":1,"name":"x","isGame":false},"playerId":1}
//                       Params["room"] is a Room and becomes LastJoinedRoom; the optional "playerId"
//                       sets MySelf.PlayerId.
//   "roomJoinError"     {"errorMessage":"...","errorCode":n}
//   "pingPong"          {} or {"lagValue":n}     answer to {"c":"ping"}; Params["lagValue"] (int) is
//                       the average measured round trip in ms over the last queueSize pings (an
//                       unasked pingPong passes its own lagValue on).
//   "connectionLost"    {"reason":"kick"}        the server is closing the connection.
// Events made by the client itself: "connection" {success: bool[, errorMessage]},
// "connectionLost" {reason: ClientDisconnectionReason value}, "udpInit" {success: bool}.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// Client of the game server. A background thread reads server lines into a thread-safe
    /// queue; only ProcessEvents dispatches them, on the caller's thread, in arrival order.
    /// </summary>
    public class SmartFox
    {
        static readonly Encoding Utf8 = new UTF8Encoding(false);

        readonly ConcurrentQueue<BaseEvent> queue = new ConcurrentQueue<BaseEvent>();
        readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        readonly object sync = new object();
        Connection current;

        // Lag monitor state (guarded by sync).
        Timer lagTimer;
        int lagQueueSize = 10;
        long pingSentAt = -1;
        readonly Queue<double> lagSamples = new Queue<double>();

        public SmartFox() : this(false) { }

        public SmartFox(bool debug) { Debug = debug; }

        /// <summary>When true, each wire line sent and received is written to the console.</summary>
        public bool Debug { get; set; }

        public bool IsConnected
        {
            get { Connection c = current; return c != null && c.Connected && !c.Closed; }
        }

        public string CurrentIp { get; private set; }
        public int CurrentPort { get; private set; }

        /// <summary>The user of the last LOGIN answer; null before login and after logout.</summary>
        public User MySelf { get; private set; }

        /// <summary>The room of the last ROOM_JOIN; null when none.</summary>
        public Room LastJoinedRoom { get; private set; }

        // ---------------- listeners and dispatch ----------------

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                EventListenerDelegate existing;
                listeners.TryGetValue(eventType, out existing);
                listeners[eventType] = (EventListenerDelegate)Delegate.Combine(existing, listener);
            }
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                EventListenerDelegate existing;
                if (!listeners.TryGetValue(eventType, out existing)) return;
                EventListenerDelegate rest = (EventListenerDelegate)Delegate.Remove(existing, listener);
                if (rest == null) listeners.Remove(eventType);
                else listeners[eventType] = rest;
            }
        }

        public void RemoveAllEventListeners()
        {
            lock (listeners) listeners.Clear();
        }

        /// <summary>Dispatches every queued event, in order, to the listeners of its type.</summary>
        public void ProcessEvents()
        {
            BaseEvent evt;
            while (queue.TryDequeue(out evt))
            {
                ApplyState(evt);
                EventListenerDelegate handlers;
                lock (listeners) listeners.TryGetValue(evt.Type, out handlers);
                if (handlers != null) handlers(evt);
            }
        }

        void Enqueue(string type, Hashtable args)
        {
            queue.Enqueue(new SFSEvent(type, args));
        }

        void ApplyState(BaseEvent evt)
        {
            switch (evt.Type)
            {
                case SFSEvent.LOGIN:
                    MySelf = evt.Params["user"] as User;
                    break;
                case SFSEvent.LOGOUT:
                case SFSEvent.CONNECTION_LOST:
                    MySelf = null;
                    LastJoinedRoom = null;
                    break;
                case SFSEvent.ROOM_JOIN:
                    Room room = evt.Params["room"] as Room;
                    if (room != null) LastJoinedRoom = room;
                    if (MySelf != null && evt.Params.ContainsKey("playerId"))
                        MySelf.PlayerId = SFSDataConvert.ToInt(evt.Params["playerId"]);
                    break;
            }
        }

        // ---------------- connection ----------------

        /// <summary>
        /// Connects asynchronously; a CONNECTION event with Params["success"] follows. A connection
        /// already open is closed first without a CONNECTION_LOST event.
        /// </summary>
        public void Connect(string host, int port)
        {
            if (string.IsNullOrEmpty(host)) throw new ArgumentException("Missing host", "host");
            Connection conn = new Connection();
            Connection old;
            lock (sync)
            {
                old = current;
                current = conn;
                CurrentIp = host;
                CurrentPort = port;
            }
            if (old != null) old.Close();

            Task.Run(async () =>
            {
                try
                {
                    await conn.Client.ConnectAsync(host, port).ConfigureAwait(false);
                    conn.Stream = conn.Client.GetStream();
                    lock (sync)
                    {
                        if (conn.Closed) return;
                        conn.Connected = true;
                        Enqueue(SFSEvent.CONNECTION, new Hashtable { { "success", true } });
                    }
                    Thread reader = new Thread(() => ReadLoop(conn));
                    reader.IsBackground = true;
                    reader.Name = "SmartFox reader";
                    reader.Start();
                }
                catch (Exception ex)
                {
                    lock (sync)
                    {
                        if (conn.Closed) return;
                        conn.Close();
                        if (current == conn) current = null;
                        Enqueue(SFSEvent.CONNECTION, new Hashtable { { "success", false }, { "errorMessage", ex.Message } });
                    }
                }
            });
        }

        /// <summary>Closes the connection; a CONNECTION_LOST event with reason MANUAL follows.</summary>
        public void Disconnect()
        {
            Lose(current, ClientDisconnectionReason.MANUAL);
        }

        /// <summary>Closes conn if it is still open and queues CONNECTION_LOST with the reason.</summary>
        void Lose(Connection conn, string reason)
        {
            if (conn == null) return;
            lock (sync)
            {
                if (conn.Closed) return;
                conn.Close();
                if (current == conn)
                {
                    current = null;
                    StopLagTimer();
                }
                Enqueue(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", reason } });
            }
        }

        /// <summary>Writes the request as one line. Ignored when not connected.</summary>
        public void Send(IRequest request)
        {
            if (request == null) throw new ArgumentNullException("request");
            WriteLine(current, request.ToJson());
        }

        void WriteLine(Connection conn, string json)
        {
            if (conn == null || !conn.Connected || conn.Closed) return;
            byte[] bytes = Utf8.GetBytes(json + "\n");
            try
            {
                lock (conn.WriteLock) conn.Stream.Write(bytes, 0, bytes.Length);
                if (Debug) Console.WriteLine("[SFS] >> " + json);
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                Lose(conn, ClientDisconnectionReason.UNKNOWN);
            }
        }

        void ReadLoop(Connection conn)
        {
            try
            {
                using (StreamReader reader = new StreamReader(conn.Stream, Utf8, false))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (conn.Closed) return;
                        if (line.Trim().Length == 0) continue;
                        if (Debug) Console.WriteLine("[SFS] << " + line);
                        if (!HandleLine(conn, line)) return;
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
            {
            }
            Lose(conn, ClientDisconnectionReason.UNKNOWN);
        }

        /// <summary>Turns one server line into a queued event. Returns false when the server
        /// announced the end of the connection.</summary>
        bool HandleLine(Connection conn, string line)
        {
            string type;
            Hashtable args = new Hashtable();
            JObject p;
            try
            {
                JObject msg = SFSDataConvert.ParseToken(line) as JObject;
                JToken e = msg != null ? msg["e"] : null;
                if (e == null || e.Type != JTokenType.String) throw new FormatException("no \"e\" field");
                type = (string)e;
                p = msg["p"] as JObject ?? new JObject();
                foreach (JProperty prop in p.Properties()) args[prop.Name] = SFSDataConvert.FromToken(prop.Value);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[SFS] ignored malformed server line (" + ex.Message + "): " + line);
                return true;
            }

            switch (type)
            {
                case SFSEvent.LOGIN:
                    args["user"] = ToUser(p["user"] as JObject);
                    if (!(args["data"] is ISFSObject)) args["data"] = new SFSObject();
                    break;
                case SFSEvent.EXTENSION_RESPONSE:
                    if (!(args["params"] is ISFSObject)) args["params"] = new SFSObject();
                    args["cmd"] = SFSDataConvert.ToStr(args["cmd"]);
                    args["room"] = args["room"] == null ? -1 : SFSDataConvert.ToInt(args["room"]);
                    break;
                case SFSEvent.ROOM_JOIN:
                    args["room"] = ToRoom(p["room"] as JObject);
                    break;
                case SFSEvent.PING_PONG:
                    int? lag = MeasureLag(args["lagValue"]);
                    if (lag == null) return true;
                    args["lagValue"] = lag.Value;
                    break;
                case SFSEvent.CONNECTION_LOST:
                    Lose(conn, args["reason"] as string ?? ClientDisconnectionReason.UNKNOWN);
                    return false;
            }
            lock (sync)
            {
                if (conn.Closed) return false;
                Enqueue(type, args);
            }
            return true;
        }

        static User ToUser(JObject o)
        {
            if (o == null) return null;
            User user = new User((int?)o["id"] ?? -1, (string)o["name"], true);
            user.PlayerId = (int?)o["playerId"] ?? 0;
            return user;
        }

        static Room ToRoom(JObject o)
        {
            if (o == null) return null;
            return new Room((int?)o["id"] ?? -1, (string)o["name"], (bool?)o["isGame"] ?? false);
        }

        // ---------------- UDP and lag monitor ----------------

        /// <summary>There is no UDP channel: UDP requests use the TCP line. Queues UDP_INIT with
        /// success = true while connected (false otherwise).</summary>
        public void InitUDP() { InitUDP(null, -1); }

        public void InitUDP(string udpHost) { InitUDP(udpHost, -1); }

        public void InitUDP(string udpHost, int udpPort)
        {
            Enqueue(SFSEvent.UDP_INIT, new Hashtable { { "success", IsConnected } });
        }

        public void EnableLagMonitor(bool enabled) { EnableLagMonitor(enabled, 4, 10); }

        public void EnableLagMonitor(bool enabled, int interval) { EnableLagMonitor(enabled, interval, 10); }

        /// <summary>
        /// While enabled, sends {"c":"ping"} every interval seconds (the first one at once); each
        /// answering "pingPong" queues PING_PONG with the average round trip in ms of the last
        /// queueSize pings.
        /// </summary>
        public void EnableLagMonitor(bool enabled, int interval, int queueSize)
        {
            lock (sync)
            {
                StopLagTimer();
                if (!enabled) return;
                lagQueueSize = Math.Max(1, queueSize);
                int periodMs = Math.Max(1, interval) * 1000;
                lagTimer = new Timer(_ => SendPing(), null, 0, periodMs);
            }
        }

        void StopLagTimer()
        {
            if (lagTimer != null) lagTimer.Dispose();
            lagTimer = null;
            pingSentAt = -1;
            lagSamples.Clear();
        }

        void SendPing()
        {
            Connection conn;
            lock (sync)
            {
                conn = current;
                if (lagTimer == null || conn == null || !conn.Connected || conn.Closed) return;
                pingSentAt = Stopwatch.GetTimestamp();
            }
            WriteLine(conn, "{\"c\":\"ping\"}");
        }

        /// <summary>Lag value for a pingPong line: measured when a ping is pending, else the
        /// server's own value; null when neither exists.</summary>
        int? MeasureLag(object serverValue)
        {
            lock (sync)
            {
                if (pingSentAt >= 0)
                {
                    double ms = (Stopwatch.GetTimestamp() - pingSentAt) * 1000.0 / Stopwatch.Frequency;
                    pingSentAt = -1;
                    lagSamples.Enqueue(ms);
                    while (lagSamples.Count > lagQueueSize) lagSamples.Dequeue();
                    double sum = 0;
                    foreach (double s in lagSamples) sum += s;
                    return (int)Math.Round(sum / lagSamples.Count);
                }
            }
            if (serverValue == null) return null;
            return SFSDataConvert.ToInt(serverValue);
        }

        /// <summary>One TCP connection; Closed is set once, after which it queues nothing.</summary>
        sealed class Connection
        {
            public readonly TcpClient Client = new TcpClient();
            public readonly object WriteLock = new object();
            public NetworkStream Stream;
            public volatile bool Connected;
            public volatile bool Closed;

            public void Close()
            {
                Closed = true;
                try { Client.Close(); } catch (Exception) { }
            }
        }
    }
}
