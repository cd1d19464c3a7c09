// Stand-in for the game's servers: the data they hand out, from the files of stubs/Server/Data (copied
// to ServerData/ next to the game's library), and the accounts both servers share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Servers
{
    public static class ServerData
    {
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "ServerData"); } }

        public static JToken Load(string file)
        {
            return JToken.Parse(File.ReadAllText(Path.Combine(Folder, file)));
        }
    }

    public class Account
    {
        public int Id;
        public string Name;
        public string Password;
        public string DeviceId;
        public int SocialType;
        public string SocialId;
        public string Token;
        /// <summary>The device token the push service gave, and the client clock's offset from the server's.</summary>
        public string PushToken;
        public float? ClientOffset;
        /// <summary>The player's game data under the keys the game reads (see Data/user.json).</summary>
        public JObject Info;
    }

    /// <summary>The players of this run: made on first login, kept for the session.</summary>
    public class Accounts
    {
        readonly List<Account> all = new List<Account>();
        readonly object sync = new object();
        int nextId = 1000;

        public Accounts()
        {
            // An account's "info" holds what it has beyond a new player's data.
            foreach (JObject a in ServerData.Load("accounts.json"))
                Add((string)a["name"], (string)a["password"], null, 0, null).Info.Merge(a["info"], new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        }

        Account Add(string name, string password, string deviceId, int socialType, string socialId)
        {
            int id = ++nextId;
            var info = (JObject)ServerData.Load("user.json");
            info["uId"] = id;
            info["usrn"] = name ?? "Player" + id;
            info["thirdPartyType"] = socialType;
            info["thirdPartyId"] = socialId ?? "";
            var account = new Account { Id = id, Name = (string)info["usrn"], Password = password, DeviceId = deviceId, SocialType = socialType, SocialId = socialId, Info = info };
            all.Add(account);
            return account;
        }

        /// <summary>The account of a device, or of a social sign-in (type 2 or 3 with its id); a new one on first login. A new session token each time.</summary>
        public Account Login(int type, string deviceId, string socialId)
        {
            lock (sync)
            {
                Account a = type == 1 ? all.FirstOrDefault(x => x.DeviceId == deviceId && x.SocialType == 0)
                    : all.FirstOrDefault(x => x.SocialType == type && x.SocialId == socialId);
                if (a == null) a = type == 1 ? Add(null, null, deviceId, 0, null) : Add(null, null, deviceId, type, socialId);
                a.Token = "tk" + a.Id + "-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                return a;
            }
        }

        public Account ByToken(string token)
        {
            lock (sync) return token == null ? null : all.FirstOrDefault(x => x.Token == token);
        }

        public Account ByName(string name)
        {
            lock (sync) return all.FirstOrDefault(x => x.Name == name);
        }

        public List<Account> All()
        {
            lock (sync) return all.ToList();
        }
    }
}
