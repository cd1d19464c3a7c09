// Stand-in for the game server: the shop's, the heroes', the tower upgrades' and the profile's commands.
// Items and hero packs cost the gems shop.json gives them (pack 1 is the free pack, ready again
// freeHeroPackHours after it was opened); a hero or a soldier trains for some minutes a level and
// finishing early costs the gems the client shows for the time left; souls come from deleted heroes and
// pay for a stats reset; tower upgrades cost campaign stars, and a reset gives them all back. Free gems:
// the first PvP win of the day and a few gems every so often. Anything the player cannot pay is refused
// with an error key (the client shows it as a toast).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using TowerDefence.Network;

namespace Servers
{
    public partial class GameServer
    {
        class FreeGems
        {
            public DateTime Day;
            public int WinsBefore, Remain;
            public bool FirstPvpTaken;
            public DateTime NextAt;
        }

        readonly Dictionary<int, FreeGems> freeGems = new Dictionary<int, FreeGems>();
        /// <summary>When each training ends, by "h" or "m", account id and hero id or soldier spec id.</summary>
        readonly Dictionary<string, DateTime> trainingEnds = new Dictionary<string, DateTime>();
        /// <summary>When each account's free hero pack is ready again.</summary>
        readonly Dictionary<int, DateTime> freePackReady = new Dictionary<int, DateTime>();
        static readonly JObject shopData = (JObject)ServerData.Load("shop.json");

        static JObject Error(string key) { return new JObject { [ParamId.error] = key }; }

        /// <summary>A refused purchase: the client still reads the gems from it.</summary>
        static JObject Refused(Account a, string key) { lock (a) return new JObject { [ParamId.error] = key, [ParamId.userGems] = a.Info[ParamId.userGems] }; }

        static JArray Array(JObject info, string key) { return (JArray)(info[key] ?? (info[key] = new JArray())); }

        partial void AddShopCommands()
        {
            commands[SFCommand.BUY_ITEM] = (s, d) => s.Reply(SFCommand.BUY_ITEM, Sfs(BuyItem(s.Account, d.GetInt(ParamId.itemType))));
            commands[SFCommand.BUY_HERO_PACK] = (s, d) => s.Reply(SFCommand.BUY_HERO_PACK, Sfs(BuyHeroPack(s.Account, d.GetInt(ParamId.heroItemPackId))));
            commands[SFCommand.TRAINING_SOLIDER] = (s, d) => s.Reply(SFCommand.TRAINING_SOLIDER, Sfs(Train(s.Account, d)));
            commands[SFCommand.FINISH_TRAINING_SOLIDER] = (s, d) => s.Reply(SFCommand.FINISH_TRAINING_SOLIDER, Sfs(FinishTraining(s.Account, d)));
            commands[SFCommand.DELETE_HERO] = (s, d) => s.Reply(SFCommand.DELETE_HERO, Sfs(HeroCommand(s.Account, d, DeleteHero)));
            commands[SFCommand.RESET_HERO] = (s, d) => s.Reply(SFCommand.RESET_HERO, Sfs(HeroCommand(s.Account, d, ResetHeroStats)));
            commands[SFCommand.RESET_HERO_SKILL] = (s, d) => s.Reply(SFCommand.RESET_HERO_SKILL, Sfs(HeroCommand(s.Account, d, ResetHeroSkills)));
            commands[SFCommand.UPGRADE_HERO_SKILL] = (s, d) => s.Reply(SFCommand.UPGRADE_HERO_SKILL, Sfs(HeroCommand(s.Account, d, (a, h) => UpgradeHeroSkill(h, d.GetInt(ParamId.skillType)))));
            commands[SFCommand.RENAME_HERO] = (s, d) => s.Reply(SFCommand.RENAME_HERO, Sfs(HeroCommand(s.Account, d, (a, h) => RenameHero(h, d.GetUtfString(ParamId.name)))));
            commands[SFCommand.UPGRADE_TOWER] = (s, d) => s.Reply(SFCommand.UPGRADE_TOWER, Sfs(UpgradeTower(s.Account, d.GetInt(ParamId.upgradeTowerType))));
            commands[SFCommand.RESET_UPGRADE_TOWER] = (s, d) => s.Reply(SFCommand.RESET_UPGRADE_TOWER, Sfs(ResetTowerUpgrades(s.Account)));
            commands[SFCommand.CHANGE_USERNAME] = (s, d) => s.Reply(SFCommand.CHANGE_USERNAME, Sfs(ChangeUserName(s.Account, d.GetUtfString(ParamId.username))));
            commands[SFCommand.DAILY_REWARD_INFO] = (s, d) => s.Reply(SFCommand.DAILY_REWARD_INFO, Sfs(FreeGemInfo(s.Account)));
            commands[SFCommand.DAILY_FIRST_PVP_REWARD] = (s, d) => s.Reply(SFCommand.DAILY_FIRST_PVP_REWARD, Sfs(CollectFirstPvpReward(s.Account)));
            commands[SFCommand.FREE_GEMS_AFTER_TIME] = (s, d) => s.Reply(SFCommand.FREE_GEMS_AFTER_TIME, Sfs(CollectFreeGems(s.Account)));
        }

        /// <summary>Takes the price from the gems, or refuses and asks the client to show the gem shop.</summary>
        static bool Pay(JObject info, int price, JObject answer)
        {
            int gems = (int)info[ParamId.userGems];
            bool paid = gems >= price;
            if (paid) info[ParamId.userGems] = gems - price;
            else answer[ParamId.error] = "Error.NotEnoughGem";
            answer[ParamId.showGemShop] = !paid;
            answer[ParamId.userGems] = info[ParamId.userGems];
            return paid;
        }

        static JObject BuyItem(Account a, int itemType)
        {
            JToken item = shopData["items"].FirstOrDefault(i => (int)i["itemType"] == itemType);
            if (item == null) return Refused(a, "Error.UnknownItem");
            var answer = new JObject { [ParamId.itemType] = itemType };
            lock (a)
            {
                JArray items = Array(a.Info, ParamId.userItems);
                JToken owned = items.FirstOrDefault(i => (int)i[ParamId.itemType] == itemType);
                answer[ParamId.itemQuantity] = owned == null ? 0 : (int)owned[ParamId.itemQuantity];
                if (!Pay(a.Info, (int)item["price"], answer)) return answer;
                if (owned == null) items.Add(owned = new JObject { [ParamId.itemType] = itemType, [ParamId.itemQuantity] = 0 });
                owned[ParamId.itemQuantity] = (int)owned[ParamId.itemQuantity] + 1;
                answer[ParamId.itemQuantity] = owned[ParamId.itemQuantity];
            }
            return answer;
        }

        /// <summary>Pack 1 is free while the player has free opens left and its wait is over; the others cost gems.</summary>
        JObject BuyHeroPack(Account a, int packId)
        {
            JToken pack = shopData["heroes"].FirstOrDefault(p => (int)p["heroItemId"] == packId);
            if (pack == null) return Refused(a, "Error.UnknownItem");
            var answer = new JObject();
            lock (a)
            {
                JObject info = a.Info, free = (JObject)info[ParamId.freeItem];
                if (packId == 1)
                {
                    DateTime readyAt;
                    lock (freePackReady) freePackReady.TryGetValue(a.Id, out readyAt);
                    if ((int)free[ParamId.freePackOpened] <= 0 || readyAt > DateTime.UtcNow) return Refused(a, "Error.FreePackNotReady");
                    long wait = (long)TimeSpan.FromHours((double)shopData["freeHeroPackHours"]).TotalMilliseconds;
                    free[ParamId.freePackOpened] = (int)free[ParamId.freePackOpened] - 1;
                    free[ParamId.timeOpened] = wait;
                    lock (freePackReady) freePackReady[a.Id] = DateTime.UtcNow.AddMilliseconds(wait);
                    answer[ParamId.duration] = wait;
                    answer[ParamId.userGems] = info[ParamId.userGems];
                }
                else if (!Pay(info, (int)pack["price"], answer)) return answer;
                JArray heroes = Array(info, ParamId.userHeroes), opened = new JArray();
                foreach (int heroType in pack["heroes"])
                {
                    int id = heroes.Select(h => (int)h[ParamId.heroId]).DefaultIfEmpty(0).Max() + 1;
                    JObject hero = NewHero(id, heroType, (int)pack["heroClass"]);
                    heroes.Add(hero);
                    opened.Add(hero.DeepClone());
                }
                answer[ParamId.userHeroes] = opened;
            }
            return answer;
        }

        /// <summary>A level 1 hero of the spec with that id: the spec's stats bonus, its special skills at level 0 and one skill point.</summary>
        static JObject NewHero(int id, int heroType, int heroClass)
        {
            JObject spec = (JObject)ServerData.Load("soliderSpecs.json").First(x => (int)x[ParamId.soliderSpecId] == heroType);
            var skills = ServerData.Load("skillTypes.json");
            var skillUpgrades = new JArray(JArray.Parse((string)spec[ParamId.specialSkill]).Select(t =>
            {
                JToken skill = skills.First(x => (int)x[ParamId.skillType] == (int)t);
                return new JObject { ["skill"] = (int)t, ["level"] = 0, ["name"] = skill["name"], ["desc"] = skill["description"] };
            }));
            return new JObject
            {
                [ParamId.name] = spec[ParamId.name], [ParamId.heroId] = id, [ParamId.heroType] = heroType, [ParamId.level] = 1,
                [ParamId.heroClass] = heroClass, [ParamId.bonusStats] = SpecBonus(heroType), [ParamId.skillPoints] = 1,
                [ParamId.skillUpgrades] = skillUpgrades.ToString(Newtonsoft.Json.Formatting.None), [ParamId.exp] = 0,
                [ParamId.training] = 0, [ParamId.trainingTime] = 0, [ParamId.soldierSpec] = spec
            };
        }

        /// <summary>The stats bonus of a spec in the text form the client reads: hp, armor, resistance, damage, max damage.</summary>
        static string SpecBonus(int specId)
        {
            JToken b = ServerData.Load("soliderStatsBonus.json").FirstOrDefault(x => (int)x[ParamId.soliderSpecId] == specId);
            return b == null ? "0,0,0,0,0" : string.Join(",", b["hp"], b["armor"], b["resistance"], b["damage"], b["maxDamage"]);
        }

        static JObject FindHero(JObject info, int heroId)
        {
            return (JObject)Array(info, ParamId.userHeroes).FirstOrDefault(h => (int)h[ParamId.heroId] == heroId);
        }

        static JObject FindMinion(JObject info, int specId)
        {
            return (JObject)Array(info, ParamId.userMinions).FirstOrDefault(m => (int)m[ParamId.soldierSpec][ParamId.soliderSpecId] == specId);
        }

        static JObject HeroCommand(Account a, ISFSObject d, Func<Account, JObject, JObject> command)
        {
            lock (a)
            {
                JObject hero = FindHero(a.Info, d.GetInt(ParamId.heroId));
                return hero == null ? Error("Error.UnknownHero") : command(a, hero);
            }
        }

        /// <summary>A hero (by heroId) or a soldier (by soliderSpecId) trains for the next level; one of each kind at a time.</summary>
        JObject Train(Account a, ISFSObject d)
        {
            bool isHero = d.ContainsKey(ParamId.heroId);
            int id = isHero ? d.GetInt(ParamId.heroId) : d.GetInt(ParamId.soliderSpecId);
            lock (a)
            {
                JObject unit = isHero ? FindHero(a.Info, id) : FindMinion(a.Info, id);
                if (unit == null) return Error(isHero ? "Error.UnknownHero" : "Error.UnknownSoldier");
                JArray all = Array(a.Info, isHero ? ParamId.userHeroes : ParamId.userMinions);
                if (all.Any(u => (int)u[ParamId.training] == 1)) return Error("Error.AlreadyTraining");
                if (isHero && (int)unit[ParamId.level] >= Const.MAX_HERO_LEVEL) return Error("Error.MaxLevel");
                double minutes = (double)shopData["training"][isHero ? "heroMinutesPerLevel" : "soldierMinutesPerLevel"] * (int)unit[ParamId.level];
                long duration = (long)TimeSpan.FromMinutes(minutes).TotalMilliseconds;
                unit[ParamId.training] = 1;
                unit[ParamId.trainingTime] = duration;
                lock (trainingEnds) trainingEnds[(isHero ? "h" : "m") + a.Id + "-" + id] = DateTime.UtcNow.AddMilliseconds(duration);
                var answer = new JObject { [ParamId.duration] = duration };
                answer[isHero ? ParamId.heroId : ParamId.soliderSpecId] = id;
                return answer;
            }
        }

        /// <summary>
        /// Ends a training with the next level (a hero gets a skill point too). Before its time it costs
        /// the gems the client shows for the minutes left: ceil(0.1m / (150 + 0.1m) * 1000).
        /// </summary>
        JObject FinishTraining(Account a, ISFSObject d)
        {
            bool isHero = d.ContainsKey(ParamId.heroId);
            int id = isHero ? d.GetInt(ParamId.heroId) : d.GetInt(ParamId.soliderSpecId);
            string key = (isHero ? "h" : "m") + a.Id + "-" + id;
            lock (a)
            {
                JObject unit = isHero ? FindHero(a.Info, id) : FindMinion(a.Info, id);
                DateTime end;
                lock (trainingEnds) if (!trainingEnds.TryGetValue(key, out end)) end = DateTime.MinValue;
                if (unit == null || (int)unit[ParamId.training] != 1) return Error("Error.NotTraining");
                double minutes = Math.Max(0, (end - DateTime.UtcNow).TotalMinutes);
                var answer = new JObject();
                if (!Pay(a.Info, (int)Math.Ceiling(0.1 * minutes / (150 + 0.1 * minutes) * 1000), answer)) return new JObject { [ParamId.error] = answer[ParamId.error] };
                lock (trainingEnds) trainingEnds.Remove(key);
                unit[ParamId.training] = 0;
                unit[ParamId.trainingTime] = 0;
                unit[ParamId.level] = (int)unit[ParamId.level] + 1;
                if (isHero) unit[ParamId.skillPoints] = (int)unit[ParamId.skillPoints] + 1;
                answer.Remove(ParamId.showGemShop);
                answer[isHero ? ParamId.heroId : ParamId.soliderSpecId] = id;
                answer[isHero ? ParamId.userHeroes : ParamId.userMinions] = unit.DeepClone();
                return answer;
            }
        }

        static JObject Souls(JObject info, int classify)
        {
            JArray souls = Array(info, ParamId.userSouls);
            var soul = (JObject)souls.FirstOrDefault(x => (int)x[ParamId.heroClassify] == classify);
            if (soul == null) souls.Add(soul = new JObject { [ParamId.heroClassify] = classify, [ParamId.amount] = 0 });
            return soul;
        }

        /// <summary>A deleted hero leaves as many souls of its classify as its level.</summary>
        static JObject DeleteHero(Account a, JObject hero)
        {
            JObject soul = Souls(a.Info, (int)hero[ParamId.soldierSpec]["classify"]);
            soul[ParamId.amount] = (int)soul[ParamId.amount] + (int)hero[ParamId.level];
            hero.Remove();
            return new JObject { [ParamId.heroId] = hero[ParamId.heroId], [ParamId.userSouls] = soul.DeepClone() };
        }

        /// <summary>A stats reset costs Const.REST_COST souls of the hero's classify and gives the hero its spec's bonus again.</summary>
        static JObject ResetHeroStats(Account a, JObject hero)
        {
            JObject soul = Souls(a.Info, (int)hero[ParamId.soldierSpec]["classify"]);
            if ((int)soul[ParamId.amount] < Const.REST_COST) return Error("Error.NotEnoughSoul");
            soul[ParamId.amount] = (int)soul[ParamId.amount] - Const.REST_COST;
            hero[ParamId.bonusStats] = SpecBonus((int)hero[ParamId.heroType]);
            return new JObject { [ParamId.userSouls] = soul.DeepClone(), [ParamId.userHeroes] = hero.DeepClone() };
        }

        static JArray Skills(JObject hero) { return JArray.Parse((string)hero[ParamId.skillUpgrades]); }

        /// <summary>Every skill back to level 0, its points back to the hero.</summary>
        static JObject ResetHeroSkills(Account a, JObject hero)
        {
            JArray skills = Skills(hero);
            int points = skills.Sum(x => (int)x["level"]);
            foreach (JToken x in skills) x["level"] = 0;
            hero[ParamId.skillUpgrades] = skills.ToString(Newtonsoft.Json.Formatting.None);
            hero[ParamId.skillPoints] = (int)hero[ParamId.skillPoints] + points;
            return new JObject { [ParamId.userHeroes] = hero.DeepClone() };
        }

        /// <summary>A skill point buys a skill one level, up to 3.</summary>
        static JObject UpgradeHeroSkill(JObject hero, int skillType)
        {
            JArray skills = Skills(hero);
            JToken skill = skills.FirstOrDefault(x => (int)x["skill"] == skillType);
            if (skill == null || (int)skill["level"] >= 3) return Error("Error.CannotUpgrade");
            if ((int)hero[ParamId.skillPoints] <= 0) return Error("Error.NotEnoughSkillPoint");
            skill["level"] = (int)skill["level"] + 1;
            hero[ParamId.skillUpgrades] = skills.ToString(Newtonsoft.Json.Formatting.None);
            hero[ParamId.skillPoints] = (int)hero[ParamId.skillPoints] - 1;
            return new JObject { [ParamId.heroId] = hero[ParamId.heroId], [ParamId.skillPoints] = hero[ParamId.skillPoints], [ParamId.skillUpgrades] = hero[ParamId.skillUpgrades] };
        }

        static JObject RenameHero(JObject hero, string name)
        {
            if (string.IsNullOrEmpty(name)) return Error("Error.InvalidName");
            hero[ParamId.name] = name;
            return new JObject { [ParamId.heroId] = hero[ParamId.heroId], [ParamId.name] = name };
        }

        /// <summary>
        /// The upgrades of each tower type, in the order the player buys them. An upgrade type may serve
        /// several tower types; its level is one for all of them.
        /// </summary>
        static List<KeyValuePair<JObject, JArray>> TowerUpgrades(JObject info)
        {
            return Array(info, ParamId.userTowerUpgrades).Cast<JObject>()
                .Select(t => new KeyValuePair<JObject, JArray>(t, JArray.Parse((string)t[ParamId.towerUpgrades]))).ToList();
        }

        static JObject TowerUpgradesAnswer(JObject info, List<KeyValuePair<JObject, JArray>> lists)
        {
            foreach (var t in lists) t.Key[ParamId.towerUpgrades] = t.Value.ToString(Newtonsoft.Json.Formatting.None);
            return new JObject { [ParamId.userTowerUpgrades] = info[ParamId.userTowerUpgrades].DeepClone(), [ParamId.campaignStars] = info[ParamId.campaignStars] };
        }

        /// <summary>One level more for its cost in stars, below its max and once the upgrade before it in a tower's list has a level.</summary>
        static JObject UpgradeTower(Account a, int upgradeType)
        {
            lock (a)
            {
                var lists = TowerUpgrades(a.Info);
                var entries = lists.SelectMany(t => t.Value.Select((u, i) => new { u, open = i == 0 || (int)t.Value[i - 1]["level"] > 0 }))
                    .Where(x => (int)x.u["upgradeType"] == upgradeType).ToList();
                if (entries.Count == 0 || !entries.Any(x => x.open) || (int)entries[0].u["level"] >= (int)entries[0].u["maxLevel"]) return Error("Error.CannotUpgrade");
                int cost = (int)entries[0].u["cost"], stars = (int)a.Info[ParamId.campaignStars];
                if (stars < cost) return Error("Error.NotEnoughStar");
                a.Info[ParamId.campaignStars] = stars - cost;
                foreach (var x in entries) x.u["level"] = (int)x.u["level"] + 1;
                return TowerUpgradesAnswer(a.Info, lists);
            }
        }

        /// <summary>Every upgrade back to level 0; the stars they cost come back.</summary>
        static JObject ResetTowerUpgrades(Account a)
        {
            lock (a)
            {
                var lists = TowerUpgrades(a.Info);
                var all = lists.SelectMany(t => t.Value).ToList();
                int refund = all.GroupBy(u => (int)u["upgradeType"]).Sum(g => (int)g.First()["level"] * (int)g.First()["cost"]);
                foreach (JToken u in all) u["level"] = 0;
                a.Info[ParamId.campaignStars] = (int)a.Info[ParamId.campaignStars] + refund;
                return TowerUpgradesAnswer(a.Info, lists);
            }
        }

        /// <summary>A new name, unless another player has it.</summary>
        JObject ChangeUserName(Account a, string name)
        {
            if (string.IsNullOrEmpty(name)) return Error("Error.InvalidName");
            Account other = accounts.ByName(name);
            if (other != null && other != a) return Error("Error.NameTaken");
            lock (a)
            {
                a.Name = name;
                a.Info[ParamId.username] = name;
            }
            return new JObject { [ParamId.username] = name };
        }

        /// <summary>Today's free gems of the player: a new day gives the timed gems again and counts PvP wins from then.</summary>
        FreeGems FreeGemsOf(Account a)
        {
            FreeGems f;
            lock (freeGems)
            {
                int wins = (int)a.Info[ParamId.pvpWin];
                if (!freeGems.TryGetValue(a.Id, out f) || f.Day != DateTime.UtcNow.Date)
                    freeGems[a.Id] = f = new FreeGems { Day = DateTime.UtcNow.Date, WinsBefore = wins, Remain = (int)shopData["freeGems"]["perDay"] };
            }
            return f;
        }

        JObject FreeGemInfo(Account a)
        {
            FreeGems f = FreeGemsOf(a);
            JToken c = shopData["freeGems"];
            return new JObject
            {
                [ParamId.firstPvPReward] = c["firstPvpReward"], [ParamId.freeRewardAfterTime] = c["afterTimeReward"],
                [ParamId.firstPvP] = !f.FirstPvpTaken && (int)a.Info[ParamId.pvpWin] > f.WinsBefore,
                [ParamId.remain] = f.Remain, [ParamId.duration] = (int)Math.Max(0, (f.NextAt - DateTime.UtcNow).TotalMilliseconds)
            };
        }

        /// <summary>The reward of the day's first PvP win, once a day.</summary>
        JObject CollectFirstPvpReward(Account a)
        {
            FreeGems f = FreeGemsOf(a);
            lock (a)
            {
                if (f.FirstPvpTaken || (int)a.Info[ParamId.pvpWin] <= f.WinsBefore) return Error("Error.NoFirstPvpWin");
                f.FirstPvpTaken = true;
                int reward = (int)shopData["freeGems"]["firstPvpReward"];
                a.Info[ParamId.userGems] = (int)a.Info[ParamId.userGems] + reward;
                return new JObject { [ParamId.userGems] = a.Info[ParamId.userGems], [ParamId.firstPvPReward] = reward };
            }
        }

        /// <summary>A few gems, perDay times a day, intervalMinutes apart.</summary>
        JObject CollectFreeGems(Account a)
        {
            FreeGems f = FreeGemsOf(a);
            JToken c = shopData["freeGems"];
            lock (a)
            {
                if (f.Remain <= 0 || f.NextAt > DateTime.UtcNow) return Error("Error.FreeGemsNotReady");
                f.Remain--;
                f.NextAt = DateTime.UtcNow.AddMinutes((double)c["intervalMinutes"]);
                int reward = (int)c["afterTimeReward"];
                a.Info[ParamId.userGems] = (int)a.Info[ParamId.userGems] + reward;
                return new JObject
                {
                    [ParamId.userGems] = a.Info[ParamId.userGems], [ParamId.freeRewardAfterTime] = reward,
                    [ParamId.remain] = f.Remain, [ParamId.duration] = (int)TimeSpan.FromMinutes((double)c["intervalMinutes"]).TotalMilliseconds
                };
            }
        }
    }
}
