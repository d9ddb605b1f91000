/*
 * Drives the store, ad, social, rate-us and small-panel features through their own buttons and
 * menus, then checks the counters, prefs and report lists the engine records. Every test starts
 * with Scene, which boots the inventory kit, gives a new purchase manager, clears recorded prices
 * and reports, seeds the free-video counters and builds a player and HUD with extra panels before
 * two frames run. BuyButton attaches a product button to a live HUD, and BuyPaid clicks it with
 * the store reporting a paid result for that one click only. The Engine collection keeps these
 * tests from running alongside others that share the engine's static state.
 */
using static PlayerKit;
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UTJ.FrameCapturer;
using Xunit;

// Issue 12: purchases, ads, social, rate us and the small panels, driven as the player would.
[Collection("Engine")]
public class ServiceJobsTests
{
    /// <summary>
    /// Shared with PlayerKit so that frame counts here mean the same time as in that kit's helpers.
    /// </summary>
    const float dt = PlayerKit.dt;

    // Boot, the player and the HUD with the panels of this issue; setup runs before the HUD starts.
    static GameUI Scene(Action<GameUI> setup = null, params int[] freeRewards)
    {
        InventoryKit.Boot();
        // A new PurchaseManager per scene, so buttons registered by an earlier test do not stay in
        // its purchases list, which two tests assert on.
        PurchaseManager.instance = new PurchaseManager();
        // With TestPaid off, a plain click reaches the store without a paid result, and the first
        // purchase test relies on that.
        UnityPurchasing.TestPaid = false;
        UnityPurchasing.Prices.Clear();
        // Reports from earlier tests are cleared so that Contains checks only see what this test
        // caused.
        PlayGamesPlatform.AchievementReports.Clear();
        PlayGamesPlatform.ScoreReports.Clear();
        // Each value is stored under Free0, Free1 and so on before the player is made; the
        // rewarded-video test passes 1, 1, 1 and later expects all three to read 0.
        for (int i = 0; i < freeRewards.Length; i++)
        {
            PlayerPrefs.SetInt("Free" + i, freeRewards[i]);
        }
        PlayerKit.NewPlayer();
        GameUI ui = PlayerKit.Hud();
        Transform t = ui.transform;
        // These panels start inactive and are placed in the HUD's fields before the frames run, so
        // the HUD's start code finds them set.
        ui.watchTV = Go("WatchTV", t, false);
        ui.rateUsMenu = Add<RateUsMenu>("RateUs", t, false);
        ui.rateUsMenu.urlAndroid = "market://details?id=game";
        ui.dailyGiftMenu = Add<DailyGiftMenu>("DailyGift", t, false);
        // Settings get a Body with a language dropdown arrow and a Social group of three URL
        // buttons, each with an address ending in its own name; the rate-us test clicks yt.
        Transform body = Go("Body", ui.setting.transform).transform;
        Go("Arrow", Go("LanguageDropdown", body).transform);
        Transform social = Go("Social", body).transform;
        foreach (string name in new[] { "yt", "Inst", "vk" })
        {
            Add<URLButton>(name, social).urlAndroid = "https://example.org/" + name;
        }
        if (setup != null)
        {
            setup(ui);
        }
        Engine.Run(2, dt);
        return ui;
    }

    /// <summary>
    /// Follows the fixed path Menu, Shop, tab, Scroll, Container, entry under the inventory HUD;
    /// Find returns null for a missing step, so a renamed object shows up here as a
    /// NullReferenceException.
    /// </summary>
    static Button ShopButton(string tab, string entry)
    {
        return Core.hud.inventory.transform.Find("Menu").Find("Shop").Find(tab).Find("Scroll").Find("Container")
            .Find(entry).GetComponent<Button>();
    }

    // A HUD Purchase button for a consumable product, as the HUD's scene holds it.
    static Purchase BuyButton(GameUI ui, string product)
    {
        // Adding the button to ui.purchases is what lets the tests find it later in
        // PurchaseManager.instance.purchases.
        Purchase buy = Add<Purchase>("Buy", ui.HUD.transform);
        buy.C_PRODUCTS = product;
        buy.price = Add<Text>("Price", buy.transform);
        ui.purchases.Add(buy);
        return buy;
    }

    static void BuyPaid(Purchase buy)
    {
        // The finally turns TestPaid off even when ClickBuy throws, so later clicks are not
        // reported as paid.
        try
        {
            UnityPurchasing.TestPaid = true;
            buy.ClickBuy();
        }
        finally
        {
            UnityPurchasing.TestPaid = false;
        }
    }

    [Fact]
    public void PurchaseButtonShowsTheStorePriceAndOnlyAPaidPurchaseFiresOnPurchased()
    {
        Purchase buy = null;
        // The price and the button are made inside setup, before the store initializes, so the
        // store's price reaches the button's text.
        Scene(ui =>
        {
            UnityPurchasing.Prices["coins_1000"] = "0,99 €";
            buy = BuyButton(ui, "coins_1000");
        });
        int purchased = 0;
        buy.onPurchased.AddListener(() => purchased++);

        Assert.Equal("0,99 €", buy.price.text);
        Assert.Contains(buy, PurchaseManager.instance.purchases);
        // An unpaid click must leave onPurchased silent; only BuyPaid raises the count to 1.
        buy.ClickBuy();
        Assert.Equal(0, purchased);
        BuyPaid(buy);
        Assert.Equal(1, purchased);
    }

    [Fact]
    public void StoreFailingWithoutProductsInitializesWithTheNextHudsButtonsAndOnlyLiveButtonsGetPurchases()
    {
        Scene();
        int purchased = 0;
        Purchase buy = null;
        // The store keeps the prices it was initialized with.
        foreach (string price in new[] { "0,99 €", "1,19 €" })
        {
            UnityPurchasing.Prices["coins_1000"] = price;
            // Destroying the HUD and running a frame removes the old button, and each round then
            // builds a fresh HUD whose button the store must pick up.
            UnityEngine.Object.Destroy(Core.hud.gameObject);
            Engine.Frame(dt);
            buy = BuyButton(PlayerKit.Hud(), "coins_1000");
            buy.onPurchased.AddListener(() => purchased++);
            Engine.Run(2, dt);
            // Both rounds expect the first round's price, so setting 1,19 € in the second round
            // does not change the text.
            Assert.Equal("0,99 €", buy.price.text);
        }
        // Only the last round's button stays registered, so one paid click counts once even though
        // both rounds added a listener to the shared counter.
        Assert.Equal(new[] { buy }, PurchaseManager.instance.purchases);
        BuyPaid(buy);
        Assert.Equal(1, purchased);
    }

    [Fact]
    public void HudKeepsABannerAndShowsInterstitialsOnInventoryAndSettingsAndNativeAdsOnInfoAndTabs()
    {
        GameUI ui = Scene();
        FastItem bread = InventoryKit.Give(12, 2);
        // The banner is already open after the scene starts, before any action.
        Assert.True(AdsManager.Instance.isOpenBanner);

        // Logged captures the log written during the action, and ad kinds are told apart by the
        // words interstitial and native in it.
        string opened = InventoryKit.Logged(() => InventoryKit.Press("Inventory"));
        Assert.Contains("interstitial", opened);
        Assert.DoesNotContain("native", opened);
        InventoryMenu inv = InventoryKit.Menu().getInventory();
        // A click on the bread's slot and switching on the first head tab each log a native ad.
        Assert.Contains("native", InventoryKit.Logged(() => InventoryKit.SlotOf(inv.slots, bread).Click()));
        Assert.Contains("native", InventoryKit.Logged(() => InventoryKit.Menu().buttonHead[0].isOn = true));

        // Reopening the inventory and pressing Cancel shows an interstitial and leaves the
        // settings panel on screen.
        InventoryKit.Press("Inventory");
        Assert.Contains("interstitial", InventoryKit.Logged(() => InventoryKit.Press("Cancel")));
        Assert.Equal(GameUI.StatusHUD.setting, GameUI.statusHUD);
        Assert.True(ui.setting.activeSelf);
    }

    [Fact]
    public void RewardedVideosGiveCoinsBoostAndDefibrillatorsSpendingAndSavingTheFreeCounters()
    {
        // Three free-video counters, each set to one.
        Scene(null, 1, 1, 1);
        // The scene holds one BuyBostXP an entry; InventoryKit adds a second, unset one.
        foreach (BuyBostXP stray in ShopButton("ShopXP", "PackItem").GetComponents<BuyBostXP>())
        {
            // Only the component with no purchase set is removed, so the scene's own entry answers
            // the click.
            if (stray.purchase == null)
            {
                UnityEngine.Object.Destroy(stray);
            }
        }
        InventoryKit.Press("Inventory");
        MenuGame menu = InventoryKit.Menu();

        // Shop tabs 0 and 2 hold the XP entry and the two defibrillator entries, and each of the
        // three clicks spends one counter.
        menu.ShowShop(1);
        ShopMenu shop = menu.getShop();
        shop.clickType(0);
        ShopButton("ShopXP", "PackItem").onClick.Invoke();
        shop.clickType(2);
        ShopButton("ShopDefebrilator", "PackItem").onClick.Invoke();
        ShopButton("ShopDefebrilator", "PackItem (1)").onClick.Invoke();

        // Together the clicks give 200 coins, a day of boost counted from the network time and 3
        // defibrillators, and they set every counter to 0.
        Assert.Equal(200, Core.pis.coins.Value);
        Assert.True(Core.pis.GetBoost());
        Assert.Equal(TimeManager.DataNet.AddDays(1), Core.pis.GetBoostTime());
        Assert.Equal(3, Core.pis.defibrillator);
        Assert.Equal(new float[] { 0, 0, 0 }, AdsManager.Instance.freeADSReward);
        // The default of 9 makes a missing key fail this check instead of reading as 0.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Free0", 9), PlayerPrefs.GetInt("Free1", 9), PlayerPrefs.GetInt("Free2", 9) });

        // Once the click lock is over, a spent counter plays no video and gives nothing.
        PlayerKit.Run(1.5f);
        ShopButton("ShopDefebrilator", "PackItem").onClick.Invoke();
        Assert.Equal(3, Core.pis.defibrillator);
    }

    [Fact]
    public void WatchTvIsOutlinedUsedWithAnInterstitialThenItsButtonPlaysTheVideoAndCloses()
    {
        GameUI ui = Scene();
        // A TV at the scene root with a collider and an Outline, so that a trigger entry can
        // switch the outline.
        RevardedVideo tv = Add<RevardedVideo>("TV", null);
        tv.gameObject.AddComponent<BoxCollider>();
        tv.gameObject.AddComponent<Outline>();
        int rewarded = 0;
        tv.onRevarded.AddListener(() => rewarded++);
        Engine.Frame(dt);
        // The outline stays off until the player's collider enters the trigger, and is on one
        // frame later.
        Assert.False(tv.GetComponent<Outline>().enabled);
        tv.SendMessage("OnTriggerEnter", Core.player.GetComponent<Collider>());
        Engine.Frame(dt);
        Assert.True(tv.GetComponent<Outline>().enabled);

        // Pressing Use near the TV shows an interstitial and opens the watch-TV panel; ShowWatchTV
        // then closes it and fires onRevarded once.
        Assert.Contains("interstitial", InventoryKit.Logged(() => InventoryKit.Press("Use")));
        Assert.True(ui.watchTV.activeSelf);
        ui.ShowWatchTV();
        Assert.False(ui.watchTV.activeSelf);
        Assert.Equal(1, rewarded);
    }

    [Fact]
    public void ReviveByAdStoresTheNextAdTimeAndClosesTheDeadScreen()
    {
        GameUI ui = Scene();
        // 500 damage leaves the player dead, so the revival panel is up before UseADS.
        Core.player.DamageMessage(500, null);
        Assert.True(ui.Revival.gameObject.activeSelf);

        ui.Revival.UseADS();

        // The next ad time is stored as text, two hours past the network time, so the expected
        // value uses the same ToString.
        Assert.Equal(TimeManager.DataNet.AddHours(2).ToString(), PlayerPrefs.GetString("TimeADS"));
        Assert.False(ui.Revival.gameObject.activeSelf);
        Assert.True(ui.HUD.activeSelf);
        Assert.False(ui.dead);
        // Revival restores health to maxHealth and clears the dead flag.
        Assert.Equal(Core.pis.maxHealth.Value, Core.pis.health);
    }

    [Fact]
    public void SocialButtonsOpenTheirUiAndLevelUpsAndBossKillsReport()
    {
        GameUI ui = Scene();
        // Both HUD calls log the platform's show-UI calls.
        string shown = InventoryKit.Logged(() =>
        {
            ui.ShowLeaderboardUI();
            ui.ShowAchievmentsUI();
        });
        Assert.Contains("ShowLeaderboardUI", shown);
        Assert.Contains("ShowAchievementsUI", shown);

        // Adding exactly scoreNextLevel raises the new player from level 1 to 2, and that level is
        // reported as the leaderboard score.
        Core.pis.PlusScore(Core.pis.scoreNextLevel);
        Assert.Contains(new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID", 2), PlayGamesPlatform.ScoreReports);

        // The boss is 40 units away and gets one frame to start before 1000 damage kills it; the
        // kill reports the boss achievement at 100 and shows the exit-bunker button.
        BossZombie boss = PlayerKit.Enemy<BossZombie>(new Vector3(0, 0, 40));
        Engine.Frame(dt);
        boss.DamageMessage(1000, Core.player);
        Assert.True(boss.die);
        Assert.Contains(new KeyValuePair<string, double>("ACHIEVEMENT_ID_BOSS_ZOMBIE", 100), PlayGamesPlatform.AchievementReports);
        Assert.True(ui.ExitBunkerBtn.activeSelf);
    }

    [Fact]
    public void RateUsOpensWhenTheCountReachesTenAndItsAnswersDecideWhenItAsksAgain()
    {
        GameUI ui = Scene();
        RateUsMenu rate = ui.rateUsMenu;
        // check calls CheckRateUs n times and then reports whether the menu shows; the count
        // carries over from one call to the next.
        Func<int, bool> check = n =>
        {
            for (int i = 0; i < n; i++)
            {
                rate.CheckRateUs();
            }
            return rate.gameObject.activeSelf;
        };

        // Ten calls leave the menu closed and the eleventh opens it, and the open menu hides the
        // HUD.
        Assert.False(check(10));
        Assert.True(check(1));
        Assert.False(ui.HUD.activeSelf);

        // Not right now brings the HUD back; after it, three calls keep the menu closed and the
        // fourth opens it.
        rate.ClickNotRightNow();
        Assert.True(ui.HUD.activeSelf);
        Assert.False(check(3));
        Assert.True(check(1));

        // Sure opens the store address, and afterwards twenty calls keep the menu closed.
        Assert.Contains("Application.OpenURL: market://details?id=game", InventoryKit.Logged(rate.ClickSure));
        Assert.False(check(20));
        Assert.True(ui.HUD.activeSelf);

        // Deleting the RateUs key clears the stored answer before eleven more calls; after Don't
        // ask again, twenty calls keep the menu closed.
        PlayerPrefs.DeleteKey("RateUs");
        check(11);
        rate.ClickDontAskAgain();
        Assert.False(check(20));

        // The yt button opens its own address, and ExitGameOut quits, which Engine.HasQuit
        // records.
        URLButton yt = ui.setting.transform.Find("Body").Find("Social").Find("yt").GetComponent<URLButton>();
        Assert.Contains("Application.OpenURL: https://example.org/yt", InventoryKit.Logged(yt.ClickURL));
        ui.ExitGameOut();
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void DailyGiftAcceptsIconsAreAddedRotationTurnsAndAudioCaptureStartsWithFlac()
    {
        GameUI ui = Scene();
        // Accept hides the gift panel and turns the HUD back on.
        ui.HUD.SetActive(false);
        ui.dailyGiftMenu.gameObject.SetActive(true);
        ui.dailyGiftMenu.Accept();
        Assert.False(ui.dailyGiftMenu.gameObject.activeSelf);
        Assert.True(ui.HUD.activeSelf);

        // The preview stays inactive while icons is set, so on activation it makes one child per
        // sprite; the second child, icon1, gets the second sprite.
        GameObject preview = new GameObject("Preview");
        preview.SetActive(false);
        Sprite[] sprites = { new Sprite(), new Sprite() };
        preview.AddComponent<IconPreview>().icons = sprites;
        preview.SetActive(true);
        Assert.Equal(2, preview.transform.childCount);
        Assert.Same(sprites[1], preview.transform.Find("icon1").GetComponent<Image>().sprite);

        Rotation spin = new GameObject("Spin").AddComponent<Rotation>();
        spin.vector = Vector3.up;
        spin.speed = 30;
        Engine.Run(3, dt);
        // The expected 90° equals three frames times the speed of 30.
        Assert.Equal(90f, spin.transform.eulerAngles.y, 3);

        // A new encoder config defaults to FLAC with the library's default FLAC settings.
        AudioEncoderConfigs configs = new AudioEncoderConfigs();
        Assert.Equal(AudioEncoder.Type.Flac, configs.format);
        Assert.Equal(fcAPI.fcFlacConfig.default_value, configs.flacEncoderSettings);
    }
}
