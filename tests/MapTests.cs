/*
 * Drives the island map scene through the TestGame host. StartMap seeds PlayerPrefs, and each test
 * then plays scripted commands such as click, wait, touch, key and answer. It asserts on static
 * runtime instances, stored prefs and the top of MenuController's window stack. Waits after clicks
 * give windows and scene loads the frames they need before the asserts read state. Many tests end
 * by checking that Engine.exceptions stayed empty, so a logged exception fails them even when
 * every other assert passes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using com.daltarix.madagascar.inapps;

/// <summary>The island map and its windows ("interface"), played through the host.</summary>
public class MapTests
{
    static string Top()
    {
        // Gives the name of the most recently opened window, so expectations use the scene's own
        // casing, e.g. "winShop" next to "WinMap".
        return MenuController.runtime.openedWindows.Peek().name;
    }

    static T Get<T>(string name) where T : Component
    {
        // A name that matches nothing fails the test with an exception, not with an assertion
        // message.
        return GameObject.Find(name).GetComponent<T>();
    }

    static string Sprite(string button)
    {
        // Reads the sprite name a button currently shows, which is how the tests tell locked,
        // current and toggled states apart.
        return Get<BaseButton>(button).sprite.spriteName;
    }

    static void StartMap(int level, Action more = null)
    {
        TestGame.Start(() =>
        {
            // Seeding happens inside the Start callback, so the prefs are stored before the
            // asserts read them.
            PlayerPrefs.SetInt("levelToPlay", level);
            PlayerPrefs.SetInt("firstGemsBonus", 0);
            PlayerPrefs.SetInt("RateItShower", 0);
            // Runs after the three defaults, so a test can override them, as the rate prompt test
            // does by deleting RateItShower.
            if (more != null)
                more();
        });
        // Lets the map open before the caller asserts.
        TestGame.Run("wait 3");
    }

    [Fact]
    public void MapOpensIslandsToTheLevelWalksTheHeadAndZoomsIntoAnOpenIsland()
    {
        StartMap(7, () =>
        {
            PlayerPrefs.SetInt("Level_0_stars", 2);
            PlayerPrefs.SetInt("energy", 3);
            PlayerPrefs.SetString("time_lastEnergyGain", DateTime.Now.AddMinutes(-10).ToString());
        });

        Assert.Single(MenuController.runtime.openedWindows);
        Assert.Equal(WinMap.runtime.transform, MenuController.runtime.openedWindows.Peek());
        Assert.Equal(7, PlayerPrefs.GetInt("lemur_head_Island_onLevel"));
        Assert.Equal("current", Sprite("btnIsland_02"));
        Assert.Equal("lvl_locked", Sprite("btnIsland_03"));
        // The C# literal is the text 2\18; the 2 comes from Level_0_stars, so island 1 counts
        // level 0's stars.
        Assert.Equal("2\\18", Get<BtnIsland>("btnIsland_01").lbl_starsCount.text);
        // Accepts 50:00 down to 49:00, which absorbs the seconds that pass during the run.
        Assert.Matches("^(49:[0-5][0-9]|50:00) left$", WinMap.runtime.lbl_energyTimer.text);

        TestGame.Run("click btnIsland_03", "wait 3");
        // A locked island opens no picker, so no WinLevelSelect instance exists.
        Assert.Null(WinLevelSelect.runtime);

        TestGame.Run("click btnIsland_02", "wait 3");
        Assert.Equal("winLevelSelect", Top());
        // Unlike most state here, selectedIsland is read as a static, not through runtime.
        Assert.Equal(2, GlobalDataKeeper.selectedIsland);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void LevelPickerLocksLaterLevelsAndAPickOpensTheShop()
    {
        // WinMap's own rule: with level 5 to play, the map opens island 1's picker by itself.
        StartMap(5, () => PlayerPrefs.SetInt("Level_0_stars", 3));
        Assert.Equal("winLevelSelect", Top());

        // With 3 stars on level 0, the third star sprite of level 1's button is lit.
        Assert.Equal("star", Get<btnLevel>("btnLvl_01").stars[2].spriteName);
        Assert.Equal("lvl_locked", Sprite("btnLvl_06"));
        // Only the level to play, 5, carries a TweenColor, and its neighbour 4 does not.
        Assert.NotNull(GameObject.Find("btnLvl_05").GetComponent<TweenColor>());
        Assert.Null(GameObject.Find("btnLvl_04").GetComponent<TweenColor>());

        // Level 6 is locked, so the click leaves the picker on top.
        TestGame.Run("click btnLvl_06");
        Assert.Equal("winLevelSelect", Top());

        TestGame.Run("click btnLvl_02");
        Assert.Equal("winShop", Top());
        Assert.Equal(2, GlobalDataKeeper.runtime.selectedLevel.num);

        // Closing the shop returns to the picker, and btnZoom_ then zooms back out to the map.
        TestGame.Run("click btnClose_", "click btnZoom_", "wait 2");
        Assert.Null(WinLevelSelect.runtime);
        Assert.Equal("WinMap", Top());
        Assert.Empty(Engine.exceptions);
    }

    static void OpenShop(int island, string level)
    {
        // Builds names like btnIsland_02, so it only works for islands 1 to 9.
        TestGame.Run("click btnIsland_0" + island, "wait 3", "click " + level);
        Assert.Equal("winShop", Top());
    }

    [Fact]
    public void ShopTicksBoostsForTheirPriceAndPlaySpendsEnergyIntoTheLevel()
    {
        StartMap(8, () => PlayerPrefs.SetInt("gems", 20));
        OpenShop(2, "btnLvl_08");

        TestGame.Run("click boost_2", "click boost_3");
        // 20 gems minus two ticked boosts leaves 4, so boost_2 and boost_3 cost 8 each.
        Assert.Equal(4, GlobalDataKeeper.runtime.gems);
        TestGame.Run("click boost_2");
        // Unticking boost_2 refunds its 8: 4 + 8 = 12.
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);

        TestGame.Run("click boost_1");
        // With 12 gems left, boost_1 opens the out-of window instead of ticking.
        Assert.Equal("WinOutOf", Top());
        Assert.Equal("100", Get<UILabel>("lbl_offer_count_bananas").text);
        TestGame.Run("click btnClose_", "click btnInfo_");
        Assert.Equal("WinBoostInfo", Top());

        TestGame.Run("click btnClose_", "click btnPlay_", "wait 5");
        Assert.Equal("game", Application.loadedLevelName);
        // Playing spends energy and loads the "game" scene.
        Assert.Equal(4, GlobalDataKeeper.runtime.energy);
        Assert.Equal(8, GlobalDataKeeper.runtime.selectedLevel.num);
        // boost_3 is still ticked, so the level carries a double score boost.
        Assert.Contains(GlobalDataKeeper.runtime.selectedLevel.buyedBoosts, b => b.getType() == BoostInfo.Type.B_DOUBLE_SCORE);
        Assert.Empty(Engine.exceptions);
    }

    [Theory]
    [InlineData(7, "boost_1")]
    [InlineData(9, "boost_2")]
    [InlineData(11, "boost_3")]
    public void ShopGivesOneBoostFreeOnLevelsSevenNineAndEleven(int level, string free)
    {
        StartMap(level, () => PlayerPrefs.SetInt("gems", 20));
        // "D2" pads to two digits: 7 gives btnLvl_07 and 11 gives btnLvl_11.
        OpenShop(2, "btnLvl_" + level.ToString("D2"));

        BoostBtn boost = Get<BoostBtn>(free);
        Assert.True(boost.boostBuyed);
        Assert.Equal("free", boost.price.text);
        Assert.Contains(boost.boostInfo, GlobalDataKeeper.runtime.selectedLevel.buyedBoosts);
        // The free boost leaves the seeded 20 gems untouched.
        Assert.Equal(20, GlobalDataKeeper.runtime.gems);
    }

    [Fact]
    public void PlayWithoutEnergyOpensTheOutOfEnergyWindowWhere20GemsRefillIt()
    {
        StartMap(8, () =>
        {
            PlayerPrefs.SetInt("energy", 0);
            PlayerPrefs.SetInt("gems", 25);
        });
        OpenShop(2, "btnLvl_08");

        TestGame.Run("click btnPlay_", "wait 1");
        // With 0 energy, Play stays in the "interface" scene.
        Assert.Equal("interface", Application.loadedLevelName);
        Assert.Equal("WinOutOf", Top());

        TestGame.Run("click btn_BuyEnergy", "wait 2");
        Assert.Equal(5, GlobalDataKeeper.runtime.energy);
        // The refill costs 20 gems: 25 - 20 = 5, and energy becomes 5.
        Assert.Equal(5, GlobalDataKeeper.runtime.gems);
        Assert.Equal("winShop", Top());

        // Without 20 gems the smallest gem offer opens, and billing does not pay.
        GlobalDataKeeper.runtime.energy = 0;
        // Energy is zeroed directly, and 5 gems are short of the 20, so the out-of window switches
        // to gems.
        TestGame.Run("click btnAdd_energy", "click btn_BuyEnergy");
        Assert.Equal(WinOutOf.OutOfType.gems, WinOutOf.outOfType);
        // Here runtime is a collection, and its last entry is the window just opened.
        Assert.Equal(purchasesInfo.gemsValues[0].ToString(), WinOutOf.runtime.Last().lbl_offer_count_gems.text);
        TestGame.Run("click btn_BuyGems", "wait 1");
        // The request is recorded under "gems_0", but nothing is paid, so gems stay 5 and energy
        // stays 0.
        Assert.Equal("gems_0", OpenIAB.purchaseRequests.Last());
        Assert.Equal(5, GlobalDataKeeper.runtime.gems);
        Assert.Equal(0, GlobalDataKeeper.runtime.energy);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void BankShowsFourOffersOfEachAndAnUnpaidBuyAddsNothing()
    {
        StartMap(8);

        TestGame.Run("click btnAdd_banan");
        // The labels must match purchasesInfo.bananasValues in count and in order.
        Assert.Equal(purchasesInfo.bananasValues.Select(v => v.ToString()), WinVCBank.runtime.lbl_offers.Select(l => l.text));
        TestGame.Run("click buyButton_10", "wait 1");
        // Button 10 records the purchase request "bananas_2", and the unpaid buy leaves bananas at
        // 0.
        Assert.Equal("bananas_2", OpenIAB.purchaseRequests.Last());
        Assert.Equal(0, GlobalDataKeeper.runtime.bananas);
        Assert.Equal("WinVCBank", Top());

        TestGame.Run("click btnClose_", "click btnAdd_pearls");
        Assert.Equal(purchasesInfo.gemsValues.Select(v => v.ToString()), WinVCBank.runtime.lbl_offers.Select(l => l.text));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void GoalsListShowsKeysAndFiveKeysOpenTheChest()
    {
        StartMap(8, () => PlayerPrefs.SetInt("availableKeys", 5));

        TestGame.Run("click btnGoals_");
        // The grid holds one child per goal not yet completed.
        Assert.Equal(GlobalDataKeeper.runtime.curNonCompletedGoals.Count, WinGoals.runtime.goalsList_Grid.transform.childCount);
        Assert.All(WinGoals.runtime.goalsList_availableKeysSprites, k => Assert.Equal("key", k.spriteName));

        TestGame.Run("click btnClose_", "click btnIsland_02", "wait 3");
        // With 5 keys, tapping an island opens WinGoals, and the chest pays 1000 bananas and 10
        // gems and uses up every key.
        Assert.Equal("WinGoals", Top());
        Assert.Equal(1000, GlobalDataKeeper.runtime.bananas);
        Assert.Equal(10, GlobalDataKeeper.runtime.gems);
        Assert.Equal(0, GlobalDataKeeper.runtime.availableKeys);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void SettingsSwitchSoundAndAlertsAndReachFacebook()
    {
        StartMap(8);

        TestGame.Run("click btnSettings_", "click btnSound_", "click btnAlert_");
        Assert.False(GlobalDataKeeper.runtime.isSoundOn);
        // One tap on btnSound_ turns off both sound and music.
        Assert.False(GlobalDataKeeper.runtime.isMusicOn);
        Assert.False(GlobalDataKeeper.runtime.isAlertOn);
        Assert.Equal("settings_sound-off", Sprite("btnSound_"));

        TestGame.Run("click btnSound_");
        Assert.True(GlobalDataKeeper.runtime.isSoundOn);

        TestGame.Run("click btnFb_", "wait 1");
        // The Facebook button toggles sign-in and swaps its sprite to the signed-in state.
        Assert.True(GlobalDataKeeper.runtime.isSignedIn);
        Assert.Equal("settings_facebook-out", Sprite("btnFb_"));
        TestGame.Run("click btnFb_", "wait 1");
        Assert.False(GlobalDataKeeper.runtime.isSignedIn);

        TestGame.Run("click btnHelp_");
        Assert.Equal("WinBoostInfo", Top());
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>The map takes taps once the head's walk on a start, or a replay of level 2, has ended.</summary>
    [Fact]
    public void MapTakesTapsAfterTheHeadsWalkAndAfterAReplayBelowLevelFive()
    {
        StartMap(7);
        // The 12-second wait lets the head's walk end, and the tap at that point opens settings
        // only if the map takes taps.
        TestGame.Run("wait 12", "touch 684 62");
        Assert.Equal("winSettings", Top());

        // Restarts without StartMap, so only levelToPlay is seeded this time.
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 2));
        // Replays level 2 from pause, then taps the map again once the replay has ended.
        TestGame.Run("wait 5", "click btnPause", "click btnReplay_", "wait 10", "touch 684 62");
        Assert.Equal("winSettings", Top());
        Assert.Empty(Engine.exceptions);
    }

    [Theory]
    [InlineData("btnRateIt_", 0)]
    [InlineData("btnClose_", 22)]
    public void RatePromptFromLevelTenOpensTheStoreOrIsPostponed(string button, int nextPrompt)
    {
        // Deleting the key lets the prompt appear at level 10.
        StartMap(10, () => PlayerPrefs.DeleteKey("RateItShower"));
        TestGame.Run("click btnIsland_02", "wait 3");
        Assert.Equal("WinRateIt", Top());
        // The URL count is taken before the click, so the check below compares against it.
        int urls = Application.openedURLs.Count;

        TestGame.Run("click " + button);
        Assert.Equal(nextPrompt, PlayerPrefs.GetInt("RateItShower"));
        // Rating opens one URL and sets the counter to 0, while closing opens none and sets it to
        // 22.
        Assert.Equal(nextPrompt == 0 ? urls + 1 : urls, Application.openedURLs.Count);
        Assert.Equal("winLevelSelect", Top());
    }

    [Fact]
    public void BackKeyClosesThePickerThenAsksOnTheMapWhetherToQuit()
    {
        StartMap(8);

        // On the map, Escape asks whether to quit, and "no" keeps the game running.
        TestGame.Run("key escape", "wait 1", "answer no", "wait 1");
        Assert.False(Engine.quitRequested);

        TestGame.Run("click btnIsland_02", "wait 3", "key escape", "wait 1");
        // In the picker, Escape closes it without a dialog.
        Assert.False(DialogManager.isShowing);
        Assert.Equal("WinMap", Top());

        TestGame.Run("key escape", "wait 1");
        Assert.True(DialogManager.isShowing);
        TestGame.Run("answer yes");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void OfferWallButtonAndEveryThirdLevelPickShowTheAds()
    {
        StartMap(8);
        int walls = Tapjoy.offerWallsShown;
        // The counts are taken after startup, so ads shown while starting do not count.
        int ads = Chartboost.shownInterstitials.Count;

        TestGame.Run("click btnOfferWall_");
        Assert.Equal(walls + 1, Tapjoy.offerWallsShown);

        TestGame.Run("click btnIsland_02", "wait 3", "click btnLvl_07", "click btnClose_", "click btnLvl_07", "click btnClose_");
        // The first two picks, each closed again, show no interstitial.
        Assert.Equal(ads, Chartboost.shownInterstitials.Count);
        TestGame.Run("click btnLvl_07");
        // The third pick shows exactly one.
        Assert.Equal(ads + 1, Chartboost.shownInterstitials.Count);
        Assert.Empty(Engine.exceptions);
    }
}
