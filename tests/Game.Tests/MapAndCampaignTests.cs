using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Sfs2X.Entities.Data;
using TowerDefence.Network;
using TowerDefense.Data;
using TowerDefense.Unit;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 4 and 5: a level chosen on the campaign map, its battle in the Campaign scene through the
/// adapter and the views, the end dialog and the stars kept on the map.
/// </summary>
public class MapAndCampaignTests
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

    /// <summary>Main → Map → level 1 of chapter 1 → Campaign, as a guest.</summary>
    static void StartLevel(GameWorld world)
    {
        world.LogInAsGuest();
        world.Click("CampaignBtn");
        Assert.True(world.Reach("Map"));
        Assert.True(world.RunUntil(() => world.Find("C1_Lv1") != null && world.Find("C1_Lv1").GetComponent<UIButton>().onClick.Count > 0));
        world.Click("C1_Lv1");
        world.Click("BattleBtn");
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

    static int LitStars(Transform group)
    {
        return Enumerable.Range(0, group.childCount).Count(i => group.GetChild(i).GetComponent<UIToggle>().value);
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
    public void A_tower_built_with_clicks_fights_the_waves_until_the_end_dialog_shows_the_battles_stars_kept_on_the_map()
    {
        using (var world = new GameWorld())
        {
            StartLevel(world);
            var adapter = new RecordingAdapter();
            CampaignScene.Instance.gameAdapter = adapter;

            world.Click("Terrain(Clone)");
            // The panel's icons are wired on its first frame.
            world.Frames(1);
            world.Click("ArcherIcon");
            world.Click("ArcherIcon");
            ArcherTower tower = UnityEngine.Object.FindObjectOfType<ArcherTower>();
            Assert.NotNull(tower);
            Assert.True(world.RunUntil(() => ShareData.MyData.Coin == 300 - 70, 10));
            Assert.Same(tower, CampaignScene.Instance.GetTower(tower.TowerData.Id));

            // The wave's mark calls it early; its enemies come as views.
            Assert.True(world.RunUntil(() => world.Find("SpawnMark(Clone)") != null));
            world.Click("SpawnMark(Clone)");
            Assert.True(Play(() => CampaignScene.Instance.ListSoldier.ContainsKey(tdpvp.entity.NPC.NPC_PLAYER_ID), 5));

            Assert.True(Play(() => world.Find("Star1") != null && world.Find("ContinueBtn") != null, 200));
            Play(() => false, 3);
            int stars = adapter.End.GetSFSObject("1").GetInt(ParamId.battleStar);
            Assert.InRange(stars, 1, 3);
            var dialog = UnityEngine.Object.FindObjectOfType<EndgameDialog>();
            Assert.Equal(stars, LitStars(dialog.starGroup));
            Assert.Equal(stars, ShareData.MyUserInfo.ListMapData[0].Single(m => m.mapLevel == 1).stars);
            JObject account = world.Accounts.All().Single(a => a.Token == ShareData.Token).Info;
            Assert.Equal(stars, (int)account["userMaps"][0]["campaignStars"]);

            world.Click("ContinueBtn");
            Assert.True(world.Reach("Map"));
            Assert.True(world.RunUntil(() => world.Find("MapFlagStarsPrefab(Clone)") != null));
            Assert.Equal(stars, LitStars(world.Find("MapFlagStarsPrefab(Clone)").transform));
            Assert.True(world.Find("C1_Lv2").GetComponent<UIButton>().isEnabled);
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
