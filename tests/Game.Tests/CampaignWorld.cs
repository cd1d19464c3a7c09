using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using tdpvp;
using tdpvp.entity;
using tdpvp.manager.map;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;

/// <summary>
/// The world of the campaign battle tests: a fresh engine, the game tables of stubs/Server/Data
/// loaded as LoginScene.OnGetUserInfo loads them, a player logged in to the game server stand-in,
/// and the battle of chapter 1 level 1 on a GameObject, as CampaignGameAdapter.StartGame adds it.
/// </summary>
sealed class CampaignWorld : IDisposable
{
    /// <summary>
    /// This is the id the game server seats the login as, and the id Me looks up in the battle.
    /// </summary>
    public const int PlayerId = 1;
    public const int HeroId = 9;
    /// <summary>
    /// Frame is seconds per frame, so RunUntil(condition, 5) runs up to about 50 frames.
    /// </summary>
    public const float Frame = 0.1f;

    public readonly CampaignGameAdapter Adapter = new CampaignGameAdapter();
    /// <summary>
    /// The server is created on port 0; LogIn connects to whatever port server.Port reports once
    /// the server has started.
    /// </summary>
    readonly Servers.GameServer server = new Servers.GameServer(new Servers.Accounts(), 0);
    public BattleCampaignExtension Battle;

    /// <summary>
    /// The items are (type, quantity) pairs; withHero gives the player hero 9 (type 70).
    /// </summary>
    public CampaignWorld(int coin = -1, bool withHero = false, params int[] items)
    {
        // The reset comes first, so that objects and scenes of an earlier world are gone before
        // anything new is made.
        FrameLoop.Reset();
        // A fresh temporary folder stops data saved by one test from reaching the next.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "campaign-tests-" + Guid.NewGuid().ToString("N"));
        // The handler keeps the connector of its first use, and the reset ended that one.
        typeof(MyNetworkHandler).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        ShareData.ClearData();
        // Tables must be loaded before User runs, since it reads the hero's soldier spec from
        // SoliderSpecificationManager.
        LoadTables();
        LogIn();
        ShareData.MyUserInfo = new UserInfo(User(withHero, items));
        ShareData.HeroId = withHero ? HeroId : 0;
        ShareData.MyClass = 1;
        ShareData.GameMode = Const.GAME_MODE_CAMPAIGN;
        ShareData.mapInfo = JsonConvert.DeserializeObject<MapInfo>(File.ReadAllText(Path.Combine(Servers.ServerData.Folder, "map_1_1.json")));
        ShareData.mapInfo.parse();
        // A coin of -1, the default, keeps the map's own 300; the override is applied after parse.
        if (coin >= 0)
        {
            ShareData.mapInfo.coin = coin;
        }
        // CampaignGameAdapter reports some actions (an item used) through it.
        new GameObject("CampaignNetworkHandler").AddComponent<CampaignNetworkHandler>();
        // The battle is added only after ShareData holds the user, the hero and the map.
        Battle = new GameObject("Campaign").AddComponent<BattleCampaignExtension>();
        // The battle starts on its first frame.
        Run(1);
    }

    public Player Me { get { return Battle.getPlayer(PlayerId); } }

    public IEnumerable<BaseSolider> Enemies
    {
        // The query matches by player id only, so dead soldiers still in the iterator are listed;
        // the kill test depends on this.
        get { return Battle.getEntitiesIterator().OfType<BaseSolider>().Where(s => s.playerId == NPC.NPC_PLAYER_ID); }
    }

    public BaseTower Tower(int type)
    {
        // This returns the newest enabled tower of that type, skipping sold ones, or null when
        // there is none.
        return Me.getAllTower().LastOrDefault(t => t.type == type && t.isEnable());
    }

    public void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            FrameLoop.Frame(Frame);
        }
    }

    public bool RunUntil(Func<bool> condition, float seconds)
    {
        // The condition is checked before each frame and once more after the last, so a condition
        // already true runs no frames.
        for (int i = 0; i < seconds / Frame; i++)
        {
            if (condition())
            {
                return true;
            }
            FrameLoop.Frame(Frame);
        }
        // This final check catches a condition met on the very last frame.
        return condition();
    }

    public void Dispose()
    {
        // The client is disconnected first, then the server is stopped, and then the engine is
        // reset so the next world starts empty.
        NetworkConnector.Instance.Disconnect();
        server.Stop();
        FrameLoop.Reset();
    }

    /// <summary>
    /// Each table, as the game server sends it ({dbKey, dbData}), into its manager.
    /// </summary>
    static void LoadTables()
    {
        // tables.json maps each table key to its dbKey and the name of its data file.
        JObject tables = (JObject)Servers.ServerData.Load("tables.json")["tables"];
        var managers = new Dictionary<string, BaseManager>
        {
            { ParamId.towerTypeDB, tdpvp.manager.tower.TowerTypeManager.instance },
            { ParamId.itemDB, tdpvp.item.ItemTypeManager.instance },
            { ParamId.soliderTypeDB, tdpvp.manager.solider.SoliderTypeManager.instance },
            { ParamId.soliderStatsFB, tdpvp.manager.solider.SoliderStatsBonusManager.instance },
            { ParamId.soliderSpecDB, tdpvp.manager.solider.SoliderSpecificationManager.instance },
            { ParamId.towerStatsDB, tdpvp.manager.tower.TowerStatsBonusManager.instance },
            { ParamId.towerSpecDB, tdpvp.manager.tower.TowerSpecificationManager.instance },
            { ParamId.skillTypeDB, tdpvp.skill.SkillTypeManager.instance },
            { ParamId.upgradeTowerDB, tdpvp.manager.upgrade.UpgradeTypeManager.instance },
            { ParamId.upgradeTowerSpecDB, tdpvp.manager.upgrade.UpgradeTypeManager.instance },
            { ParamId.classTypeDB, tdpvp.manager.classtype.ClassTypeManager.instance },
            { ParamId.towerSoliderDB, tdpvp.manager.tower.TowerSolider.instance },
        };
        foreach (var entry in managers)
        {
            JToken table = tables[entry.Key];
            // Each manager is given the dbKey and the raw text of the file named by the table.
            entry.Value.SetDataFromJson((string)table["dbKey"], File.ReadAllText(Path.Combine(Servers.ServerData.Folder, (string)table["file"])));
        }
    }

    static ISFSObject User(bool withHero, int[] items)
    {
        ISFSObject user = new SFSObject();
        user.PutInt(ParamId.userId, 5);
        user.PutInt(ParamId.level, 1);
        ISFSArray userItems = new SFSArray();
        // Items are read as pairs, and an odd value at the end is dropped; for example, {5, 1}
        // gives one item of type 5 with quantity 1, and no items gives an empty array.
        for (int i = 0; i + 1 < items.Length; i += 2)
        {
            ISFSObject item = new SFSObject();
            item.PutInt(ParamId.itemType, items[i]);
            item.PutInt(ParamId.itemQuantity, items[i + 1]);
            userItems.AddSFSObject(item);
        }
        user.PutSFSArray(ParamId.userItems, userItems);
        ISFSArray heroes = new SFSArray();
        if (withHero)
        {
            ISFSObject hero = new SFSObject();
            hero.PutInt(ParamId.heroId, HeroId);
            hero.PutInt(ParamId.heroType, 70);
            hero.PutInt(ParamId.level, 1);
            hero.PutInt(ParamId.heroClass, 1);
            hero.PutUtfString(ParamId.bonusStats, "20,1,1,2,3");
            hero.PutUtfString(ParamId.skillUpgrades, "[{\"skill\":60,\"level\":1,\"name\":\"Courage\"},{\"skill\":61,\"level\":1,\"name\":\"BlessedArmor\"}]");
            // The hero carries the serialized spec of soldier type 70 at level 1.
            hero.PutSFSObject(ParamId.soldierSpec, tdpvp.manager.solider.SoliderSpecificationManager.instance.getSpec(70, 1).toSFSObject());
            heroes.AddSFSObject(hero);
        }
        user.PutSFSArray(ParamId.userHeroes, heroes);
        user.PutSFSObject(ParamId.freeItem, new SFSObject());
        return user;
    }

    /// <summary>
    /// As the player of stubs/Server/Data/accounts.json; the game server seats him as player 1.
    /// </summary>
    void LogIn()
    {
        server.Start();
        ShareData.Username = "tester";
        ShareData.Password = "secret";
        NetworkConnector.Instance.DefaultHost = "127.0.0.1";
        NetworkConnector.Instance.DefaultTcpPort = server.Port;
        NetworkConnector.Instance.Connect();
        // The login must set MySelf within 500 frames; otherwise the world fails with "no login".
        if (!FrameLoop.RunUntil(() => NetworkConnector.Instance.SfsServices.MySelf != null, 500))
        {
            throw new InvalidOperationException("no login");
        }
    }
}
