// Stand-in for the game server: PvP. Joining a room by its type seats the player against a second,
// idle player (the other account nearest in elo) and hands out the match address, this server's
// second port. There the player joins the match's room and waits; when every player is ready the
// game is entered with the room's map. The match runs the project's own PvP battle on an engine
// object: each battle request goes to it as an EventManager event under the player's id, as the
// campaign's adapter hands them to its battle, and what the battle sends goes to the players'
// connections (Sender.Deliver). A surrender ends the match, the room's fee going to the winner and
// its exp and elo to both players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using tdpvp.entity;
using tdpvp.manager.map;
using tdpvp.util;
using TowerDefence.Network;

namespace Servers
{
    public partial class GameServer
    {
        /// <summary>A player's place in a match; an idle player plays from no session.</summary>
        public class Seat
        {
            public Account Account;
            public Session Session;
            public int PlayerId, PlayerClass = 1, HeroId;
            public int[] Minions = new int[0];
            public bool Attacks, Idle, Ready;
        }

        public class Match
        {
            public int Id;
            public JObject Room;
            public MapInfo Map;
            public bool Challenge, Started, Over;
            public readonly List<Seat> Seats = new List<Seat>();
            public MatchBattle Battle;
        }

        /// <summary>The project's PvP battle with the match's players in their seats, on the room's map.</summary>
        public class MatchBattle : tdpvp.BattlePvPExtension
        {
            internal Match match;

            protected override void initPlayers()
            {
                // The battle reads its map from the client's data; the match server holds the room's.
                _mapInfo = match.Map;
                foreach (Seat seat in match.Seats)
                {
                    Player player = createPlayer(seat.PlayerId, seat.PlayerId - 1, _mapInfo.hp, _mapInfo.coin, seat.Attacks, seat.PlayerClass);
                    lock (seat.Account) player._userInfo = new TowerDefense.Data.UserInfo(Sfs(seat.Account.Info));
                    player.setHeroId(seat.HeroId);
                    _players.Add(seat.PlayerId, player);
                }
            }
        }

        readonly List<Match> matches = new List<Match>();
        int lastId;

        /// <summary>The battle's requests, handed on to the battle as they come.</summary>
        static readonly string[] BattleCommands =
        {
            SFCommand.BUILD_TOWER, SFCommand.SELL_TOWER, SFCommand.LEVELUP_TOWER, SFCommand.LEVEL_UP_SKILL_TOWER,
            SFCommand.ATTACK_CMD, SFCommand.TOWER_CAMP, SFCommand.UNFROZEN_TOWER, SFCommand.START_WAVE,
            SFCommand.MOVE_HERO, SFCommand.USE_ITEM, SFCommand.SUMMON_MONSTERS, SFCommand.PLAYER_SURRENDER,
        };

        public IEnumerable<Match> Matches { get { return matches.ToArray(); } }

        static JObject Room(int roomType)
        {
            return ServerData.Load("rooms.json").Cast<JObject>().FirstOrDefault(r => (int)r["roomType"] == roomType);
        }

        Session SessionOf(Account a)
        {
            lock (sessions) return sessions.LastOrDefault(x => x.Account == a);
        }

        Match MatchOf(Session s)
        {
            return matches.FirstOrDefault(m => m.Seats.Any(x => x.Session == s));
        }

        /// <summary>
        /// A match of the room between these players (the second idle unless it is a challenge); the first
        /// plays first and attacks in every second match of his.
        /// </summary>
        Match NewMatch(JObject room, bool challenge, params Account[] players)
        {
            var m = new Match { Id = ++lastId, Room = room, Challenge = challenge };
            m.Map = JsonConvert.DeserializeObject<MapInfo>(File.ReadAllText(Path.Combine(ServerData.Folder, (string)room["map"])));
            m.Map.parse();
            bool attacks = (int)players[0].Info[ParamId.totalPvPBattle] % 2 == 1;
            for (int i = 0; i < players.Length; i++)
                m.Seats.Add(new Seat { Account = players[i], PlayerId = i + 1, Attacks = attacks == (i == 0), Idle = i > 0 && !challenge });
            matches.Add(m);
            return m;
        }

        partial void AddPvpCommands()
        {
            commands[SFCommand.JOIN_ROOM_TYPE] = (s, d) =>
            {
                JObject room = Room(d.GetInt(ParamId.roomType)), info = s.Account.Info;
                string error = room == null ? "Error.NoSuchRoom"
                    : (int)info[ParamId.userGems] < (int)room["fee"] ? "Toast.NotEnoughGemToJoin"
                    : (int)info[ParamId.pvpRank] < (int)room["minRankJoin"] || (int)info[ParamId.pvpRank] > (int)room["maxRankJoin"] ? "Toast.NotEnoughRankToJoin" : "";
                s.Reply(SFCommand.JOIN_ROOM_TYPE, Sfs(new JObject { [ParamId.error] = error }));
                if (error != "") return;
                int elo = (int)info[ParamId.elo];
                Account idle = accounts.All().Where(a => a != s.Account && !matches.Any(m => m.Seats.Any(x => x.Account == a)))
                    .OrderBy(a => Math.Abs((int)a.Info[ParamId.elo] - elo)).FirstOrDefault();
                if (idle == null) return;
                NewMatch(room, false, s.Account, idle);
                s.Reply(SFCommand.FOUND_COMPETITOR, Sfs(new JObject { [ParamId.gameServerAddress] = MatchAddress }));
            };
            commands[SFCommand.OUT_ROOM_TYPE] = (s, d) => matches.RemoveAll(m => !m.Started && m.Seats.Any(x => x.Account == s.Account));
            commands[SFCommand.PLAYER_READY] = (s, d) =>
            {
                Match m = MatchOf(s);
                if (m == null) return;
                Seat seat = m.Seats.First(x => x.Session == s);
                seat.PlayerClass = d.GetInt(ParamId.playerClass);
                seat.HeroId = d.GetInt(ParamId.heroId);
                seat.Minions = d.GetIntArray(ParamId.minions) ?? new int[0];
                seat.Ready = true;
                s.Reply(SFCommand.PLAYER_READY, Sfs(new JObject { [ParamId.error] = "" }));
                if (!m.Started && m.Seats.All(x => x.Ready || x.Idle)) Start(m);
            };
            // A player's client has loaded the battle: the first one brings the battle up, whose own
            // start enters the other player (the idle one of a room match).
            commands[SFCommand.ENTER_GAME] = (s, d) =>
            {
                Match m = MatchOf(s);
                if (m == null || !m.Started) return;
                if (m.Battle == null)
                {
                    var host = new UnityEngine.GameObject("Match" + m.Id);
                    UnityEngine.Object.DontDestroyOnLoad(host);
                    m.Battle = host.AddComponent<MatchBattle>();
                    m.Battle.match = m;
                    Sender.Deliver = data =>
                    {
                        // A match that is over (or a server stopped) hands the sender back to the client.
                        if (m.Over || stopped) { Sender.Deliver = null; Sender.send(data); return; }
                        foreach (Seat x in m.Seats.Where(x => x.Session != null)) x.Session.Reply(data.cmdName(), data.param());
                    };
                }
                m.Battle.playerEnteredGame();
            };
            foreach (string cmd in BattleCommands)
            {
                string command = cmd;
                commands[command] = (s, d) =>
                {
                    Match m = MatchOf(s);
                    if (m == null || m.Battle == null) return;
                    EventManager.Broadcast(command, s.PlayerId, d);
                    if (command == SFCommand.SUMMON_MONSTERS) Summoned(s, d);
                    if (command == SFCommand.PLAYER_SURRENDER) End(m, m.Seats.First(x => x.Session == s));
                };
            }
        }

        /// <summary>A summoned minion waits its spawn time before the next.</summary>
        static void Summoned(Session s, ISFSObject d)
        {
            int spec = d.GetInt(ParamId.soliderSpecId);
            JToken minion = ServerData.Load("soliderSpecs.json").FirstOrDefault(x => (int)x["soliderSpecId"] == spec);
            s.Reply(SFCommand.SUMMON_MONSTERS, Sfs(new JObject { [ParamId.soliderSpecId] = spec, [ParamId.duration] = minion == null ? 0f : (float)minion["spawn"] }));
        }

        /// <summary>On the match address a player of a match joins its room and waits for the game.</summary>
        partial void LoggedIn(Session s)
        {
            Seat seat = matches.Where(m => !m.Started).SelectMany(m => m.Seats).FirstOrDefault(x => x.Account == s.Account && x.Session == null && !x.Idle);
            if (seat == null) return;
            Match match = matches.First(m => m.Seats.Contains(seat));
            seat.Session = s;
            s.PlayerId = seat.PlayerId;
            s.Send("roomJoin", new JObject { ["room"] = new JObject { ["id"] = match.Id, ["name"] = "Match" + match.Id, ["isGame"] = true }, ["playerId"] = seat.PlayerId });
            var players = new JArray(match.Seats.Select(x => new JObject
            {
                [ParamId.playerId] = x.PlayerId, [ParamId.playerOrder] = x.PlayerId - 1, [ParamId.hp] = match.Map.hp,
                [ParamId.coin] = match.Map.coin, [ParamId.isAttackPlayer] = x.Attacks,
                [ParamId.userInfo] = new JObject
                {
                    [ParamId.username] = x.Account.Name, [ParamId.pvpRank] = x.Account.Info[ParamId.pvpRank],
                    [ParamId.thirdPartyType] = x.Account.Info[ParamId.thirdPartyType], [ParamId.thirdPartyId] = x.Account.Info[ParamId.thirdPartyId],
                },
            }));
            s.Reply(SFCommand.GAME_WAITING, Sfs(new JObject
            {
                [ParamId.waitTime] = match.Room["waitTime"], [ParamId.fee] = match.Room["fee"], [ParamId.gameTime] = match.Room["playTime"], [ParamId.players] = players,
            }));
            if (match.Challenge) s.Reply(SFCommand.JOIN_ROOM_TYPE_BY_INVITE_ACCEPT, Sfs(new JObject { [ParamId.error] = "" }));
        }

        /// <summary>Every player is ready: the fees are taken and the game is entered on the room's map.</summary>
        void Start(Match m)
        {
            m.Started = true;
            foreach (Seat seat in m.Seats)
                lock (seat.Account) seat.Account.Info[ParamId.userGems] = (int)seat.Account.Info[ParamId.userGems] - (int)m.Room["fee"];
            var map = new JObject
            {
                [ParamId.buildPoints] = m.Map.buildPoints, [ParamId.movePaths] = m.Map.movePaths, [ParamId.otherBuildings] = m.Map.otherBuildings,
                [ParamId.backgrounds] = m.Map.backgrounds, [ParamId.decorators] = m.Map.decorators, [ParamId.pathCollider] = m.Map.pathCollider,
            };
            foreach (Seat seat in m.Seats.Where(x => x.Session != null)) seat.Session.Reply(SFCommand.ENTER_GAME, Sfs(map));
        }

        /// <summary>The loser gets nothing back of his fee, the winner both fees; exp and elo by the room.</summary>
        void End(Match m, Seat loser)
        {
            int fee = (int)m.Room["fee"];
            var end = new JObject();
            foreach (Seat seat in m.Seats)
            {
                bool lose = seat == loser;
                JObject info = seat.Account.Info;
                Player player;
                int hp = m.Battle != null && m.Battle.getPlayersEntry().TryGetValue(seat.PlayerId, out player) ? player.getHp() : m.Map.hp;
                lock (seat.Account)
                {
                    if (!lose) info[ParamId.userGems] = (int)info[ParamId.userGems] + 2 * fee;
                    int addExp = (int)m.Room[lose ? "loseExp" : "winExp"], exp = (int)info[ParamId.exp] + addExp;
                    if (exp >= (int)info[ParamId.nextLvExp])
                    {
                        exp -= (int)info[ParamId.nextLvExp];
                        info[ParamId.level] = (int)info[ParamId.level] + 1;
                    }
                    info[ParamId.exp] = exp;
                    int addElo = lose ? -(int)m.Room["elo"] : (int)m.Room["elo"];
                    info[ParamId.elo] = (int)info[ParamId.elo] + addElo;
                    info[ParamId.totalPvPBattle] = (int)info[ParamId.totalPvPBattle] + 1;
                    info[ParamId.pvpWin] = (int)info[ParamId.pvpWin] + (lose ? 0 : 1);
                    info[ParamId.pvpWinCombo] = lose ? 0 : (int)info[ParamId.pvpWinCombo] + 1;
                    end[seat.PlayerId.ToString()] = new JObject
                    {
                        [ParamId.isLose] = lose, [ParamId.hp] = hp, [ParamId.baseHp] = m.Map.hp, [ParamId.userGems] = info[ParamId.userGems],
                        [ParamId.addGems] = lose ? -fee : fee, [ParamId.addExp] = addExp, [ParamId.elo] = info[ParamId.elo], [ParamId.addElo] = addElo,
                        [ParamId.pvpRank] = info[ParamId.pvpRank], [ParamId.tierRank] = info[ParamId.tierRank], [ParamId.level] = info[ParamId.level],
                    };
                }
            }
            foreach (Seat seat in m.Seats.Where(x => x.Session != null)) seat.Session.Reply(SFCommand.END_GAME, Sfs(end));
            m.Over = true;
            matches.Remove(m);
            if (m.Battle != null) UnityEngine.Object.Destroy(m.Battle.gameObject);
        }

        int lastRoom;

        /// <summary>Any room asked for by name is joined (a lobby room, not a game).</summary>
        partial void JoinRoom(Session s, string room)
        {
            if (s.Account == null) s.Send("roomJoinError", new JObject { ["errorMessage"] = "Not logged in", ["errorCode"] = 1 });
            else s.Send("roomJoin", new JObject { ["room"] = new JObject { ["id"] = 1000 + ++lastRoom, ["name"] = room, ["isGame"] = false } });
        }
    }
}
