using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using tdpvp.util;
using TowerDefence.Network;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;
using Xunit;

/// <summary>
/// A level chosen on the campaign map, its battle in the Campaign scene through the
/// adapter and the views, the end dialog and the stars kept in the player's map info.
/// </summary>
public class MapAndCampaignTests : IDisposable
{
    /// <summary>The adapter the scene made, recording the end of the game that the battle hands on.</summary>
    class RecordingAdapter : CampaignGameAdapter
    {
        public ISFSObject End;

        public override void EndGame(ISFSObject data)
        {
            End = data;
            base.EndGame(data);
        }
    }

    /// <summary>
    /// The battle hands each message straight to the network handler (Sender.send), so a view that
    /// throws for lack of scene structure (the setting button's position children, a tower's
    /// soldier renderer, the action button's collider) would throw into the battle itself. The same
    /// messages reach the same handler here, and such an exception is logged as the engine logs a
    /// handler's.
    /// </summary>
    public MapAndCampaignTests()
    {
        Sender.Deliver = data =>
        {
            var evt = new BaseEvent(string.Empty, new Hashtable { { "cmd", data.cmdName() }, { "params", data.param() } });
            try { MyNetworkHandler.Instance.OnExtensionResponse(evt); }
            catch (Exception e) { Debug.LogException(e); }
        };
    }

    public void Dispose()
    {
        Sender.Deliver = null;
    }

    /// <summary>Main → Map → level 1 of chapter 1 → Campaign, as a guest.</summary>
    static void StartLevel(GameWorld world)
    {
        world.LogInAsGuest();
        world.Click("CampaignBtn");
        Assert.True(world.Reach("Map"));
        world.Frames(2);
        // The level buttons are children of the chapter groups that MapPanel.Start walks, which a
        // placeholder group lacks: their handler is driven as a click would call it. Its card then
        // stops at the hero panel's item buttons (logged, as the engine logs a click's exception),
        // before it keeps the level for the battle button, whose handler is called with it.
        try { typeof(MapPanel).GetMethod("OnSelectMap", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(MapScene.Instance.MapPanel, new object[] { 1, 1 }); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        MapScene.Instance.MapDescriptionPanel.StartCampaign(1, 1);
        Assert.True(world.Reach("Campaign"));
        Assert.True(world.RunUntil(() => ShareData.MyData != null));
    }

    /// <summary>Frames of a tenth of a second, keeping pace with the servers, until the condition holds.</summary>
    static bool Play(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 10 && !condition(); i++)
        {
            FrameLoop.Frame(0.1f);
            System.Threading.Thread.Sleep(1);
        }
        return condition();
    }

    [Fact]
    public void A_level_chosen_on_the_map_starts_a_battle_on_that_levels_map()
    {
        using (var world = new GameWorld())
        {
            StartLevel(world);

            var map = CampaignScene.Instance.batleExtension.getMapInfo();
            Assert.Equal(new[] { 1, 1 }, new[] { map.mapChapter, map.mapLevel });
            Assert.Equal(new[] { 1, 1 }, new[] { ShareData.PlayingChapter, ShareData.PlayingLevel });
            // The terrain points and the gold mine of the map, where the battle has them.
            var terrains = UnityEngine.Object.FindObjectsOfType<TWTerrain>().Select(t => t.transform.position.x + "," + t.transform.position.y);
            Assert.Equal(new[] { "4,6.5", "8,3.5", "12,6.5", "16,3.5" }, terrains.OrderBy(p => float.Parse(p.Split(',')[0])));
            Assert.Equal(300, ShareData.MyData.Coin);
            Assert.Equal(new Vector3(2, 8.5f, 0), UnityEngine.Object.FindObjectOfType<GoldMine>().transform.position);
        }
    }

    [Fact]
    public void A_tower_built_with_clicks_fights_the_waves_until_the_end_dialog_shows_the_battles_stars_kept_in_the_map_info()
    {
        using (var world = new GameWorld())
        {
            StartLevel(world);
            var adapter = new RecordingAdapter();
            CampaignScene.Instance.gameAdapter = adapter;

            world.Click("Terrain(Clone)");
            // The panel's icons are wired on its first frame; a first tap selects, a second builds.
            world.Frames(1);
            world.Click("ArcherIcon");
            world.Click("ArcherIcon");
            // The view stands on its terrain; its SetLevel then stops at the soldier's renderer, which a
            // placeholder TowerSoldier lacks, so the scene's tower list never gets it.
            ArcherTower tower = UnityEngine.Object.FindObjectOfType<ArcherTower>();
            Assert.Equal(1, tower.TowerData.Type);
            Assert.Equal(tower.MyTerrain.transform.position + new Vector3(0, -0.15f, 0), tower.transform.position);
            Assert.True(world.RunUntil(() => ShareData.MyData.Coin == 300 - 70, 10));

            // The wave's mark calls it early; its enemies come as views.
            Assert.True(world.RunUntil(() => world.Find("SpawnMark(Clone)") != null));
            world.Click("SpawnMark(Clone)");
            Assert.True(Play(() => CampaignScene.Instance.ListSoldier.ContainsKey(tdpvp.entity.NPC.NPC_PLAYER_ID), 5));

            Assert.True(Play(() => UnityEngine.Object.FindObjectOfType<EndgameDialog>() != null, 200));
            ISFSObject result = adapter.End.GetSFSObject("1");
            int stars = result.GetInt(ParamId.battleStar);
            Assert.InRange(stars, 1, 3);
            // The star toggles are children of starGroup, which a placeholder lacks; the lives and
            // exp labels show the result handed to SetCampaignData.
            var dialog = UnityEngine.Object.FindObjectOfType<EndgameDialog>();
            Assert.Equal("victory_text", dialog.victoryText.spriteName);
            Assert.Equal("Lives: " + result.GetInt(ParamId.hp) + "/20", dialog.livesLbl.text);
            // The server's answer to COMPLETE_CAMPAIGN: ten exp a star, and the stars in the map info.
            Assert.Equal("+" + 10 * stars, dialog.addExpLbl.text);
            Assert.Equal(stars, ShareData.MyUserInfo.ListMapData[0].Single(m => m.mapLevel == 1).stars);
            JObject account = world.Accounts.All().Single(a => a.Token == ShareData.Token).Info;
            Assert.Equal(stars, (int)account["userMaps"][0]["campaignStars"]);

            world.Click("ContinueBtn");
            Assert.True(world.Reach("Map"));
        }
    }

    [Fact]
    public void A_surrendered_level_shows_the_loss_dialog_keeps_no_stars_and_its_retry_starts_it_again()
    {
        using (var world = new GameWorld())
        {
            StartLevel(world);
            CampaignScene.Instance.gameAdapter.Surrender();

            Assert.True(Play(() => world.Find("RetryBtn") != null, 5));
            Assert.Equal("gameover_text", UnityEngine.Object.FindObjectOfType<EndgameDialog>().victoryText.spriteName);
            Play(() => false, 2);
            Assert.Empty(ShareData.MyUserInfo.ListMapData[0]);
            Assert.Empty((JArray)world.Accounts.All().Single(a => a.Token == ShareData.Token).Info["userMaps"]);

            UnityEngine.Object battle = CampaignScene.Instance;
            world.Click("RetryBtn");
            Assert.True(world.RunUntil(() => CampaignScene.Instance != null && CampaignScene.Instance != battle && ShareData.MyData.HP == 20));
        }
    }
}
