// Stand-in for the game's web API server: a plain HttpListener on loopback answering the URLs that
// WebAPIConfig builds (its domain, controllers and commands come from Assets/Views/WebAPIConfig.json)
// and the server config that ServerConfig reads, from the request, the accounts and Data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public class WebApiServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<JObject, JObject>> routes = new Dictionary<string, Func<JObject, JObject>>();
        readonly Accounts accounts;
        readonly JObject shop = (JObject)ServerData.Load("shop.json");
        readonly List<JObject> topups = new List<JObject>();

        /// <summary>The address of the game server, handed out to the clients.</summary>
        public string GameServerAddress;
        /// <summary>Settable by a test: the config then reports maintenance with this message.</summary>
        public string MaintenanceMessage;
        public string StoreVersion = "1.0.0";

        /// <summary>The domain the game's URLs start with, e.g. http://127.0.0.1:18088/api/.</summary>
        public string Domain { get; private set; }

        /// <summary>The port of the domain that the view file names.</summary>
        public const int ViewPort = -1;

        /// <summary>
        /// Listens at the domain of the view file, on the given port (0: a free one; ViewPort: the view file's).
        /// </summary>
        public WebApiServer(Accounts accounts, int port)
        {
            this.accounts = accounts;
            JObject view = JObject.Parse(File.ReadAllText(Path.Combine(UnityEngine.Application.dataPath, "Views", "WebAPIConfig.json")));
            var domain = new Uri((string)view["DevDomain"]);
            if (port == ViewPort) port = domain.Port;
            if (port == 0) port = FreePort();
            Domain = "http://127.0.0.1:" + port + domain.AbsolutePath;
            Func<string, string, string> url = (ctrl, cmd) => (string)view[ctrl] + (string)view[cmd];
            routes["config/server"] = Config;
            routes[url("CTRL_User", "CMD_UserLogin")] = Login;
            routes[url("CTRL_User", "CMD_LinkSocial")] = LinkSocial;
            routes[url("CTRL_User", "CMD_Push")] = b => { Session(b).PushToken = (string)b["deviceToken"]; return Ok(null); };
            routes[url("CTRL_Events", "CMD_GetSeason")] = b => Ok(ServerData.Load("season.json"));
            routes[url("CTRL_Game_Server", "CMD_GET_SERVER")] = b => GameServerAddress == null ? Fail("No game server") : Ok(new JObject { ["server_ip"] = GameServerAddress });
            routes[url("CTRL_Game_Server", "CMD_TOP_ELO")] = b => TopPlayers(b, 0);
            routes[url("CTRL_Game_Server", "CMD_TOP_ELO_TIER")] = b => TopPlayers(b, (int)b["tier"]);
            routes[url("CTRL_Room", "CMD_GetList")] = b => Ok(ServerData.Load("rooms.json"));
            routes[url("CTRL_Shop", "CMD_ShopCategory")] = b => Ok(shop["categories"]);
            routes[url("CTRL_Shop", "CMD_ShopItemInCategory")] = ShopItems;
            routes[url("CTRL_Shop", "CMD_CardType")] = b => Ok(shop["cardTypes"]);
            routes[url("CTRL_Shop", "CMD_CardTopup")] = CardTopup;
            routes[url("CTRL_Shop", "CMD_CardTopupHistory")] = TopupHistory;
            routes[url("CTRL_Shop", "CMD_Topup_Inapp")] = InAppTopup;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "web API" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                JObject answer;
                try
                {
                    string path = ctx.Request.Url.AbsolutePath;
                    string prefix = new Uri(Domain).AbsolutePath;
                    string route = path.StartsWith(prefix) ? path.Substring(prefix.Length) : path;
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    Func<JObject, JObject> handler;
                    if (!routes.TryGetValue(route, out handler))
                    {
                        ctx.Response.StatusCode = 404;
                        ctx.Response.Close();
                        continue;
                    }
                    answer = handler(body.Trim() == "" ? new JObject() : JObject.Parse(body));
                }
                catch (Exception e)
                {
                    answer = Fail("Bad request: " + e.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None));
                try
                {
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { } // the caller went away or the server was stopped
            }
        }

        static JObject Ok(JToken data)
        {
            return new JObject { ["code"] = 1, ["msg"] = "", ["data"] = data };
        }

        static JObject Fail(string msg)
        {
            return new JObject { ["code"] = 0, ["msg"] = msg };
        }

        Account Session(JObject body)
        {
            Account a = accounts.ByToken((string)body["token"]);
            if (a == null) throw new InvalidOperationException("not logged in");
            return a;
        }

        JObject Config(JObject body)
        {
            return Ok(new JObject
            {
                ["maintenance"] = MaintenanceMessage == null ? 0 : 1,
                ["maintenanceMsg"] = MaintenanceMessage ?? "",
                ["storeVersion"] = StoreVersion,
                ["linkStore"] = Domain + "store",
                ["gameServer"] = GameServerAddress
            });
        }

        /// <summary>Type 1 logs in by device (or account name), 2 by a Facebook token, 3 by a Google token.</summary>
        JObject Login(JObject body)
        {
            int type = (int?)body["loginType"] ?? 0;
            string deviceId = (string)body["deviceId"];
            string token = (string)body["accessToken"];
            if (type < 1 || type > 3 || string.IsNullOrEmpty(deviceId)) return Fail("Invalid login request");
            if (type != 1 && string.IsNullOrEmpty(token)) return Fail("Invalid access token");
            Account a = accounts.Login(type, deviceId, token);
            return Ok(new JObject { ["userId"] = a.Id, ["username"] = a.Name, ["currClassType"] = 1, ["token"] = a.Token });
        }

        JObject LinkSocial(JObject body)
        {
            Account a = Session(body);
            string token = (string)body["accessToken"];
            if (string.IsNullOrEmpty(token)) return Fail("Invalid access token");
            a.SocialType = (int)body["linkType"];
            a.SocialId = token;
            a.Info["thirdPartyType"] = a.SocialType;
            a.Info["thirdPartyId"] = token;
            return Ok(null);
        }

        /// <summary>The best players by elo (of one tier when tier is above 0), with the asker's own rank.</summary>
        JObject TopPlayers(JObject body, int tier)
        {
            Account me = Session(body);
            var ranked = accounts.All().Where(a => tier == 0 || (int)a.Info["tierRank"] == tier)
                .OrderByDescending(a => (int)a.Info["elo"]).ThenBy(a => a.Id).ToList();
            Func<Account, JObject> row = a => new JObject
            {
                ["userId"] = a.Id, ["username"] = a.Name, ["elo"] = a.Info["elo"], ["pvpWin"] = a.Info["pvpWin"],
                ["pvpWinCombo"] = a.Info["pvpWinCombo"] ?? 0, ["rankBattles"] = a.Info["rankBattles"] ?? "", ["requireRankBattles"] = a.Info["requireRankBattles"] ?? 0,
                ["ranking"] = ranked.IndexOf(a) + 1
            };
            return Ok(new JObject { ["myRank"] = row(me), ["topRank"] = new JArray(ranked.Take(50).Select(row)) });
        }

        /// <summary>Gems come whole; heroes and items page by ten, and a page past the end is empty.</summary>
        JObject ShopItems(JObject body)
        {
            Session(body);
            int type = (int)body["productType"], page = (int?)body["page"] ?? 1;
            var items = (JArray)shop[type == 1 ? "gems" : type == 2 ? "heroes" : "items"];
            if (type == 1) return Ok(items);
            return Ok(new JArray(items.Skip((page - 1) * 10).Take(10)));
        }

        /// <summary>A card is taken when its pin and serial are digits (12 and 10 at least); its value turns into gems.</summary>
        JObject CardTopup(JObject body)
        {
            Account a = Session(body);
            string pin = (string)body["pin"] ?? "", seri = (string)body["seri"] ?? "";
            JObject card = shop["cardTypes"]["cardType"].Cast<JObject>().FirstOrDefault(c => (string)c["cardType"] == (string)body["cardType"]);
            if (card == null) return Fail("Unknown card type");
            if (pin.Length < 12 || seri.Length < 10 || !pin.All(char.IsDigit) || !seri.All(char.IsDigit)) return Fail("Invalid card");
            int cash = (int)card["value"], gem = cash / (int)shop["cardTypes"]["vndPerGem"];
            lock (a) a.Info["userGems"] = (int)a.Info["userGems"] + gem;
            topups.Add(new JObject { ["userId"] = a.Id, ["cash"] = cash, ["cardTypeName"] = card["name"], ["gem"] = gem, ["createDate"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") });
            return Ok(new JObject { ["cash"] = cash, ["gem"] = gem });
        }

        JObject TopupHistory(JObject body)
        {
            Account a = Session(body);
            int page = (int?)body["page"] ?? 1;
            var mine = topups.Where(t => (int)t["userId"] == a.Id).Reverse().Skip((page - 1) * 10).Take(10);
            return Ok(new JArray(mine.Select(t => new JObject { ["cash"] = t["cash"], ["cardTypeName"] = t["cardTypeName"], ["gem"] = t["gem"], ["createDate"] = t["createDate"] })));
        }

        /// <summary>Takes only a receipt that the store signed; the gem pack it names is added once.</summary>
        JObject InAppTopup(JObject body)
        {
            Account a = Session(body);
            string data = (string)body["receipt"]["data"], signature = (string)body["receipt"]["signature"];
            if (!Billing.Store.Verify(data, signature)) return Fail("Invalid receipt");
            JObject receipt = JObject.Parse(data);
            JObject pack = shop["gems"].Cast<JObject>().FirstOrDefault(g => (string)g["iapItemKey"] == (string)receipt["productId"]);
            if (pack == null || !Billing.Store.Consume((string)receipt["orderId"])) return Fail("Invalid receipt");
            lock (a) a.Info["userGems"] = (int)a.Info["userGems"] + (int)pack["amount"];
            return Ok(new JObject { ["gem"] = pack["amount"] });
        }
    }
}
