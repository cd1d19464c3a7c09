/*
 * Drives the game client through the shop tabs, hero training and summoning, tower upgrades, the
 * profile and the settings, checking each result both on the client's ShareData model and on the
 * server's account JSON. Tests log in as a guest or as the tester account, open dialogs through
 * Open, which waits until the dialog is on top and has run its Start, and then click buttons or
 * call MyNetworkHandler directly. Me finds the server account behind the current login, so client
 * values can be compared with what the server stored. Static state that a test changes, such as
 * the store's payment switch or the language, is put back before the test ends.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TowerDefence.Network;
using TowerDefense.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop and its tabs, the heroes, the tower upgrades, the profile and the settings,
/// from the Main scene's buttons through both servers.
/// </summary>
public class ShopAndHeroTests
{
    static Servers.Account Me(GameWorld world)
    {
        // A guest is found by session token; the tester, logged in by name, is looked up by name
        // when the token finds no account.
        return world.Accounts.ByToken(ShareData.Token) ?? world.Accounts.ByName(ShareData.Username);
    }

    /// <summary>Clicks a button that opens a dialog and waits until the dialog is on top and started.</summary>
    static T Open<T>(GameWorld world, string button) where T : BaseDialog
    {
        world.Click(button);
        // The loop waits for the dialog type, not just any dialog, so a dialog still on top from
        // an earlier click is not returned.
        Assert.True(world.RunUntil(() => DialogManager.Instance.GetTopDialog() is T));
        // Two frames let the dialog's Start fill its lists before the caller reads them.
        world.Frames(2);
        return (T)DialogManager.Instance.GetTopDialog();
    }

    static T[] Items<T>(Component holder) where T : Component
    {
        return holder.GetComponentsInChildren<T>();
    }

    static void Click(Component c)
    {
        // SendMessage runs the OnClick of whichever component on that object has one, as a real
        // click would.
        c.gameObject.SendMessage("OnClick");
    }

    /// <summary>The tester of Data/accounts.json (nine campaign stars), at the game server by name and password.</summary>
    static void LogInAsTester(GameWorld world, Action<JObject> before = null)
    {
        // The callback edits the account JSON before login, so the login data the client receives
        // already carries the change.
        if (before != null) before(world.Accounts.ByName("tester").Info);
        Assert.True(world.Reach("Login"));
        Assert.True(world.RunUntil(() => LoginScene.Instance.AccPlayBtn.onClick.Count > 0));
        LoginScene.Instance.UserNameLbl.text = "tester";
        LoginScene.Instance.PasswordLbl.text = "secret";
        world.Click("AccPlayBtn");
        Assert.True(world.Reach("Main"));
        world.Frames(2);
    }

    static void SetGems(GameWorld world, int gems)
    {
        Me(world).Info["userGems"] = gems;
        // The server value is changed first and the client is then asked to fetch it again; the
        // wait ends when both agree.
        MyNetworkHandler.Instance.UpdateGem();
        Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == gems));
    }

    // The shop.

    [Fact]
    public void AnItemIsBoughtWithGemsInTheShopsItemTab()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Open<ShopDialog>(world, "ShopBtn");
            ShopItemDialog shop = Open<ShopItemDialog>(world, "ItemShopBtn");
            ShopItemItem goldPlus = Items<ShopItemItem>(shop.ItemsHolder)[0];
            // The quantity shown after the item name goes from 2 to 3 with one purchase.
            Assert.Equal("GoldPlus: [00FF00]2", goldPlus.ItemName.text);
            Assert.Equal("10", goldPlus.PriceLbl.text);

            Click(goldPlus.BuyBtn);
            // 100 gems minus the price of 10 leaves 90, on the client and on the server.
            Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == 90));
            Assert.Equal("GoldPlus: [00FF00]3", goldPlus.ItemName.text);
            Assert.Equal(3, ShareData.MyUserInfo.GetItemByType(1).quantity);
            Assert.Equal(90, (int)Me(world).Info["userGems"]);
        }
    }

    [Fact]
    public void WithoutTheGemsAnItemIsRefusedAndTheGemShopOpens()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            // 5 gems are fewer than the item's price of 10.
            SetGems(world, 5);
            Open<ShopDialog>(world, "ShopBtn");
            ShopItemDialog shop = Open<ShopItemDialog>(world, "ItemShopBtn");
            Click(Items<ShopItemItem>(shop.ItemsHolder)[0].BuyBtn);

            // A refused purchase opens the gem shop on top.
            Assert.True(world.RunUntil(() => DialogManager.Instance.GetTopDialog() is ShopGemDialog));
            Assert.Equal("Error.NotEnoughGem", world.Toasts.Last());
            // Nothing is taken: the gems stay at 5 and the item count stays at 2.
            Assert.Equal(5, ShareData.MyUserInfo.gems);
            Assert.Equal(2, ShareData.MyUserInfo.GetItemByType(1).quantity);
            world.Frames(2);
            var gemShop = (ShopGemDialog)DialogManager.Instance.GetTopDialog();
            Assert.Equal(new[] { "100 gems", "600 gems" }, Items<ShopGemItem>(gemShop.GemsHolder).Select(g => g.RewardLbl.text));
            Assert.Equal("+54", Items<ShopGemItem>(gemShop.GemsHolder)[1].discountAmount.text);
        }
    }

    [Fact]
    public void AGemPackBoughtInTheStoreBringsItsGemsOnlyWhenPaid()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Open<ShopDialog>(world, "ShopBtn");
            ShopGemDialog shop = Open<ShopGemDialog>(world, "GemShopBtn");
            ShopGemItem pack = Items<ShopGemItem>(shop.GemsHolder)[0];

            // The store answers unpaid: the waiting panel goes and nothing is sent.
            Click(pack.BuyBtn);
            // Thirty frames give the unpaid purchase time to come back.
            world.Frames(30);
            Assert.False(DontDestroy.Instance.WatingPanel.gameObject.activeSelf);
            Assert.Equal(100, ShareData.MyUserInfo.gems);

            // Billing.Store.PayPurchases is static, so it is reset in finally to keep other tests
            // unpaid.
            Billing.Store.PayPurchases = true;
            try
            {
                Click(pack.BuyBtn);
                // A paid pack of 100 takes the guest from 100 gems to 200.
                Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == 200));
            }
            finally { Billing.Store.PayPurchases = false; }
            Assert.Equal("Toast.ThankForYourPurchase 100 gems", world.Toasts.Last());
            Assert.Equal(200, (int)Me(world).Info["userGems"]);
        }
    }

    [Fact]
    public void ACardTopUpTurnsTheCardsValueIntoGemsAndIsListedInTheHistory()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Open<ShopDialog>(world, "ShopBtn");
            ShopGemDialog shop = Open<ShopGemDialog>(world, "GemShopBtn");
            // Two card types are listed once the server answers.
            Assert.True(world.RunUntil(() => shop.CardTypesHolder.transform.childCount == 2));
            Assert.Equal("120", Items<CardTopupItem>(shop.CardValuesHolder).Single().valueLbl.text);
            world.Click("MOBI");

            shop.PinInput.value = "1234";
            shop.SerialInput.value = "9876543210";
            world.Click("TopupBtn");
            // A four-digit PIN is refused with an Invalid card toast and no gems.
            Assert.True(world.RunUntil(() => world.Toasts.Contains("Invalid card")));
            shop.PinInput.value = "123456789012";
            world.Click("TopupBtn");
            // A card worth 50,000 gives 50000 / 200 = 250 gems, so the total goes from 100 to 350.
            Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == 100 + 50000 / 200));
            Assert.Equal("Toast.ThankForYourPurchase 250 gems", world.Toasts.Last());

            world.Click("HistoryBtn");
            // The history is fetched when its tab opens, and the one top-up shows as one row.
            Assert.True(world.RunUntil(() => shop.HistoryHolder.transform.childCount == 1));
            TopupHistoryItem row = Items<TopupHistoryItem>(shop.HistoryHolder).Single();
            Assert.Equal(new[] { "50,000 VNĐ", "Mobifone 50k", "250" }, new[] { row.priceLbl.text, row.cardTypeLbl.text, row.totalGemLbl.text });
        }
    }

    [Fact]
    public void FreeGemsComeEverySoOftenAndForTheDaysFirstPvpWin()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            ShopFreeGemDialog free = Open<ShopFreeGemDialog>(world, "FreeDiamondBtn");
            // Three timed free collects remain and the first one is ready; the first-PvP reward is
            // off until a win is recorded.
            Assert.True(world.RunUntil(() => free.FreeGemRemainLbl.text == "3" && free.FreeGemBtn.isEnabled));
            Assert.False(free.FirstPvpBtn.isEnabled);

            world.Click("FreeGemBtn");
            // A timed collect gives 5 gems: 100 to 105.
            Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == 105));
            world.Frames(2);
            Assert.Equal("2", free.FreeGemRemainLbl.text);
            Assert.False(free.FreeGemBtn.isEnabled);
            // The next collect is locked, with a countdown that starts at 29 minutes.
            Assert.StartsWith("29:", free.FreeGemTimeLbl.text);
            // Asked again before its time, the server refuses.
            MyNetworkHandler.Instance.CollctFreeGemByTime();
            Assert.True(world.RunUntil(() => world.Toasts.Last() == "Error.FreeGemsNotReady"));

            // A PvP win today: its reward waits until collected, once.
            Me(world).Info["pvpWin"] = 1;
            free.Close();
            // The dialog is closed and the test waits until it is gone, so the reopen below builds
            // it fresh with the new data.
            Assert.True(world.RunUntil(() => DialogManager.Instance.GetDialog(DialogManager.DialogType.SHOP_FREE_GEM_DIALOG) == null));
            free = Open<ShopFreeGemDialog>(world, "FreeDiamondBtn");
            Assert.True(world.RunUntil(() => free.FirstPvpBtn.isEnabled));
            world.Click("FirstPvpBtn");
            // The win reward is 20 gems: 105 to 125, and it can be collected only once.
            Assert.True(world.RunUntil(() => ShareData.MyUserInfo.gems == 125));
            Assert.Equal("Toast.YouHaveReceived 20 gems", world.Toasts.Last());
            Assert.False(free.FirstPvpBtn.isEnabled);
        }
    }

    [Fact]
    public void ASoldierTrainsForItsNextLevelAndIsFinishedEarlyForGems()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Open<ShopDialog>(world, "ShopBtn");
            ShopSoldierDialog dialog = Open<ShopSoldierDialog>(world, "SoldierShopBtn");
            ShopSoldierItem bowman = Items<ShopSoldierItem>(dialog.SoldiersHolder).Single();
            Assert.Equal("Level 1", bowman.Level.text);

            world.Click("TrainBtn");
            // The second train button shows while training is under way.
            Assert.True(world.RunUntil(() => bowman.TrainBtns[1].gameObject.activeSelf));
            // Five minutes a level: ceil(0.1 * 5 / (150 + 0.5) * 1000) gems to finish now.
            Assert.Equal("4", bowman.BtnLbl.text);
            world.Click("FinishTrainBtn");
            Assert.True(world.RunUntil(() => bowman.Level.text == "Level 2"));
            // Finishing costs those 4 gems: 100 to 96, and the first button shows again for the
            // next level.
            Assert.Equal(96, ShareData.MyUserInfo.gems);
            Assert.True(bowman.TrainBtns[0].gameObject.activeSelf);
        }
    }

    // The heroes. The hero dialog opens, but its Start stops at the first avatar: the list's
    // toggle is on the avatar prefab beside its script, which the placeholder prefab lacks. So its
    // buttons get no handlers, and these tests make the calls its buttons would make.

    [Fact]
    public void AHeroTrainsForItsNextLevelAndIsFinishedEarlyForGems()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            SelectHeroDialog heroes = Open<SelectHeroDialog>(world, "HeroBtn");
            Assert.Single(Items<SelectHeroAvatar>(heroes.HeroesHolder));
            HeroInfoData jorah = ShareData.MyUserInfo.ListHeroInfo[0][0];

            // UpLevelBtn's call, then FastTrainBtn's.
            MyNetworkHandler.Instance.TrainHero(jorah.heroId);
            // training becomes 1 once the server accepts the start.
            Assert.True(world.RunUntil(() => jorah.training == 1));
            // Ten minutes a level: ceil(0.1 * 10 / (150 + 1) * 1000) gems to finish now.
            Assert.Equal(7, jorah.CalculateGemCost());
            MyNetworkHandler.Instance.FinishTrainHero(jorah.heroId);
            Assert.True(world.RunUntil(() => jorah.heroLevel == 2));
            // 100 gems minus 7 leaves 93; the level up gives the hero two skill points.
            Assert.Equal(93, ShareData.MyUserInfo.gems);
            Assert.Equal(2, jorah.skillPoints);
            Assert.Equal(2, (int)Me(world).Info["userHeroes"][0]["level"]);
        }
    }

    [Fact]
    public void TheFreeHeroPackSummonsAHeroAndAPaidPackNeedsItsGems()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            Open<ShopDialog>(world, "ShopBtn");
            ShopHeroDialog shop = Open<ShopHeroDialog>(world, "HeroShopBtn");
            // A pack without discount hides its discount label's parent, which here is the pack itself.
            ShopHeroItem[] packs = shop.ItemsHolder.GetComponentsInChildren<ShopHeroItem>(true);
            Assert.Equal(new[] { false, true }, packs.Select(p => p.PriceLbl.gameObject.activeSelf));

            Click(packs[0].BuyBtn);
            Assert.True(world.RunUntil(() => DialogManager.Instance.GetTopDialog() is SummonHeroDialog));
            var summon = (SummonHeroDialog)DialogManager.Instance.GetTopDialog();
            // The free pack summons one hero and shows it in the summon dialog.
            Assert.Equal("Hero70", Items<SummonHeroItem>(summon.HeroesHolder).Single().HeroNameLbl.text);
            Assert.Equal(2, ShareData.MyUserInfo.ListHeroInfo[0].Count);
            // The free pack costs no gems, and its timer to the next free open starts.
            Assert.Equal(100, ShareData.MyUserInfo.gems);
            Assert.True(ShareData.MyUserInfo.FreeItemInfo.GetTimeOpenRemain() > 0);

            // 30 gems are not enough for the paid pack.
            SetGems(world, 30);
            Click(packs[1].BuyBtn);
            Assert.True(world.RunUntil(() => DialogManager.Instance.GetTopDialog() is ShopGemDialog));
            Assert.Equal("Error.NotEnoughGem", world.Toasts.Last());
            // The server account still holds two heroes: nothing was added by the refused pack.
            Assert.Equal(2, ((JArray)Me(world).Info["userHeroes"]).Count);
        }
    }

    [Fact]
    public void AStatsResetCostsSoulsAndADeletedHeroLeavesThem()
    {
        using (var world = new GameWorld())
        {
            // The tester has a second hero, level 3, and ten souls.
            LogInAsTester(world, info =>
            {
                // The new hero is a deep copy of the first one, so editing its id and level leaves
                // the first hero unchanged.
                var second = (JObject)info["userHeroes"][0].DeepClone();
                second["hId"] = 2;
                second["level"] = 3;
                ((JArray)info["userHeroes"]).Add(second);
                info["userSouls"][0]["amount"] = 10;
            });
            HeroInfoData hero = ShareData.MyUserInfo.GetHeroInfoById(2);
            // Souls are kept per hero class, and this entry is the one the reset and the delete
            // change.
            HeroSoulInfo souls = ShareData.MyUserInfo.GetSoulInfo(hero.spec.classify);
            Assert.Equal(0, hero.heroBonus.hp);

            // ResetStatBtn's call, twice: the second has no souls left.
            MyNetworkHandler.Instance.ResetHeroStats(2);
            // The reset uses all 10 souls and sets a stat bonus.
            Assert.True(world.RunUntil(() => souls.amount == 0));
            Assert.NotEqual(0, hero.heroBonus.hp);
            MyNetworkHandler.Instance.ResetHeroStats(2);
            Assert.True(world.RunUntil(() => world.Toasts.Contains("Error.NotEnoughSoul")));

            // The confirm dialog's Okay call.
            MyNetworkHandler.Instance.DeleteHero(2);
            // Deleting the level-3 hero gives 3 souls back.
            Assert.True(world.RunUntil(() => souls.amount == 3));
            Assert.Null(ShareData.MyUserInfo.GetHeroInfoById(2));
            Assert.Equal(3, (int)Me(world).Info["userSouls"][0]["amount"]);
        }
    }

    [Fact]
    public void SkillPointsBuySkillLevelsAResetGivesThemBackAndAHeroIsRenamed()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            HeroInfoData jorah = ShareData.MyUserInfo.ListHeroInfo[0][0];
            // Skill 60 costs the hero's one skill point.
            MyNetworkHandler.Instance.UpgradeSkill(jorah.heroId, 60);
            Assert.True(world.RunUntil(() => jorah.SkillData[0].level == 1));
            Assert.Equal(0, jorah.skillPoints);
            // With no points left, skill 61 is refused by the server.
            MyNetworkHandler.Instance.UpgradeSkill(jorah.heroId, 61);
            Assert.True(world.RunUntil(() => world.Toasts.Count > 0));
            Assert.Equal("Error.NotEnoughSkillPoint", world.Toasts.Last());
            MyNetworkHandler.Instance.ResetHeroSkill(jorah.heroId);
            // The reset brings the skill back to level 0 and returns the point.
            Assert.True(world.RunUntil(() => jorah.SkillData[0].level == 0));
            Assert.Equal(1, jorah.skillPoints);

            // OnChangeHeroName's call; the answer goes to the open dialog's name label.
            SelectHeroDialog heroes = Open<SelectHeroDialog>(world, "HeroBtn");
            MyNetworkHandler.Instance.RenameHero(jorah.heroId, "Ser Jorah");
            // The renamed label is the open hero dialog's, so the dialog must be opened before the
            // call.
            Assert.True(world.RunUntil(() => heroes.HeroName.text == "Ser Jorah"));
            Assert.Equal("Ser Jorah", jorah.name);
            // The name is stored on the client model and on the server account alike.
            Assert.Equal("Ser Jorah", (string)Me(world).Info["userHeroes"][0]["name"]);
        }
    }

    // The tower upgrades.

    [Fact]
    public void ATowerUpgradeCostsStarsOpensTheNextOneAndAResetGivesThemBack()
    {
        using (var world = new GameWorld())
        {
            LogInAsTester(world);
            UpgradeTowerDialog dialog = Open<UpgradeTowerDialog>(world, "UpgradeBtn");
            UpgradeTowerItem[] archer = Items<UpgradeTowerItem>(dialog.UpgradesHolder);
            // The tester account has 9 stars to spend.
            Assert.Equal("9", dialog.StarLbl.text);
            Assert.Equal(new[] { "0/3", "0/3" }, archer.Select(i => i.LevelLbl.text));
            // The second opens once the first has a level.
            Assert.Equal(new[] { true, false }, archer.Select(i => i.UpgradeBtn.isEnabled));

            Click(archer[0].UpgradeBtn);
            Assert.True(world.RunUntil(() => dialog.StarLbl.text == "8"));
            // The rows are read again after the upgrade, since the answer rebuilds them.
            archer = Items<UpgradeTowerItem>(dialog.UpgradesHolder);
            Assert.Equal("1/3", archer[0].LevelLbl.text);
            Assert.True(archer[1].UpgradeBtn.isEnabled);
            // The first upgrade of tower group 1 is now at level 1 in the client model.
            Assert.Equal(1, ShareData.MyUserInfo.ListTowerUpgrade[1][0].level);
            // The mage tower shares that upgrade.
            world.Click("MageTab");
            Assert.Equal("1/3", Items<UpgradeTowerItem>(dialog.UpgradesHolder)[0].LevelLbl.text);

            world.Click("ResetBtn");
            // The reset returns the spent star: 8 back to 9, stored on the server as well.
            Assert.True(world.RunUntil(() => dialog.StarLbl.text == "9"));
            Assert.Equal("0/3", Items<UpgradeTowerItem>(dialog.UpgradesHolder)[0].LevelLbl.text);
            Assert.Equal(9, (int)Me(world).Info["campaignStars"]);
        }
    }

    [Fact]
    public void WithoutStarsATowerUpgradeIsRefused()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            UpgradeTowerDialog dialog = Open<UpgradeTowerDialog>(world, "UpgradeBtn");
            // A guest has no stars, so every upgrade button is off.
            Assert.All(Items<UpgradeTowerItem>(dialog.UpgradesHolder), i => Assert.False(i.UpgradeBtn.isEnabled));
            // Called straight through the handler, skipping the buttons, the server still refuses.
            MyNetworkHandler.Instance.UpgradeTower(1);
            Assert.True(world.RunUntil(() => world.Toasts.Count > 0));
            Assert.Equal("Error.NotEnoughStar", world.Toasts.Last());
            Assert.Equal(0, ShareData.MyUserInfo.ListTowerUpgrade[1][0].level);
        }
    }

    // The profile. Its Start stops at the name button, the name label's parent in the prefab
    // (here the dialog itself): the labels below it and the rename's input dialog are not reached.

    [Fact]
    public void ANewNameIsTakenOnlyWhenNoOtherPlayerHasIt()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            // The Main scene's avatar group, which no field references (added as LobbyTests adds the
            // gem button): the only way to see the name it shows.
            AvatarGroup avatar = new GameObject("AvatarGroup", typeof(UIButton)).AddComponent<AvatarGroup>();
            // One frame lets the avatar's Start fill in the name label.
            world.Frames(1);
            Assert.Equal(ShareData.Username, avatar.playerName.text);
            Open<MyProfileDialog>(world, "AvatarGroup");

            // The input dialog's call.
            MyNetworkHandler.Instance.ChangeUserName("Lionheart");
            Assert.True(world.RunUntil(() => avatar.playerName.text == "Lionheart"));
            Assert.Equal("Lionheart", Me(world).Name);
            MyNetworkHandler.Instance.ChangeUserName("tester");
            // The name of another account is refused, and the current name stays.
            Assert.True(world.RunUntil(() => world.Toasts.Contains("Error.NameTaken")));
            Assert.Equal("Lionheart", ShareData.Username);
        }
    }

    [Fact]
    public void LinkingFacebookLogsTheSameAccountInAgainWithFacebook()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            int userId = ShareData.MyUserInfo.userId;
            // The avatar group's call.
            DialogManager.Instance.ShowDialog(DialogManager.DialogType.PROFILE_DIALOG);
            world.Frames(2);
            world.Click("loginFbBtn");
            Assert.True(world.Reach("Login"));
            Assert.True(world.Reach("Main"));
            // The Facebook login returns to the same account, and that login type is remembered.
            Assert.Equal(userId, ShareData.MyUserInfo.userId);
            Assert.Equal((int)LoginType.Facebook, GameProgress.Instance.LastLoginType);
            Assert.Equal(2, Me(world).SocialType);
        }
    }

    // The settings.

    [Fact]
    public void MusicAndSoundOffAreKeptAcrossStartsAndMusicTurnsBackOn()
    {
        // The data folder of the first start is kept, so the later starts read the settings it
        // saved.
        string dataPath;
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            SettingGuestDialog settings = Open<SettingGuestDialog>(world, "settingBtn");
            Assert.True(settings.musicToggle.value);
            world.Click("musicToggle");
            world.Click("soundToggle");
            Assert.True(GameSetting.Instance.IsMusicMute && GameSetting.Instance.IsSfxMute);
            // The first audio source holds the music, and it mutes with the toggle.
            Assert.True(SoundManager.Instance.GetComponents<AudioSource>()[0].mute);
            dataPath = world.DataPath;
        }
        // A start that changes nothing keeps them too.
        using (var world = new GameWorld(dataPath))
        {
            Assert.True(world.Reach("Main"));
            world.Frames(2);
            // After a restart with the same data, the music is still muted without any click.
            Assert.True(SoundManager.Instance.GetComponents<AudioSource>()[0].mute);
        }
        using (var world = new GameWorld(dataPath))
        {
            Assert.True(world.Reach("Main"));
            SettingGuestDialog settings = Open<SettingGuestDialog>(world, "settingBtn");
            // Both toggles come back off from the saved settings.
            Assert.False(settings.musicToggle.value || settings.soundToggle.value);
            world.Click("musicToggle");
            Assert.False(SoundManager.Instance.GetComponents<AudioSource>()[0].mute);
            // Only the music comes back on; the sound stays muted.
            Assert.True(GameSetting.Instance.IsSfxMute);
        }
    }

    [Fact]
    public void LogoutGoesBackToLoginTheFanPageOpensAndTheLanguageChanges()
    {
        using (var world = new GameWorld())
        {
            world.LogInAsGuest();
            int userId = ShareData.MyUserInfo.userId;
            Open<SettingGuestDialog>(world, "settingBtn");
            world.Click("fanpageBtn");
            // The fan page button opens the URL from Const.FACEBOOk_GROUP.
            Assert.Equal(Const.FACEBOOk_GROUP, Application.LastOpenedURL);

            // Localization.language is static, so it is saved here and put back after the button
            // checks.
            string before = Localization.language;
            // The language buttons of the settings, which no field references (added as LobbyTests adds
            // the gem button): the only way to see them change the language.
            var language = new GameObject("Language").AddComponent<LanguageItem>();
            // One frame lets the LanguageItem start and wire its buttons.
            world.Frames(1);
            Click(language.vietBtn);
            Assert.Equal("VN", Localization.language);
            Click(language.engBtn);
            Assert.Equal("US", Localization.language);
            Localization.language = before;

            world.Click("logoutBtn");
            Assert.True(world.Reach("Login"));
            // Logging out resets the last login type to 0.
            Assert.Equal(0, GameProgress.Instance.LastLoginType);
            world.LogInAsGuest();
            // Logging in again as a guest returns to the same account.
            Assert.Equal(userId, ShareData.MyUserInfo.userId);
        }
    }
}
