// Stand-in for the game server: friends and challenges. Friendships are kept for the session, the
// first ones from Data/accounts.json ("friends": accepted both ways, "friendRequests": asked by that
// account). A player asks another by name, accepts or removes one, and adds his Facebook friends who
// play (accounts linked to those Facebook ids). A challenge goes to a friend who is online; its
// acceptance makes a match of the two (see GameServer.Pvp.cs), played in room type 1.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

namespace Servers
{
    public partial class GameServer
    {
        class Friendship
        {
            public Account From, To;
            public bool Accepted;
        }

        readonly List<Friendship> friendships = new List<Friendship>();
        /// <summary>Challenges not yet answered, by the one challenged.</summary>
        readonly Dictionary<Account, Account> challenges = new Dictionary<Account, Account>();

        Friendship Between(Account a, Account b)
        {
            return friendships.FirstOrDefault(f => (f.From == a && f.To == b) || (f.From == b && f.To == a));
        }

        /// <summary>The other player as "me" sees him: a friend, one I asked, or one who asks me.</summary>
        JObject FriendInfo(Account me, Account other)
        {
            Friendship f = Between(me, other);
            return new JObject
            {
                [ParamId.userId] = other.Id, [ParamId.name] = other.Name, [ParamId.level] = other.Info[ParamId.level],
                [ParamId.pvpRank] = other.Info[ParamId.pvpRank], [ParamId.elo] = other.Info[ParamId.elo],
                [ParamId.friendState] = f.Accepted ? FriendInfoData.STATE_IN_RELATIONSHIP : f.From == me ? FriendInfoData.STATE_REQUESTING : FriendInfoData.STATE_WAIT_FOR_ACCEPT,
                [ParamId.isOnline] = SessionOf(other) != null, [ParamId.thirdPartyId] = other.Info[ParamId.thirdPartyId],
            };
        }

        ISFSObject FriendList(Account me)
        {
            var list = friendships.Where(f => f.From == me || f.To == me).Select(f => FriendInfo(me, f.From == me ? f.To : f.From));
            return Sfs(new JObject { [ParamId.error] = "", [ParamId.friends] = new JArray(list) });
        }

        static ISFSObject Refusal(string error)
        {
            return Sfs(new JObject { [ParamId.error] = error });
        }

        partial void AddSocialCommands()
        {
            foreach (JObject a in ServerData.Load("accounts.json"))
            {
                Account from = accounts.ByName((string)a["name"]);
                foreach (JToken to in a["friends"] ?? new JArray()) friendships.Add(new Friendship { From = from, To = accounts.ByName((string)to), Accepted = true });
                foreach (JToken to in a["friendRequests"] ?? new JArray()) friendships.Add(new Friendship { From = from, To = accounts.ByName((string)to) });
            }
            commands[SFCommand.FRIEND_GET] = (s, d) => s.Reply(SFCommand.FRIEND_GET, FriendList(s.Account));
            commands[SFCommand.FRIEND_INVITE] = (s, d) =>
            {
                Account other = accounts.ByName(d.GetUtfString(ParamId.inviteename));
                string error = other == null ? "Error.UserNotFound" : other == s.Account ? "Error.CantInviteYourself" : Between(s.Account, other) != null ? "Error.AlreadyAsked" : "";
                if (error == "") friendships.Add(new Friendship { From = s.Account, To = other });
                s.Reply(SFCommand.FRIEND_INVITE, Refusal(error));
            };
            commands[SFCommand.FRIEND_ACCEPT] = (s, d) =>
            {
                Friendship f = friendships.FirstOrDefault(x => x.To == s.Account && x.From.Id == d.GetInt(ParamId.inviterId) && !x.Accepted);
                if (f == null)
                {
                    s.Reply(SFCommand.FRIEND_ACCEPT, Refusal("Error.NoFriendRequest"));
                    return;
                }
                f.Accepted = true;
                s.Reply(SFCommand.FRIEND_ACCEPT, Sfs(new JObject { [ParamId.error] = "", [ParamId.friendInfo] = FriendInfo(s.Account, f.From) }));
            };
            // Removes a friend, a request asked or a request received alike.
            commands[SFCommand.FRIEND_REMOVE] = (s, d) =>
            {
                Friendship f = friendships.FirstOrDefault(x => (x.From == s.Account && x.To.Id == d.GetInt(ParamId.friendId)) || (x.To == s.Account && x.From.Id == d.GetInt(ParamId.friendId)));
                if (f != null) friendships.Remove(f);
                s.Reply(SFCommand.FRIEND_REMOVE, f == null ? Refusal("Error.NotAFriend") : Sfs(new JObject { [ParamId.error] = "", [ParamId.name] = d.GetUtfString(ParamId.name) }));
            };
            // Facebook friends who play become friends at once.
            commands[SFCommand.ADD_SOCIAL_FRIENDS] = (s, d) =>
            {
                var ids = new HashSet<string>((d.GetSFSArray(ParamId.friends) ?? new SFSArray()).Cast<object>().Select(x => x.ToString()));
                foreach (Account other in accounts.All().Where(a => a != s.Account && (int)a.Info[ParamId.thirdPartyType] == 2 && ids.Contains((string)a.Info[ParamId.thirdPartyId])))
                {
                    Friendship f = Between(s.Account, other);
                    if (f == null) friendships.Add(new Friendship { From = s.Account, To = other, Accepted = true });
                    else f.Accepted = true;
                }
                s.Reply(SFCommand.ADD_SOCIAL_FRIENDS, FriendList(s.Account));
            };
            commands[SFCommand.JOIN_ROOM_TYPE_BY_INVITE] = (s, d) =>
            {
                Account other = accounts.ByName(d.GetUtfString(ParamId.inviteename));
                Session there = other == null ? null : SessionOf(other);
                string error = other == null ? "Error.UserNotFound" : other == s.Account ? "Error.CantChallengeYourself" : there == null ? "Error.PlayerOffline" : "";
                if (error != "")
                {
                    s.Reply(SFCommand.JOIN_ROOM_TYPE_BY_INVITE, Refusal(error));
                    return;
                }
                challenges[other] = s.Account;
                s.Reply(SFCommand.JOIN_ROOM_TYPE_BY_INVITE, Sfs(new JObject { [ParamId.error] = "", [ParamId.inviteename] = other.Name }));
                there.Reply(SFCommand.JOIN_ROOM_TYPE_BY_INVITE_RECEIVE, Sfs(new JObject { [ParamId.invitername] = s.Account.Name }));
            };
            // Both players go to the match address; there they join the match and hear the acceptance.
            commands[SFCommand.JOIN_ROOM_TYPE_BY_INVITE_ACCEPT] = (s, d) =>
            {
                Account inviter;
                challenges.TryGetValue(s.Account, out inviter);
                Session there = inviter == null || inviter.Name != d.GetUtfString(ParamId.invitername) ? null : SessionOf(inviter);
                if (there == null)
                {
                    s.Reply(SFCommand.JOIN_ROOM_TYPE_BY_INVITE_ACCEPT, Refusal(inviter == null ? "Error.NoChallenge" : "Error.PlayerOffline"));
                    return;
                }
                challenges.Remove(s.Account);
                NewMatch(Room(1), true, s.Account, inviter);
                foreach (Session x in new[] { s, there }) x.Reply(SFCommand.FOUND_COMPETITOR, Sfs(new JObject { [ParamId.gameServerAddress] = MatchAddress }));
            };
        }
    }
}
