using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook and the stats server, analytics, notifications, the banner ad, billing and the
/// service helpers, through the host.
/// </summary>
public class ServicesTests : IDisposable
{
    /// <summary>
    /// The logged-in user has id 1 and two friends with ids 2 and 3, the keys under which the stats
    /// server holds their scores.
    /// </summary>
    const string Friends = "{\"me\":{\"id\":\"1\",\"name\":\"Me\"},\"friends\":[{\"id\":\"2\",\"name\":\"Ann Lee\"},{\"id\":\"3\",\"name\":\"Bob\"}]}";

    /// <summary>
    /// Read when the instance is constructed, so that Dispose can restore it after StatsServer
    /// changes it.
    /// </summary>
    readonly string _serverURL = JSONControll.serverURL;
    StatsServer _stats;

    public void Dispose()
    {
        // Only tests that started a server stop one.
        if (_stats != null)
        {
            _stats.stop();
        }
        JSONControll.serverURL = _serverURL;
    }

    static int FreePort()
    {
        // Binds port 0 to get a free port and releases it at once, so nothing listens there unless
        // a server is then started on it.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The stats server on 127.0.0.1 with Ann's and Bob's scores; down: a closed port.</summary>
    void StatsServer(bool up)
    {
        int port = FreePort();
        if (up)
        {
            _stats = new StatsServer();
            // Score arrays run by level: id 2 has a score only on level 1, and id 3 has scores on
            // levels 1 to 4.
            _stats.scores["2"] = new[] { 900, 0, 0 };
            _stats.scores["3"] = new[] { 100, 200, 300, 400, 0 };
            _stats.start(port);
        }
        JSONControll.serverURL = "http://127.0.0.1:" + port + "/";
    }

    /// <summary>A player at level 5 on the map (picker closed), with facebook.json.</summary>
    static string OnMap(Action save = null)
    {
        string dir = TestGame.Start(() =>
        {
            PlayerPrefs.SetInt("levelToPlay", 5);
            if (save != null)
            {
                save();
            }
        });
        // The friend list is written after the start returns, so it is in place before any test
        // clicks the login button.
        File.WriteAllText(Path.Combine(dir, "facebook.json"), Friends);
        TestGame.Run("wait 3", "click btnZoom_", "wait 1");
        return dir;
    }

    static int Shown(string prefix)
    {
        // Only objects active in the hierarchy are counted, which is how hidden avatars count as
        // zero after logout.
        return Engine.AllObjects.Count(g => g.activeInHierarchy && g.name.StartsWith(prefix));
    }

    [Fact]
    public void FacebookLoginPaysOnceShowsFriendsUploadsScoresAndLogsOut()
    {
        StatsServer(true);
        OnMap();
        int gems = GlobalDataKeeper.runtime.gems;
        TestGame.Run("click btnFacebook_", "wait 2");

        Assert.True(FB.IsLoggedIn);
        // The first login adds 40 gems and sets firstGemsFacebookBonus to 0. Reading with a
        // default of 40 makes a missing key fail the check.
        Assert.Equal(gems + 40, GlobalDataKeeper.runtime.gems);
        Assert.Equal(0, PlayerPrefs.GetInt("firstGemsFacebookBonus", 40));
        Assert.False(WinMap.runtime.btnFaceBook.activeSelf);
        Assert.Equal(2, Shown("FriendAvatar_"));
        Assert.NotNull(WinMap.runtime.playerAvatar);
        lock (_stats.scores)
        {
            // The upload leaves 60 entries under the user's id 1, read while holding the
            // dictionary's lock.
            Assert.Equal(60, _stats.scores["1"].Length);
        }
        Assert.Contains(FlurryAndroid.loggedEvents, e => e.name == "action_connect_FB" && e.parameters["Progress_Level"] == "5");

        // Log out and in again from the settings: no second bonus.
        TestGame.Run("click btnSettings_", "click btnFb_", "wait 1");
        Assert.False(FB.IsLoggedIn);
        Assert.Equal(0, Shown("FriendAvatar_"));
        TestGame.Run("click btnFb_", "wait 2");
        Assert.True(FB.IsLoggedIn);
        // Logging in again keeps the gems at the single bonus.
        Assert.Equal(gems + 40, GlobalDataKeeper.runtime.gems);
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>
    /// The level's board shows the friends' scores from the stats server; with the server down
    /// (or no friend scored) it shows the local NPC board.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LeaderboardShowsFriendsFromTheStatsServerElseTheNpcBoard(bool serverUp)
    {
        StatsServer(serverUp);
        OnMap();
        TestGame.Run("click btnFacebook_", "wait 2", "click btnIsland_01", "wait 2", "click btnLvl_01", "wait 1");

        Assert.NotNull(WinShop.runtime);
        // Each friend's picture sits on the level after the last one they scored on.
        List<string> buttons = Engine.AllObjects.Where(g => g.activeInHierarchy && g.name.StartsWith("FriendAvatar_"))
            .Select(g => g.transform.parent.parent.name).OrderBy(n => n).ToList();
        // With the server up, ids 2 and 3 last scored on levels 1 and 4, so their avatars sit on
        // btnLvl_02 and btnLvl_05. With it down, both sit on btnLvl_01.
        Assert.Equal(serverUp ? new[] { "btnLvl_02", "btnLvl_05" } : new[] { "btnLvl_01", "btnLvl_01" }, buttons);
        List<string> names = WinShop.runtime.GetComponentsInChildren<LeaderBoard_Avatar>().Select(a => a.nameLabel.text + " " + a.score.text).ToList();
        if (serverUp)
        {
            // Each entry shows the first word of the friend's name and their level 1 score, in
            // this order.
            Assert.Equal(new[] { "Ann 900", "Bob 100" }, names);
        }
        else
        {
            Assert.Equal(5, names.Count);
            Assert.DoesNotContain("Ann 900", names);
        }
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>Pause or quit schedules the notices when alerts are on; resume and start clear them.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PauseAndQuitScheduleNoticesWhenAlertsAreOn(bool alerts)
    {
        // A notice left from before is added first, so the check after start shows that starting
        // clears it.
        PushNotificationsAndroid.scheduled.Add(new PushNotificationsAndroid.LocalNotification());
        OnMap(() =>
        {
            PlayerPrefs.SetInt("energy", 3);
            PlayerPrefsX.SetBool("isAlertOn", alerts);
        });
        Assert.Empty(PushNotificationsAndroid.scheduled);

        TestGame.Run("pause");
        List<string> notices = PushNotificationsAndroid.scheduled.Select(n => n.message + " " + n.seconds).ToList();
        if (alerts)
        {
            Assert.Equal(2, notices.Count);
            // The first notice is always due after 259200 seconds, which is three days.
            Assert.Equal("Come back and save babe lemurs! 259200", notices[0]);
            // Energy 3 of 5: under an hour to the next, one more hour to the last.
            int seconds = PushNotificationsAndroid.scheduled[1].seconds;
            Assert.StartsWith("Your energy is full!", notices[1]);
            // The lower bound of 3500 allows up to 100 seconds of the current hour to have passed
            // since the start.
            Assert.InRange(seconds, 3600 + 3500, 3600 + 3600);
        }
        else
        {
            Assert.Empty(notices);
        }
        TestGame.Run("resume");
        Assert.Empty(PushNotificationsAndroid.scheduled);
        TestGame.Run("quit");
        // Quitting schedules the same two notices as pausing, and none when alerts are off.
        Assert.Equal(alerts ? 2 : 0, PushNotificationsAndroid.scheduled.Count);
    }

    /// <summary>Quitting keeps the analytics play times (whole minutes, seconds between levels).</summary>
    [Fact]
    public void QuitKeepsThePlayTimesForTheNextStart()
    {
        string dir = TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 6));
        // "wait 125" is 125 seconds, which makes two whole minutes since first awake. The seconds
        // between levels may run up to 135, to allow for the start itself.
        TestGame.Run("wait 125", "quit");

        GameHost.Start(dir);
        Assert.Equal(2, PlayerPrefs.GetInt("timeonfirstawake"));
        Assert.InRange(PlayerPrefs.GetInt("timebetweenlvl"), 125, 135);
        // The timer component reads back the same 2 minutes after the restart.
        Assert.Equal(2, ((FlurryTimers)UnityEngine.Object.FindObjectOfType(typeof(FlurryTimers))).getTimeFromFirstAwake());
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>
    /// The banner shows in the game and hides after it, unless ads were bought; taps on the
    /// banner's strip at the bottom do not shoot.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BannerShowsInTheGameUnlessAdsWereBought(bool adBought)
    {
        // The plug-in is looked up once per process, by the first start.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AdController).TypeHandle);
        // The calls are cleared after the class constructor has run, so only this test's show and
        // hide calls are counted.
        AndroidJavaObject.calls.Clear();
        TestGame.Start(() =>
        {
            if (adBought)
            {
                PlayerPrefs.SetInt("AdBuy", 1);
            }
        });
        TestGame.Run("wait 5");
        Assert.Equal("game", Application.loadedLevelName);
        // The start ends in the game scene, where the banner is shown once unless AdBuy is 1.
        Assert.Equal(adBought ? 0 : 1, AndroidJavaObject.calls.Count(c => c.EndsWith("#show")));

        int shots = GlobalDataKeeper.runtime.selectedLevel.staticInfo.bubblesCount;
        // A touch at height 60 falls on the banner strip and must leave the shots as they are. The
        // touch at 400 fires and uses one.
        TestGame.Run("touch 384 60", "wait 2");
        Assert.Equal(shots, BirdShots());
        TestGame.Run("touch 384 400", "wait 2");
        Assert.Equal(shots - 1, BirdShots());

        // Hides are counted before leaving the game, so only the hide caused by returning to the
        // interface is measured.
        int hides = AndroidJavaObject.calls.Count(c => c.EndsWith("#hide"));
        TestGame.Run("click btnPause", "click btnSelect_", "wait 1");
        Assert.Equal("interface", Application.loadedLevelName);
        Assert.Equal(adBought ? 0 : 1, AndroidJavaObject.calls.Count(c => c.EndsWith("#hide")) - hides);
        Assert.Empty(Engine.exceptions);
    }

    static int BirdShots()
    {
        return ((BirdController)UnityEngine.Object.FindObjectOfType(typeof(BirdController))).getCountAvailableBubble();
    }

    [Fact]
    public void BoughtBoostAndLevelStartReachAnalytics()
    {
        FlurryAndroid.loggedEvents.Clear();
        OnMap(() => PlayerPrefs.SetInt("bananas", 1234));
        // The bomb boost is picked in the level menu at level 5 before play, with 1234 bananas in
        // the save.
        TestGame.Run("click btnIsland_01", "wait 2", "click btnLvl_05", "wait 1", "click boost_1", "click btnPlay_", "wait 4");

        Assert.Equal("game", Application.loadedLevelName);
        FlurryAndroid.LoggedEvent e = Assert.Single(FlurryAndroid.loggedEvents, x => x.name.StartsWith("buy_boost"));
        Assert.Equal("buy_boostB_BOMB_BUBBLE", e.name);
        Assert.Equal("5", e.parameters["Level"]);
        Assert.Equal("1000", e.parameters["Soft_Currency"]);
        Assert.Equal("20", e.parameters["Hard_Currency"]);
        Assert.Equal("LevelMenu", e.parameters["Screen_Reference"]);
        Assert.Equal("1", e.parameters["Bought"]);
        // Starting level 5 sets its attempt and goal-attempt counters to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("AttemptNum5"));
        Assert.Equal(1, PlayerPrefs.GetInt("GoalAttemptNum5"));
        Assert.True(FlurryAndroid.sessionStarted);
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>A purchase the test's own call lets pay adds the offer, is saved and logged.</summary>
    [Fact]
    public void BankPurchaseAddsWhenPaid()
    {
        FlurryAndroid.loggedEvents.Clear();
        OnMap();
        int gems = GlobalDataKeeper.runtime.gems;
        TestGame.Run("click btnAdd_pearls");
        Assert.NotNull(WinVCBank.runtime);

        // The next purchase is set to succeed before the click, and the wait lets the purchase
        // flow complete.
        OpenIAB.nextPurchaseSucceeds = true;
        TestGame.Run("click buyButton_5", "wait 11");

        Assert.Equal(gems + 40, GlobalDataKeeper.runtime.gems);
        // The 40 gems reach both the runtime and the saved value.
        Assert.Equal(gems + 40, PlayerPrefs.GetInt("gems"));
        Assert.Equal(2, FlurryAndroid.loggedEvents.Count(e => e.name.StartsWith("buy_currency")));
        Assert.Contains(FlurryAndroid.loggedEvents, e => e.name == "buy_currency" && e.parameters["Currency"] == "Jewels");
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void WaiterRunsItsActionWhenEveryStepIsDone()
    {
        int runs = 0;
        // The action runs once, only when every added name has been deleted. Deleting one of the
        // two leaves it unrun.
        WaiterFunctionsExec waiter = new WaiterFunctionsExec(() => runs++, 2);
        waiter.addFunction("me");
        waiter.addFunction("friends");
        waiter.deleteFunction("friends");
        Assert.Equal(0, runs);
        waiter.deleteFunction("me");
        Assert.Equal(1, runs);
    }

    [Fact]
    public void FacebookUtilitiesPostsAndReadsScoresOnlyWhenLoggedIn()
    {
        TestGame.Start();
        List<string> answers = new List<string>();
        FacebookUtilities.instance.postScore(77, ok => answers.Add("post " + ok));
        FacebookUtilities.instance.getScores("local_player", (error, text) => answers.Add(error != null ? "error" : text));
        FB.Login("public_profile", null);
        FacebookUtilities.instance.postScore(77, ok => answers.Add("post " + ok));
        FacebookUtilities.instance.getScores(FB.UserId, (error, text) => answers.Add(error != null ? "error" : text));

        // Before login, the post reports False and the read reports an error. After FB.Login, both
        // succeed and the read returns the posted 77.
        Assert.Equal("post False", answers[0]);
        Assert.Equal("error", answers[1]);
        Assert.Equal("post True", answers[2]);
        Assert.Contains("\"score\":77", answers[3]);
    }
}
