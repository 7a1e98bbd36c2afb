/*
 * Drives the game through TestGame and GameHost and checks what outlasts a restart. Values set on
 * the GlobalDataKeeper runtime before "quit" must read back after GameHost.Start on the same data
 * directory, and PlayerPrefs written in the TestGame.Start callback act as an earlier save. Two
 * private helpers feed the level-update test: Zip packs name and text pairs into an archive in
 * memory, and ServeLevels answers the version and archive requests on a loopback port until the
 * listener is stopped. Playing finds sounding clips by the name prefix of their objects, and the
 * last test round-trips values through BinarySaver and XMLSaver without running a scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

/// <summary>Progress kept across runs, energy, level updates, music and sounds, save helpers.</summary>
public class ProgressTests
{
    [Fact]
    public void ProgressIsKeptAcrossRuns()
    {
        // Start returns the data directory, which the second start below reuses so that it reads
        // the saves this run leaves.
        string dir = TestGame.Start();
        TestGame.Run("wait 2");
        GlobalDataKeeper gdk = GlobalDataKeeper.runtime;
        // A fresh start holds 20 gems, so the 7 set below differs from the default and can only
        // come back from the save.
        Assert.Equal(20, gdk.gems);
        // What winning level 11 and playing on leave behind, set as the game's code sets them.
        gdk.levels[10].gainedStars = 3;
        gdk.lastPlayedLevel = gdk.levels[10];
        gdk.levelToPlay = gdk.levels[11];
        gdk.levels[3].staticInfo.goal.isCompleted = true;
        gdk.bananas = 150;
        gdk.gems = 7;
        gdk.energy = 3;
        gdk.availableKeys = 2;
        gdk.isAlertOn = false;
        gdk.addPlayerHighscore(11, 5000);
        TestGame.Run("quit");

        GameHost.Start(dir);
        TestGame.Run("wait 2");
        gdk = GlobalDataKeeper.runtime;
        Assert.Equal("interface", Application.loadedLevelName);
        // Levels are indexed from zero, so levels[11] is level 12 and levels[10] is level 11,
        // which are the two numbers expected here.
        Assert.Equal(new[] { 12, 11 }, new[] { gdk.levelToPlay.num, gdk.lastPlayedLevel.num });
        // Levels past the last level file (10) keep their own stars, score and board.
        Assert.Equal(new[] { 0, 3, 0 }, gdk.levels.Skip(9).Take(3).Select(l => l.gainedStars));
        Assert.Equal(5000, gdk.levels[10].playerHighScore);
        Assert.Contains(gdk.levels[10].scoreBoard, h => h.playerName == gdk.playerName && h.score == 5000);
        // The player's 5000 must sit inside a board of exactly 10 entries.
        Assert.Equal(10, gdk.levels[10].scoreBoard.Count);
        Assert.True(gdk.levels[3].staticInfo.goal.isCompleted);
        Assert.Equal(new[] { 150, 7, 3, 2 }, new[] { gdk.bananas, gdk.gems, gdk.energy, gdk.availableKeys });
        Assert.False(gdk.isAlertOn);
        // Neither start may have logged an exception.
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void OldKeysMoveToTheOneKeyWhichIsRaisedNeverLowered()
    {
        TestGame.Start(() =>
        {
            // These keys stand for a save in the old per-level and per-island form, written before
            // the game reads PlayerPrefs.
            PlayerPrefs.SetInt("levelToPlay", 3);
            PlayerPrefs.SetInt("lastPlayedLevel", 2);
            PlayerPrefs.SetInt("lemur_head_animation_showed_2", 1);
            PlayerPrefs.SetInt("curIsland", 1);
            PlayerPrefs.SetInt("lemur_head_Island_onLevel", 9);
        });

        // Both old keys must be gone. The new onLevel key takes 3 from levelToPlay rather than the
        // 2 in the old key's name, and the island key keeps its 9.
        Assert.False(PlayerPrefs.HasKey("lemur_head_animation_showed_2"));
        Assert.False(PlayerPrefs.HasKey("curIsland"));
        Assert.Equal(3, PlayerPrefs.GetInt("lemur_head_animation_showed_onLevel"));
        Assert.Equal(9, PlayerPrefs.GetInt("lemur_head_Island_onLevel"));
    }

    [Theory]
    [InlineData(2, 150, 4, "29:")]  // two units back, the last 30 minutes carried over
    [InlineData(4, 150, 5, null)]   // no more than 5, and no timer then
    [InlineData(-3, 30, 0, "29:")]  // a negative saved value is dropped
    public void EnergyComesBackOnePerHourOfClockTime(int saved, int minutesAgo, int energy, string timer)
    {
        TestGame.Start(() =>
        {
            PlayerPrefs.SetInt("levelToPlay", 5);
            PlayerPrefs.SetInt("energy", saved);
            // The time is written with DateTime's default ToString, in the current culture, as the
            // game's saved timestamp.
            PlayerPrefs.SetString("time_lastEnergyGain", DateTime.Now.AddMinutes(-minutesAgo).ToString());
        });
        TestGame.Run("wait 1");

        Assert.Equal(energy, GlobalDataKeeper.runtime.energy);
        Assert.Equal(energy.ToString(), WinMap.runtime.lbl_energy.text);
        UILabel left = WinMap.runtime.lbl_energyTimer;
        // The timer's parent object is shown only when a timer is expected, that is, when energy
        // is below 5.
        Assert.Equal(timer != null, left.transform.parent.gameObject.activeSelf);
        if (timer != null)
        {
            // The text must be "29:" followed by two-digit seconds from 00 to 59. For example, 150
            // minutes gives two whole hours and 30 minutes into the third, so anything inside the
            // 30th minute left passes, whatever time the start took.
            Assert.Matches("^" + timer + "[0-5][0-9] left$", left.text);
        }
    }

    [Fact]
    public void LevelUpdateIsUnpackedAndPlayedAtTheNextStart()
    {
        // The update is the shipped Level_1 with its bubbles count changed from 15 to 33, so the
        // later "shots: 33" can only come from the unpacked file.
        string shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", "Level_1.xml"));
        string updated = shipped.Replace("<bubblesCount>15</bubblesCount>", "<bubblesCount>33</bubblesCount>");
        string dir = TestGame.NewDataDir();
        string url;
        // The first entry name is lower case and the second points one folder above the target.
        // The checks below expect Level_1.xml in LevelsXml and no Level_2.xml in the data
        // directory.
        using (HttpListener server = ServeLevels(7, Zip("level_1.xml", updated, "../Level_2.xml", updated), out url))
        {
            GameHost.Start(dir, url);
            // The game's version and archive requests must finish within this wait, since the
            // using block then stops the listener.
            TestGame.Run("wait 1");
        }
        Assert.Equal(updated, File.ReadAllText(Path.Combine(dir, "LevelsXml", "Level_1.xml")));
        Assert.False(File.Exists(Path.Combine(dir, "Level_2.xml")));
        // The served version 7 is kept in PlayerPrefs as levelsVersion.
        Assert.Equal(7, PlayerPrefs.GetInt("levelsVersion"));
        TestGame.Run("quit");

        // The server is down now: nothing changes, and the updated level is played.
        GameHost.Start(dir, url);
        TestGame.Run("wait 1");
        // LevelsXml holds exactly one file after the second start.
        Assert.Equal(new[] { "Level_1.xml" }, Directory.GetFiles(Path.Combine(dir, "LevelsXml")).Select(Path.GetFileName));
        Assert.Equal(7, PlayerPrefs.GetInt("levelsVersion"));
        Assert.Equal(1, GlobalDataKeeper.runtime.selectedLevel.num);
        Assert.Contains("shots: 33", TestGame.Run("show"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void MusicFollowsTheSceneAndTheSoundSwitchIsKept()
    {
        string dir = TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 21));
        TestGame.Run("wait 1");
        Assert.True(Playing("menu_music"));
        TestGame.Run("click btnSettings_");
        Assert.True(Playing("menu_button"));
        TestGame.Run("click btnSound_");
        // One click on btnSound_ silences the music as well. After the restart both flags stay
        // false, and a second click turns the music back on.
        Assert.False(Playing("menu_music"));
        TestGame.Run("quit");

        GameHost.Start(dir);
        TestGame.Run("wait 1", "click btnSettings_");
        Assert.False(GlobalDataKeeper.runtime.isSoundOn || GlobalDataKeeper.runtime.isMusicOn);
        Assert.False(Playing("menu_music") || Playing("menu_button"));
        TestGame.Run("click btnSound_");
        Assert.True(Playing("menu_music"));

        // Level 21 is in the third and fourth islands' theme.
        GlobalDataKeeper.runtime.selectedLevel = GlobalDataKeeper.runtime.levels[20];
        // The scene is loaded directly instead of by clicking through the map.
        GlobalDataKeeper.runtime.loadLevel("game");
        TestGame.Run("wait 3");
        Assert.True(Playing("cave"));
        Assert.False(Playing("menu_music"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void SaveHelpersWriteAFileAndReadTheSameValueBack()
    {
        string dir = TestGame.NewDataDir();
        var scores = new Dictionary<string, int[]> { { "2", new[] { 1200, 0, 3 } } };
        BinarySaver.Save(scores, Path.Combine(dir, "scores.bin"));
        var board = new List<HighscoreEntry> { new HighscoreEntry { playerName = "Ann", score = 1200 } };
        XMLSaver<List<HighscoreEntry>>.Save(board, Path.Combine(dir, "board.xml"));

        // Assert.Equal compares the dictionaries by key and by array elements, so the loaded
        // arrays must hold the same three numbers.
        Assert.Equal(scores, (Dictionary<string, int[]>)BinarySaver.Load(Path.Combine(dir, "scores.bin")));
        HighscoreEntry back = XMLSaver<List<HighscoreEntry>>.Load(Path.Combine(dir, "board.xml")).Single();
        Assert.Equal(("Ann", 1200), (back.playerName, back.score));
        // Both helpers return null for a file that does not exist.
        Assert.Null(BinarySaver.Load(Path.Combine(dir, "none.bin")));
        Assert.Null(XMLSaver<List<HighscoreEntry>>.Load(Path.Combine(dir, "none.xml")));
    }

    static bool Playing(string clip)
    {
        // An object matches when its name is the clip name plus an underscore, followed by
        // anything, and it carries an AudioSource that is playing.
        return Engine.AllObjects.Any(g => g.name.StartsWith(clip + "_") && g.GetComponent<AudioSource>() != null
            && g.GetComponent<AudioSource>().isPlaying);
    }

    static byte[] Zip(params string[] namesAndTexts)
    {
        // Arguments alternate between an entry name and its text, and each text is written UTF-8
        // encoded.
        MemoryStream ms = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(ms))
        {
            // Disposing the zip stream at the end of the using block completes the archive while
            // leaving ms open, so ToArray runs after the block.
            zip.IsStreamOwner = false;
            for (int i = 0; i < namesAndTexts.Length; i += 2)
            {
                zip.PutNextEntry(new ZipEntry(namesAndTexts[i]));
                byte[] text = Encoding.UTF8.GetBytes(namesAndTexts[i + 1]);
                zip.Write(text, 0, text.Length);
            }
        }
        return ms.ToArray();
    }

    /// <summary>The level server's two files at the code's own paths, on a free port of 127.0.0.1.</summary>
    static HttpListener ServeLevels(int version, byte[] zip, out string url)
    {
        // Port 0 lets the system pick a free port. The probe is stopped so that HttpListener can
        // bind the same number.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        Task.Run(() =>
        {
            while (http.IsListening)
            {
                HttpListenerContext c;
                // GetContext throws once the listener is stopped or disposed, which ends the loop.
                try { c = http.GetContext(); } catch (Exception) { return; }
                string path = c.Request.Url.AbsolutePath;
                // Only two paths answer: the archive bytes, and a JSON body such as {"version":7}.
                // Any other path gets a 404 with an empty body.
                byte[] body = path == "/v1/levels/levels.zip" ? zip
                    : path == "/api/v1/levelsversion" ? Encoding.UTF8.GetBytes("{\"version\":" + version + "}") : null;
                c.Response.StatusCode = body == null ? 404 : 200;
                c.Response.OutputStream.Write(body ?? new byte[0]);
                c.Response.Close();
            }
        });
        return http;
    }
}
