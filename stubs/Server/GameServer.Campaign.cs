// Stand-in for the game server: the campaign's commands. A level's start answers with its map (the
// MapInfo JSON of the file that tables.json "maps" names for it); a completed level answers with its
// stars, counted from the lives left as the battle counts them, and keeps them in the player's maps;
// an item used in the campaign is taken from the player's items.
using System.Linq;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

namespace Servers
{
    public partial class GameServer
    {
        /// <summary>The map of a chapter's level, or null where there is none.</summary>
        static JObject CampaignMap(int chapter, int level)
        {
            JToken map = ServerData.Load("tables.json")["maps"].FirstOrDefault(m => (int)m["mapChapter"] == chapter && (int)m["mapLevel"] == level);
            return map == null ? null : (JObject)ServerData.Load((string)map["file"]);
        }

        partial void AddCampaignCommands()
        {
            commands[SFCommand.START_CAMPAIN] = (s, d) =>
            {
                JObject map = CampaignMap(d.GetInt(ParamId.mapChapter), d.GetInt(ParamId.mapLevel));
                if (map == null) return;
                s.Reply(SFCommand.START_CAMPAIN, Sfs(new JObject { [ParamId.mapInfo] = map.ToString(Newtonsoft.Json.Formatting.None) }));
            };
            commands[SFCommand.COMPLETE_CAMPAIGN] = (s, d) =>
            {
                int chapter = d.GetInt(ParamId.mapChapter), level = d.GetInt(ParamId.mapLevel), hp = d.GetInt(ParamId.hp);
                JObject map = CampaignMap(chapter, level);
                if (map == null) return;
                int maxHp = (int)map["hp"];
                int stars = hp >= maxHp - 3 ? 3 : hp >= maxHp - 6 ? 2 : 1;
                JObject info = s.Account.Info, answer;
                lock (s.Account)
                {
                    var maps = (JArray)(info[ParamId.userMaps] ?? (info[ParamId.userMaps] = new JArray()));
                    JToken played = maps.FirstOrDefault(m => (int)m[ParamId.mapChapter] == chapter && (int)m[ParamId.mapLevel] == level);
                    if (played == null) maps.Add(played = new JObject { [ParamId.mapChapter] = chapter, [ParamId.mapLevel] = level, [ParamId.campaignStars] = 0 });
                    int gain = System.Math.Max(0, stars - (int)played[ParamId.campaignStars]);
                    played[ParamId.campaignStars] = (int)played[ParamId.campaignStars] + gain;
                    info[ParamId.campaignStars] = (int)info[ParamId.campaignStars] + gain;
                    // Ten exp a star; a full bar is a level up.
                    int addExp = 10 * stars, exp = (int)info[ParamId.exp] + addExp;
                    if (exp >= (int)info[ParamId.nextLvExp])
                    {
                        exp -= (int)info[ParamId.nextLvExp];
                        info[ParamId.level] = (int)info[ParamId.level] + 1;
                    }
                    info[ParamId.exp] = exp;
                    answer = new JObject
                    {
                        [ParamId.battleStar] = stars, [ParamId.exp] = exp, [ParamId.addExp] = addExp,
                        [ParamId.level] = info[ParamId.level], [ParamId.nextLvExp] = info[ParamId.nextLvExp],
                    };
                }
                s.Reply(SFCommand.COMPLETE_CAMPAIGN, Sfs(answer));
            };
            commands[SFCommand.USE_ITEM_CAMPAIGN] = (s, d) =>
            {
                int type = d.GetInt(ParamId.itemType), left;
                lock (s.Account)
                {
                    JToken item = ((JArray)s.Account.Info[ParamId.userItems]).FirstOrDefault(i => (int)i[ParamId.itemType] == type);
                    if (item == null) return;
                    left = System.Math.Max(0, (int)item[ParamId.itemQuantity] - 1);
                    item[ParamId.itemQuantity] = left;
                }
                s.Reply(SFCommand.USE_ITEM_CAMPAIGN, Sfs(new JObject { [ParamId.itemType] = type, [ParamId.itemQuantity] = left }));
            };
        }
    }
}
