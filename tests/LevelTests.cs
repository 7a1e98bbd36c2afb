/*
 * Plays whole levels through TestGame's scripted commands and checks the open windows, prefs and
 * counters after each step. Play writes the player's prefs and a level file inside the callback
 * given to TestGame.Start, then Enter clicks from the map through the shop into the game scene.
 * WriteLevel expands compact rows, boosts and stars strings into that XML file. Windows, Shots,
 * Field and Queue read the state back, the last two through reflection on private fields. Field
 * and Queue snapshots taken before a step can be compared with later ones by plain equality, which
 * is how undo is checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level to its end: the boost wheel, undo, goals, win, lose and pause. Each test plays
/// a level of its own, given to the game as a level update in the player's LevelsXml folder.
/// </summary>
public class LevelTests
{
    /// <summary>A straight shot up, from the lemur into the middle of the field.</summary>
    const string ShootUp = "touch 384 700";

    /// <summary>
    /// Starts a player whose level to play is `level`, with that level's file (rows of bubble
    /// codes, the top one first), and enters it through the map and the shop.
    /// </summary>
    static void Play(int level, int shots, string rows, string goal = "<goal type=\"None\" param=\"\" />",
        string boosts = "", string stars = "1 2 3", string tick = null)
    {
        TestGame.Start(() =>
        {
            PlayerPrefs.SetInt("levelToPlay", level);
            WriteLevel(level, shots, rows, goal, boosts, stars);
        });
        // Enter runs after Start returns, on the game that Start began with these prefs and this
        // file.
        Enter(level, tick);
    }

    /// <summary>From the map: the level's island, the level, the shop's boost to tick, Play.</summary>
    static void Enter(int level, string tick = null)
    {
        // Buttons carry two-digit numbers, so level 5 clicks btnLvl_05, and the island number is
        // formatted the same way. With no tick, "wait 0" takes the place of the shop click. The
        // closing "wait 6" comes before the check that the game scene is loaded.
        TestGame.Run("wait 2", "click btnIsland_" + Common.levelToIsland(level).ToString("D2"), "wait 2",
            "click btnLvl_" + level.ToString("D2"), "wait 1", tick != null ? "click " + tick : "wait 0", "click btnPlay_", "wait 6");
        Assert.Equal("game", Application.loadedLevelName);
    }

    static void WriteLevel(int level, int shots, string rows, string goal, string boosts, string stars)
    {
        // Files go to a LevelsXml folder under persistentDataPath, named Level_<n>.xml with n the
        // level number itself, which is the same layout DataTests uses for level updates.
        string dir = Path.Combine(Application.persistentDataPath, "LevelsXml");
        Directory.CreateDirectory(dir);
        string[] points = stars.Split(' ');
        // Worked example: rows "0 17/15" become <row>0 17</row><row>15</row>. Stars "1 2 3" become
        // three star elements needing 1, 2 and 3 points, with gainedBananas of (index + 1) * 10,
        // so 10, 20 and 30. Width is always 11. The goal string is inserted as it is, so "" leaves
        // out the goal element. The same boosts fill both <boosts> and <levelShopBoosts>.
        File.WriteAllText(Path.Combine(dir, "Level_" + level + ".xml"),
            "<level><width>11</width><bubblesCount>" + shots + "</bubblesCount><bubblesField>"
            + string.Concat(rows.Split('/').Select(r => "<row>" + r + "</row>")) + "</bubblesField><stars>"
            + string.Concat(points.Select((p, i) => "<star nedeedPoints=\"" + p + "\" gainedBananas=\"" + (i + 1) * 10 + "\" />"))
            + "</stars>" + goal + "<boosts>"
            + string.Concat(boosts.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(Boost))
            + "</boosts><levelShopBoosts>"
            + string.Concat(boosts.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(Boost))
            + "</levelShopBoosts></level>");
    }

    /// <summary>"B_NAME", or "B_NAME:Currency:price".</summary>
    static string Boost(string b)
    {
        // A bare name gives one field and "name:currency:price" gives three. For example,
        // "B_LONG_LINE:Bananas:50" becomes <boost currency="Bananas"
        // price="50">B_LONG_LINE</boost>. A string with exactly one colon reaches f[2] and throws.
        string[] f = b.Split(':');
        return (f.Length == 1 ? "<boost>" : "<boost currency=\"" + f[1] + "\" price=\"" + f[2] + "\">") + f[0] + "</boost>";
    }

    /// <summary>The open windows, the top one last.</summary>
    static List<string> Windows()
    {
        // Null entries are skipped, and the "(Clone)" suffix that Unity adds to instantiated
        // copies is removed, so names compare with prefab names such as "winWin".
        return MenuController.runtime.openedWindows.Reverse().Where(t => t != null).Select(t => t.name.Replace("(Clone)", "")).ToList();
    }

    static T Private<T>(object o, string field)
    {
        // With NonPublic, GetField searches private fields of the object's own runtime type only,
        // not those declared by a base class. A wrong name gives null, so GetValue throws; a wrong
        // T fails the cast.
        return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    static int Shots()
    {
        return Object.FindObjectOfType<BirdController>().getCountAvailableBubble();
    }

    /// <summary>The field's rows of bubble codes (-1 empty), top first.</summary>
    static string Field()
    {
        // Reads the grid's private _bubbles rows. The result uses the same "/" and space
        // separators as Play's rows argument, so snapshots compare as strings.
        var rows = Private<List<List<Bubble>>>(Object.FindObjectOfType<BubblesGridController>(), "_bubbles");
        return string.Join("/", rows.Select(r => string.Join(" ", r.Select(b => b == null ? -1 : (int)b.getType()))));
    }

    /// <summary>The next bubbles' codes: lemur, bird, box, then the rest.</summary>
    static List<int> Queue()
    {
        // Two reflection hops: the controller's _queueBubbles object, then that object's _queue
        // list. An empty slot reads as -1.
        object queue = Private<object>(Object.FindObjectOfType<GameMainController>(), "_queueBubbles");
        return Private<List<Bubble>>(queue, "_queue").Select(b => b == null ? -1 : (int)b.getType()).ToList();
    }

    /// <summary>A row of cyan bubbles with a cyan prisoner in the middle: one shot up frees it.</summary>
    const string OneShotWin = "0 0 0 0 0 17 0 0 0 0 0";

    /// <summary>A cyan prisoner walled in steel: no shot reaches it.</summary>
    const string Walled = "15 15 15 15 15 17 15 15 15 15 15/15 15 15 15 15 15 15 15 15 15";

    // ================= the boost wheel =================

    [Fact]
    public void TheWheelTurnedToTheBombSellsItForGemsAndPutsTwoBombsAndTwoShotsInTheQueue()
    {
        Play(5, 10, OneShotWin, boosts: "B_MATCHING_BUBBLES B_UNDO B_BOMB_BUBBLE");
        // The drag turns the wheel before the click, and the popup's description shows which of
        // the three boosts it stopped on.
        TestGame.Run("drag Wheel 50 50", "wait 2", "click Wheel");
        Assert.Equal("Bomb Bubbles", IngameBoostPopup.runtime.lbl_discription.text);
        TestGame.Run("click btnBuy");

        Assert.Null(IngameBoostPopup.runtime);
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);
        // 12 is the level's 10 shots plus the two the bomb adds.
        Assert.Equal(12, Shots());
        Assert.Equal(new[] { 39, 39 }, Queue().Take(2));
        // A boost bought on the wheel does not go into the level's buyedBoosts.
        Assert.Empty(GlobalDataKeeper.runtime.selectedLevel.buyedBoosts);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void DoomProofBoughtOnTheWheelIsKeptForTheLevelAndDoomNoLongerLoses()
    {
        // Code 29 is the bubble that the lose test below reports as "a doom bubble". The second
        // wheel click, made after the shot has hit that row, is expected to open nothing.
        Play(5, 10, "29 29 29 29 29 17 29 29 29 29 29", boosts: "B_DOOM_PROOF B_UNDO");
        TestGame.Run("click Wheel", "click btnBuy", ShootUp, "wait 4", "click Wheel");

        Assert.True(BoostController.boostIsBought(BoostInfo.Type.B_DOOM_PROOF));
        Assert.Null(IngameBoostPopup.runtime);
        Assert.Empty(Windows());
        // 9 is the file's 10 shots less the one fired.
        Assert.Equal(9, Shots());
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);
    }

    [Fact]
    public void AWheelBoostThePlayerCannotPayOpensTheOutOfBananasOffer()
    {
        // The wheel boost costs 50 bananas while the player holds 0, as the last assert reads.
        Play(5, 10, OneShotWin, boosts: "B_LONG_LINE:Bananas:50 B_UNDO");
        TestGame.Run("click Wheel", "click btnBuy");

        Assert.Equal("WinOutOf", Windows().Last());
        Assert.Equal(WinOutOf.OutOfType.bananas, WinOutOf.outOfType);
        Assert.False(BoostController.boostIsBought(BoostInfo.Type.B_LONG_LINE));
        Assert.Equal(0, GlobalDataKeeper.runtime.bananas);
    }

    [Fact]
    public void ExtraShotsTickedInTheShopAreAddedToTheLevelsShots()
    {
        // The ticked shop boost here is B_EXTRA_BBLS; the expected 18 shots are the file's 10 plus
        // 8.
        Play(5, 10, OneShotWin, boosts: "B_EXTRA_BBLS B_UNDO", tick: "boost_1");

        Assert.Equal(18, Shots());
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);
    }

    // ================= undo =================

    /// <summary>
    /// A shot that frees one of two prisoners, one that adds a row under the field, and a wheel
    /// that holds undo alone.
    /// </summary>
    [Theory]
    [InlineData("0 0 0 0 0 17 0 0 15 17 15", "B_EXTRA_BBLS B_UNDO")]
    [InlineData("15 15 15 15 15 15 15 15 15 15 17", "B_EXTRA_BBLS B_UNDO")]
    [InlineData("0 0 0 0 0 17 0 0 15 17 15", "B_UNDO")]
    public void UndoOnTheWheelBringsBackTheFieldQueueShotsAndScore(string rows, string boosts)
    {
        // The field and the queue are snapshotted before any shot, so undo can be checked against
        // them by equality.
        Play(5, 10, rows, boosts: boosts);
        string field = Field();
        List<int> queue = Queue();
        // Turning the wheel the other way and clicking it before any shot must not open a popup.
        TestGame.Run("drag Wheel -50 -50", "wait 2", "click Wheel");
        Assert.Null(IngameBoostPopup.runtime); // nothing to undo yet
        TestGame.Run(ShootUp, "wait 4");
        Assert.NotEqual(field, Field());

        TestGame.Run("click Wheel", "click btnBuy", "wait 2");

        Assert.Equal(field, Field());
        Assert.Equal(queue, Queue());
        // Shots, score and gems go back to the state before the shot; the gems read 12, as after
        // the other wheel purchases.
        Assert.Equal(10, Shots());
        Assert.Equal(0, ScoreController.runtime.getScore());
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);
        Assert.Empty(Engine.exceptions);
    }

    // ================= goals =================

    /// <summary>Goals checked on a one-shot win: "1*" is the codes 10-17 (the cyan prisoner among them).</summary>
    [Theory]
    [InlineData("dontSwap", "", OneShotWin, false, true)]
    [InlineData("dontSwap", "", OneShotWin, true, false)]
    [InlineData("dontPopColor", "2", OneShotWin, false, true)]
    [InlineData("dontPopColor", "1*", OneShotWin, false, false)]
    [InlineData("popAllColor", "15", OneShotWin + "/15", false, false)] // the steel under the row drops
    public void AGoalCompletedIsSavedAndGivesAKeyBeforeTheResult(string type, string param, string rows, bool swap, bool completed)
    {
        // The goal element carries the text "goal"; the param picks the colour or the bubble codes
        // the goal is about.
        Play(5, 10, rows, goal: "<goal type=\"" + type + "\" param=\"" + param + "\">goal</goal>");
        // Clicking btnSwap before the shot is what makes the dontSwap goal fail in the second
        // case.
        if (swap)
        {
            TestGame.Run("click btnSwap");
        }
        TestGame.Run(ShootUp, "wait 8");

        // A completed goal puts WinGoals above winWin, and closing it uncovers winWin. Otherwise
        // winWin is on top at once, and a wait replaces the close. The key and the completion flag
        // read 1 only in the completed case; while level 5 is played, the flag's pref key carries
        // 4.
        Assert.Equal(completed ? "WinGoals" : "winWin", Windows().Last());
        TestGame.Run(completed ? "click btnClose_ok" : "wait 1");
        Assert.Equal("winWin", Windows().Last());
        Assert.Equal(completed ? 1 : 0, PlayerPrefs.GetInt("availableKeys"));
        Assert.Equal(completed ? 1 : 0, PlayerPrefs.GetInt("Level_4_goalIsCompleted"));
    }

    /// <summary>Level 5 and then level 6 (by Next) with a goal each, each won in one straight shot.</summary>
    [Theory]
    [InlineData("rowPop", "3", "2", "winWin")]        // level 5's one popping shot is no streak on level 6
    [InlineData("bounceShoot", "", "", "WinGoals")]   // level 5's last shot, unbounced, fails nothing on level 6
    public void EachLevelsGoalStartsFresh(string type, string param5, string param6, string level6Result)
    {
        // Two level files are needed here, so Play is not used. Levels 5 and 6 share the goal type
        // and differ only in param.
        TestGame.Start(() =>
        {
            PlayerPrefs.SetInt("levelToPlay", 5);
            WriteLevel(5, 10, OneShotWin, "<goal type=\"" + type + "\" param=\"" + param5 + "\">goal</goal>", "", "1 2 3");
            WriteLevel(6, 10, OneShotWin, "<goal type=\"" + type + "\" param=\"" + param6 + "\">goal</goal>", "", "1 2 3");
        });
        Enter(5);
        TestGame.Run(ShootUp, "wait 8");
        // WinGoals is on top only when level 5's goal was completed, so it is closed before Next
        // is clicked.
        if (Windows().Last() == "WinGoals")
        {
            TestGame.Run("click btnClose_ok");
        }
        // Next opens level 6's shop; Play enters it and one straight shot ends it.
        TestGame.Run("click btnNext_", "wait 5", "click btnPlay_", "wait 6", ShootUp, "wait 8");

        Assert.Equal(6, GlobalDataKeeper.runtime.selectedLevel.num);
        Assert.Equal(level6Result, Windows().Last());
    }

    // ================= win =================

    [Fact]
    public void FreeingTheLastPrisonerWinsWithStarsBananasTheNextLevelAndTheHighScore()
    {
        Play(5, 10, OneShotWin);
        TestGame.Run(ShootUp, "wait 8");

        LevelInfo level = GlobalDataKeeper.runtime.selectedLevel;
        int score = ScoreController.runtime.getScore();
        Assert.Equal("winWin", Windows().Last());
        Assert.True(score > 9 * 10); // the nine shots left went up as fireworks
        Assert.Equal(3, level.gainedStars);
        // 30 bananas is the gainedBananas that WriteLevel gives the third star.
        Assert.Equal(30, GlobalDataKeeper.runtime.bananas);
        Assert.Equal(6, GlobalDataKeeper.runtime.levelToPlay.num);
        // As in the goal test, level 5's highscore is stored under a key carrying 4.
        Assert.Equal(score, PlayerPrefs.GetInt("Level_4_playerHighscore"));
        Assert.Contains(level.scoreBoard, e => e.score == score && e.playerName == GlobalDataKeeper.runtime.playerName);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void NextOpensTheNextLevelsShopAndAWinBelowTheFirstStarGivesOneStar()
    {
        TestGame.Start(() =>
        {
            PlayerPrefs.SetInt("levelToPlay", 5);
            WriteLevel(5, 10, OneShotWin, "", "", "1 2 3");
            // Level 6's thresholds are far above any score one shot can make, yet the win still
            // gives one star.
            WriteLevel(6, 10, OneShotWin, "", "", "100000 200000 300000");
        });
        Enter(5);
        TestGame.Run(ShootUp, "wait 8", "click btnNext_", "wait 5");
        Assert.Equal("winShop", Windows().Last());
        Assert.Equal(6, GlobalDataKeeper.runtime.selectedLevel.num);

        TestGame.Run("click btnPlay_", "wait 6", ShootUp, "wait 8");

        WinWin win = Object.FindObjectOfType<WinWin>();
        Assert.Equal(1, GlobalDataKeeper.runtime.selectedLevel.gainedStars);
        // 40 is level 5's 30 bananas plus level 6's first star, which WriteLevel gives 10.
        Assert.Equal(30 + 10, GlobalDataKeeper.runtime.bananas);
        Assert.Equal("star", win.sprite_star1.spriteName);
        Assert.Equal("empty-star", win.sprite_star2.spriteName);
    }

    // ================= lose =================

    [Fact]
    public void OutOfShotsOffersEightMoreForGemsAndTheLemurPlaysOn()
    {
        // A single shot into the steel wall uses up the level's one shot, and the offer window
        // opens.
        Play(5, 1, Walled);
        TestGame.Run(ShootUp, "wait 5");
        Assert.Equal("WinExtraAmun", Windows().Last());

        TestGame.Run("click btnBuy_");
        Assert.Empty(Windows());
        Assert.Equal(8, Shots());
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);
        TestGame.Run(ShootUp, "wait 3");
        // 8 bought shots, less one fired, leaves 7.
        Assert.Equal(7, Shots());
    }

    [Theory]
    [InlineData("btnClose_", "interface")]
    [InlineData("btnRestart_", "game")]
    public void OutOfShotsRefusedShowsTheLossWithNoRewardThenTheMapOrTheLevelAgain(string button, string scene)
    {
        Play(5, 1, Walled);
        // btnClose_ here refuses the offer; the button under test is clicked next, on the loss
        // result.
        TestGame.Run(ShootUp, "wait 5", "click btnClose_");

        WinWin win = Object.FindObjectOfType<WinWin>();
        Assert.Equal("winWin", Windows().Last());
        Assert.Equal("header_lose", win.sprite_header.spriteName);
        Assert.False(win.btnNext.activeSelf);
        Assert.Equal(0, GlobalDataKeeper.runtime.bananas);
        Assert.Equal(0, GlobalDataKeeper.runtime.selectedLevel.gainedStars);
        Assert.Equal(5, GlobalDataKeeper.runtime.levelToPlay.num);
        TestGame.Run("click " + button, "wait 6");
        Assert.Equal(scene, Application.loadedLevelName);
        // Restarting gives level 5 its file's one shot again.
        Assert.True(scene != "game" || Shots() == 1);
    }

    /// <summary>A doom bubble touched by the first shot; sludge that spreads onto babies after five.</summary>
    [Theory]
    [InlineData("29 29 29 29 29 17 29 29 29 29 29", 1, "You hit\na doom bubble")]
    [InlineData("15 15 15 15 26 15 15 15 15 15 15/15 15 15 17 17 15 15 15 15 15/15 15 15 15 15 15 15 15 15 15 15", 5, "A baby bubble\n got sludged!")]
    public void DoomOrASludgedBabyLosesWithItsMessageThenTheResult(string rows, int throws, string message)
    {
        Play(5, 10, rows);
        // throws is the number of shots before the loss: the first one reaches the doom bubbles,
        // while the sludge case needs five.
        for (int i = 0; i < throws; i++)
        {
            TestGame.Run(ShootUp, "wait 3");
        }
        TestGame.Run("wait 2");

        Assert.Equal("WinLoseMessage", Windows().Last());
        // The messages include their line breaks, and the second one also has the space after its
        // break.
        Assert.Equal(message, Object.FindObjectOfType<WinMessageLose>().labelMessage.text);
        TestGame.Run("click btnOk_");
        Assert.Equal("winWin", Windows().Last());
        Assert.Equal("header_lose", Object.FindObjectOfType<WinWin>().sprite_header.spriteName);
        Assert.Equal(5, GlobalDataKeeper.runtime.levelToPlay.num);
    }

    // ================= pause =================

    [Fact]
    public void PauseOpensSettingsAndResumesPlay()
    {
        Play(5, 10, Walled);
        TestGame.Run("click btnPause", "click btnSettings_");
        // Settings opened from pause is listed above it, because Windows puts the top window last.
        Assert.Equal(new[] { "winPause", "winSettings" }, Windows());

        TestGame.Run("click btnClose_", "click btnResume_", ShootUp, "wait 1");
        Assert.Empty(Windows());
        // Resuming keeps the level's shots, and the one shot leaves 9 of 10.
        Assert.Equal(9, Shots());

        TestGame.Run("click btnPause", "click btnClose_");
        // The raw openedWindows is checked, so not even a null entry may remain.
        Assert.Empty(MenuController.runtime.openedWindows);
    }

    [Theory]
    [InlineData("btnReplay_", "winShop")]
    [InlineData("btnSelect_", "winLevelSelect")]
    public void PauseLeavesTheLevelForTheMap(string button, string topWindow)
    {
        Play(5, 10, OneShotWin);
        // Both buttons leave the level for the interface scene; they differ only in which window
        // ends on top, and the selected level stays 5.
        TestGame.Run("click btnPause", "click " + button, "wait 5");

        Assert.Equal("interface", Application.loadedLevelName);
        Assert.Equal(topWindow, Windows().Last());
        Assert.Equal(5, GlobalDataKeeper.runtime.selectedLevel.num);
    }
}
