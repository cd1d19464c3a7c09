/*
 * Runs the campaign battle of chapter 1 level 1 through a fresh CampaignWorld in each test. Each
 * test issues player actions through the adapter: build, upgrade, sell, call a wave, throw an
 * item, learn a skill or move the hero. It then advances the frame loop with Run or RunUntil and
 * checks coins, lives, towers and enemy state. Every test disposes its world in a using block,
 * because the worlds share global engine and ShareData state.
 */
using System.Linq;
using tdpvp.entity;
using tdpvp.entity.solider;
using tdpvp.manager.solider;
using tdpvp.skill;
using TowerDefense.Data;
using Xunit;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// The campaign battle of chapter 1 level 1 (stubs/Server/Data/map_1_1.json): 300 coins,
/// 20 lives, a road of three lanes from x 0 to 20 along y 5, build points (4, 6.5), (8, 3.5),
/// (12, 6.5), (16, 3.5) and three waves (3 grunts; 4 grunts and 2 bats; a boss).
/// </summary>
public class BattleTests
{
    [Fact]
    public void A_tower_is_built_where_asked_for_its_price_and_refused_without_gold()
    {
        using (var world = new CampaignWorld())
        {
            // A point a little off the build point (4, 6.5) still builds there, as the asserted
            // "1@4,6.5" shows.
            world.Adapter.BuildTower(1, new Vector3(4.05f, 6.45f));
            world.Adapter.BuildTower(4, new Vector3(8, 3.5f));
            // This second type 4 tower is not built, since only 300 - 70 - 125 = 105 coins are
            // left by then.
            world.Adapter.BuildTower(4, new Vector3(12, 6.5f));
            // (10, 10) is no build point, so this build is refused and nothing is charged for it.
            world.Adapter.BuildTower(3, new Vector3(10, 10));

            Assert.Equal(300 - 70 - 125, world.Me.getCoin());
            // Type 9 is left out of the list because it is the gold mine the player starts with.
            var towers = world.Me.getAllTower().Where(t => t.type != 9).Select(t => t.type + "@" + t.getPosition().x + "," + t.getPosition().y);
            Assert.Equal(new[] { "1@4,6.5", "4@8,3.5" }, towers);
        }
    }

    [Fact]
    public void A_wave_called_early_pays_coins_walks_the_road_and_costs_lives_at_its_end()
    {
        using (var world = new CampaignWorld())
        {
            world.Adapter.StartWave();
            // 5 s left of the wave's delay: round(2.5 / 70.5 * 1000).
            Assert.Equal(300 + 35, world.Me.getCoin());

            // One second is about ten frames; the first grunt must appear within them.
            Assert.True(world.RunUntil(() => world.Enemies.Any(), 1));
            BaseSolider grunt = world.Enemies.First();
            // Fifty frames are five seconds of walking, which should take the grunt to x 4 to 5.2.
            world.Run(50);
            Assert.InRange(grunt.getPosition().x, 4f, 5.2f);
            // The grunt walks on one of the three lanes, at y 5 or 0.4 to either side.
            Assert.Contains(grunt.getPosition().y, new[] { 4.6f, 5f, 5.4f });

            // The three grunts of the first wave each take one life at the road's end: 20 - 3 =
            // 17.
            Assert.True(world.RunUntil(() => world.Me.getHp() == 17, 30));
        }
    }

    [Fact]
    public void A_tower_kills_an_enemy_and_the_player_earns_its_coin()
    {
        using (var world = new CampaignWorld())
        {
            // Without the gold mine only kills pay.
            world.Adapter.SellTower(world.Tower(9).id);
            world.Adapter.BuildTower(1, new Vector3(4, 6.5f));
            world.Adapter.StartWave();
            int coin = world.Me.getCoin();

            Assert.True(world.RunUntil(() => world.Enemies.Any(e => e.isDied()), 15));
            // One kill pays 10 coins.
            Assert.Equal(coin + 10, world.Me.getCoin());
            // The tower stops the grunt before it reaches the end, so no life is lost.
            Assert.Equal(20, world.Me.getHp());
        }
    }

    [Fact]
    public void A_tower_upgrades_for_the_next_level_price_and_sold_frees_its_spot()
    {
        using (var world = new CampaignWorld())
        {
            world.Adapter.BuildTower(2, new Vector3(4, 6.5f));
            BaseTower barrack = world.Tower(2);
            world.Run(2);
            // Two frames are enough for the barrack to put out its three soldiers.
            Assert.Equal(3, barrack.getAliveSoliders().Count);

            world.Adapter.UpgradeTower(barrack.id, 2, 1);
            world.Adapter.UpgradeTower(barrack.id, 3, 1);
            // The 110 coins for the two upgrades come on top of the barrack's 70.
            Assert.Equal(300 - 70 - 110, world.Me.getCoin());
            Assert.Equal(202, barrack.getTowerSpec().towerSpecId);
            // The upgrade also swaps the spec of the living soldiers, not only that of the tower.
            Assert.All(barrack.getAliveSoliders(), s => Assert.Equal(2002, s.getSoliderSpecification().soliderSpecId));

            world.Adapter.SellTower(barrack.id);
            // Selling the barrack removes its soldiers.
            Assert.Empty(barrack.getAliveSoliders());
            world.Adapter.BuildTower(1, new Vector3(4, 6.5f));
            // Tower skips disabled towers, so this finds the new archer on the freed spot.
            Assert.NotNull(world.Tower(1));
        }
    }

    [Fact]
    public void Dynamite_blasts_the_enemies_near_where_it_is_thrown_once_per_item()
    {
        // The player holds one dynamite, item type 5 with quantity 1.
        using (var world = new CampaignWorld(items: new[] { 5, 1 }))
        {
            world.Adapter.StartWave();
            Assert.True(world.RunUntil(() => world.Enemies.Count() == 2, 5));
            BaseSolider first = world.Enemies.First(), second = world.Enemies.Last();

            world.Adapter.UseItem(5, new Vector3(first.getPosition().x, first.getPosition().y));
            // The second throw finds no dynamite left and does nothing, so the second enemy lives.
            world.Adapter.UseItem(5, new Vector3(second.getPosition().x, second.getPosition().y));

            Assert.True(first.isDied());
            Assert.False(second.isDied());
            Assert.Equal(0, ShareData.MyUserInfo.ListSkillItem[0].quantity);
        }
    }

    [Fact]
    public void A_learned_tower_skill_costs_its_price_and_its_arrow_stuns()
    {
        using (var world = new CampaignWorld(coin: 1000))
        {
            world.Adapter.BuildTower(1, new Vector3(4, 6.5f));
            BaseTower archer = world.Tower(1);
            world.Adapter.UpgradeTower(archer.id, 2, 1);
            world.Adapter.UpgradeTower(archer.id, 3, 1);
            // Upgrading the archer alone does not enable SlumberArrow; the skill has to be
            // learned.
            Assert.False(archer.getSkill("SlumberArrow").isEnabled());

            int coin = world.Me.getCoin();
            world.Adapter.UpgradeSkillTower(archer.id, "SlumberArrow");
            Assert.Equal(coin - 150, world.Me.getCoin());

            world.Adapter.StartWave();
            // With the skill learned, the archer's arrows stun an enemy within ten seconds.
            Assert.True(world.RunUntil(() => world.Enemies.Any(e => e.haveAffect(Affecting.AFFECT_STUN)), 10));
        }
    }

    [Fact]
    public void The_campaign_ends_once_every_wave_is_gone_with_the_lives_left()
    {
        using (var world = new CampaignWorld())
        {
            // With no towers built, every wave reaches the road's end before the battle ends.
            Assert.True(world.RunUntil(() => world.Battle.isEndedGame(), 120));
            // One more frame lets the ended battle turn its component off.
            world.Run(1);

            // 7 grunts and 2 bats of 1 life and the boss of 5 got through; the player still won.
            Assert.Equal(20 - 14, world.Me.getHp());
            Assert.False(world.Battle.enabled);
        }
    }

    [Fact]
    public void The_boss_shield_halves_magic_damage_while_armor_only_softens_physical_hits()
    {
        using (var world = new CampaignWorld())
        {
            world.Adapter.BuildTower(1, new Vector3(4, 6.5f));
            world.Adapter.BuildTower(3, new Vector3(8, 3.5f));
            Player npc = world.Battle.getOpponentPlayer(CampaignWorld.PlayerId);
            // Spec 1003 at level 0 is the boss, which the NPC creates directly, so no wave is
            // needed; it has 300 hp.
            BaseSolider boss = npc.createSolider(SoliderSpecificationManager.instance.getSpec(1003, 0), 0);

            // A hit of 20 from tower type 3 counts as magic, and the boss's shield halves it to
            // 10.
            boss.beingAttacked(20, 20, world.Tower(3));
            Assert.Equal(300 - 10, boss.getHp());
            // Armor 10 takes 20 * 0.12 / 1.1 off, and the rest is truncated.
            boss.beingAttacked(20, 20, world.Tower(1));
            Assert.Equal(290 - 17, boss.getHp());
        }
    }

    [Fact]
    public void The_hero_walks_where_sent_and_his_courage_strengthens_the_soldiers_near_him()
    {
        using (var world = new CampaignWorld(withHero: true))
        {
            BaseHeroSolider hero = world.Me.getHero();
            // Armor 10, 1 for his level and 5 of his blessed armor.
            Assert.Equal(16, hero.getArmor());

            world.Adapter.BuildTower(2, new Vector3(12, 6.5f));
            world.Adapter.MoveHero(hero.id, new Vector3(12, 5));
            // The hero must stand exactly on (12, 5) within five seconds.
            Assert.True(world.RunUntil(() => hero.getPosition().x == 12 && hero.getPosition().y == 5, 5));

            BaseSolider soldier = world.Tower(2).getAliveSoliders()[0];
            int heroDamage = hero.getMaxAttackDamage();
            // The barrack soldier at (12, 6.5) is near the hero, so Courage lifts its damage from
            // 6 to 7.
            Assert.True(world.RunUntil(() => soldier.getMaxAttackDamage() > 6, 9));
            Assert.Equal(7, soldier.getMaxAttackDamage());
            // Courage strengthens the soldiers around the hero but not the hero himself.
            Assert.Equal(heroDamage, hero.getMaxAttackDamage());
        }
    }
}
