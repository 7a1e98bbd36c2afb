/*
 * Persistent singleton that loads player progress from PlayerPrefs into a list of LevelInfo
 * objects and into currency, energy and level-selection properties, raises change events from
 * their setters, and writes everything back in Save, which runs on quit and after each high-score
 * attempt. Awake keeps the first instance across scene loads and prepares the level-update
 * folders. Start then launches the coroutine that fetches a version number and a zipped level set,
 * loads saved data, folds some per-island preference keys into level-number keys, and switches to
 * the interface or game scene once the friends download calls back. Update recharges energy from
 * elapsed wall-clock time, and loadLevel wraps scene loads with an input lockout and an optional
 * loading panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Prime31;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Enum = System.Enum;

public class GlobalDataKeeper : MonoBehaviour
{
    //настройки уровней
    public List<LevelInfo> levels;

    private string _playerName;

    public delegate void StringValueChanged(string newValue);

    public delegate void IntValueChanged(int newValue);

    public delegate void LevelInfoValueChanged(LevelInfo newValue);

    /// <summary>
    /// Each event fires from its property setter before the backing field is assigned, and only
    /// when the value actually differs.
    /// </summary>
    public event StringValueChanged event_playerNameChanged;
    public event IntValueChanged event_bananasChanged;
    public event IntValueChanged event_gemsChanged;
    public event IntValueChanged event_energyChanged;

    public event LevelInfoValueChanged event_lastPlayedLevelChanged;
    public event LevelInfoValueChanged event_levelToPlayChanged;
    public event LevelInfoValueChanged event_selectedLevelChanged;

	/// <summary>
	/// Save writes this under C_PLAYERAVATAR_KEY and Load reads it back, bypassing the property.
	/// </summary>
	protected string m_playerAvatarUrl;
	/// <summary>
	/// Gets or sets the avatar URL.
	/// </summary>
	/// <value>The avatar URL.</value>
	public string playerAvatarUrl
	{
		get
		{
			return m_playerAvatarUrl;
		}
		set
		{
			m_playerAvatarUrl = value;
		}
	}

	public Texture playerAvatar;

    /// <summary>
    /// Avatar textures keyed by string; created empty in Awake.
    /// </summary>
    public Dictionary<string, Texture2D> friendsAvatars;

    public List<com.daltarix.madagascar.scores.PlayerDescription> m_friends;
	protected string C_PLAYERAVATAR_KEY = "playerAvatarUrl";
    public bool isAlertOn = true;
	/// <summary>
	/// Read live from FB.IsLoggedIn on each access, not stored.
	/// </summary>
	public bool isSignedIn { get { return FB.IsLoggedIn; } }
    public string playerName
    {
        get { return _playerName; }
        // Handlers receive the new value while the getter still returns the previous one, because
        // the field is assigned afterwards.
        set
        {
            if (_playerName != value && event_playerNameChanged != null)
            {
                event_playerNameChanged(value);
            }
            _playerName = value;
        }
    }

    private int _bananas;
    private int _gems;
    private int _energy;

    public int bananas
    {
        get { return _bananas; }
        // No clamping here, unlike gems; any int is stored as given.
        set
        {
            if (_bananas != value && event_bananasChanged != null)
            {
                event_bananasChanged(value);
            }
            _bananas = value;
        }
    }

    public int gems
    {
        get { return _gems; }
        set
        {
            // Negative amounts are raised to 0 before the comparison, so setting -3 stores 0 and
            // fires the event only if gems was not already 0.
            value = Mathf.Max(value, 0);
            if (_gems != value && event_gemsChanged != null)
            {
                event_gemsChanged(value);
            }
            _gems = value;
        }
    }

    public int energy
    {
        get { return _energy; }
        set
        {
            // Accepts -1 and upward; anything lower is logged as an error and leaves energy
            // unchanged. Values above 5 are capped, so setting 7 stores 5.
            if (value >= -1)
            {
                value = Mathf.Min(value, 5);
                if (_energy != value && event_energyChanged != null)
                {
                    event_energyChanged(value);
                }
                _energy = value;
            }
            else
            {
                Debug.LogError("energy sub >= 2: " + value);
            }
        }
    }

    private LevelInfo _lastPlayedLevel;

    public LevelInfo lastPlayedLevel
    {
        get { return _lastPlayedLevel; }
        set
        {
            // Compares references, so assigning the same LevelInfo object again fires nothing.
            if (_lastPlayedLevel != value && event_lastPlayedLevelChanged != null)
            {
                event_lastPlayedLevelChanged(value);
            }
            _lastPlayedLevel = value;
        }
    }

    private LevelInfo _levelToPlay;

    public LevelInfo levelToPlay
    {
        get { return _levelToPlay; }
        set
        {
            if (_levelToPlay != value && event_levelToPlayChanged != null)
            {
                event_levelToPlayChanged(value);
            }
            _levelToPlay = value;
        }
    }

    private LevelInfo _selectedLevel;

    public LevelInfo selectedLevel
    {
        get { return _selectedLevel; }
        set
        {
            if (_selectedLevel != value && event_selectedLevelChanged != null)
            {
                event_selectedLevelChanged(value);
            }
            _selectedLevel = value;
        }
    }

    public int availableKeys = 0;

    /// <summary>
    /// Filled by Load with every level goal whose type is not None, whatever its isCompleted flag.
    /// </summary>
    public List<GoalInfo> curNonCompletedGoals;

    /// <summary>
    /// Set by the first Awake; later instances destroy themselves, so other classes reach the data
    /// through this field.
    /// </summary>
    public static GlobalDataKeeper runtime = null;

    public bool isMusicOn
    {
        // Forwards to SoundController's static switch; nothing is stored on this object.
        get { return SoundController.MusicSwitch; }
        set { SoundController.MusicSwitch = value; }
    }

    public bool isSoundOn
    {
        get { return SoundController.SoundSwitch; }
        set { SoundController.SoundSwitch = value; }
    }

    public static int selectedIsland = 0;

    public static bool fromLevel = false;
    public static bool fromRestart = false;
    public static bool newLevelOpened = false;

    /// <summary>
    /// One energy point per 60 minutes; refreshEnergyCount divides the elapsed time by this.
    /// </summary>
    public TimeSpan time_energyRecharge = new TimeSpan(0, 60, 0); 
    /// <summary>
    /// Start of the current recharge interval; advanced by whole intervals as energy is granted.
    /// </summary>
    public DateTime time_lastEnergyGain;
    /// <summary>
    /// False until Load has set time_lastEnergyGain; gates both refreshEnergyCount and the
    /// timestamp write in Save.
    /// </summary>
    public bool lastEnergyGainInit = false;

    public GameObject panel_loading;
    /// <summary>
    /// Instance created by showLoadingPanel and destroyed by hideLoadingPanel.
    /// </summary>
    GameObject _loadingPanel;

    public string updatesLink;
    public string versionLink;

    public string updatesDirectory;
    public string updatesZipFilePath;

    /// <summary>
    /// Shared by both requests in checkLevelsUpdates; reassigned for the archive download.
    /// </summary>
    WWW downloader;

    /// <summary>
    /// Because of the Conditional attribute, calls to this method compile away unless DEVELOPMENT
    /// is defined, so the links set in Awake stay in use otherwise. Start calls it after Awake, so
    /// it overrides those links.
    /// </summary>
    [Conditional("DEVELOPMENT")]
    void setUpDebugLinks() {
        // если на девелоперском сервере(default состояние), то корректируем урлы уровней на девелоперские
        if (PlayerPrefs.HasKey("ReleaseLevelServer"))
        {
            // A ReleaseLevelServer key of any value selects these links; its absence selects the
            // development links below.
            updatesLink = "http://levels.example/v1/levels/levels.zip";
            versionLink = "http://levels.example/api/v1/levelsversion";
        }
        else
        {
            updatesLink = "http://dev.levels.example/v1/levels/levels.zip";
            versionLink = "http://dev.levels.example/api/v1/levelsversion";
        }
    }

    void Awake()
    {
        // все глобальные настройки, которые относятся не к данным по самим уровням, а к общим глобальным переменным

        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // Init static global demands
        if (runtime != null)
        {
            DestroyImmediate(gameObject); // singlton instance already exist, destroy current obj and exit.
            return;
        }
        // The instance is claimed before the handlers are initialised, and DontDestroyOnLoad keeps
        // it alive through the scene switch made later in loadingGameSceen.
        runtime = this;
        DontDestroyOnLoad(gameObject);

        // Only the surviving instance reaches these calls, so each handler is initialised once, in
        // this order.
        Singleton<com.daltarix.madagascar.tapjoy.TapjoyHandler>.Instance.init();
        Singleton<com.daltarix.madagascar.flurry.FlurryHandler>.Instance.init();
        Singleton<com.daltarix.madagascar.charboost.CBHandler>.Instance.init();
        Singleton<FacebookHandler>.Instance.init();
        Singleton<CommonController>.Instance.init();

        friendsAvatars = new Dictionary<string, Texture2D>();

        // Default links; setUpDebugLinks in Start may replace them in development builds.
        updatesLink = "http://levels.example/v1/levels/levels.zip";
        versionLink = "http://levels.example/api/v1/levelsversion";
        // Both paths sit under persistentDataPath, so unpacked levels stay on disk between runs.
        updatesDirectory = Application.persistentDataPath + "/LevelsXml/";
        updatesZipFilePath = Application.persistentDataPath + "/zip/levels.zip";

        if (!Directory.Exists(updatesDirectory))
        {
            Directory.CreateDirectory(updatesDirectory);
        }
        else
        {
            // An existing folder is pruned of every file except .xml ones; a file that cannot be
            // deleted is left in place and the exception ignored.
            string[] allfiles = Directory.GetFiles(updatesDirectory);

            foreach (var file in allfiles)
            {
                if (Path.GetExtension(file) != ".xml")
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (SystemException e)
                    {
                    }
                }
            }
        }

        // File.WriteAllBytes in checkLevelsUpdates needs this folder to exist.
        if (!Directory.Exists(Application.persistentDataPath + "/zip/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/zip/");
        }
    }

    void Start()
    {
        // The level files the update unpacks are read by the next start's Load.
        setUpDebugLinks();
        StartCoroutine(checkLevelsUpdates());
        // Load must run before PlayerPrefsCorrection, which reads levelToPlay and lastPlayedLevel.
        Load();
        PlayerPrefsCorrection();

        // The scene switch waits for the friends download; loadingGameSceen runs as its callback.
        Singleton<FacebookHandler>.Instance.downloadFriendsAndMe(loadingGameSceen);
    }

    private void loadingGameSceen()
    {
        ParticleReferantial.fictiveCreate();

        // Players at level 5 or beyond go to the map interface; levels 1 to 4 go straight into the
        // game with that level selected. Neither path shows the loading panel.
        if (levelToPlay.num >= 5)
        {
            loadLevel("interface", false);
        }
        else
        {
            selectedLevel = levelToPlay;
            loadLevel("game", false);
        }

        Input.multiTouchEnabled = false;
    }

    IEnumerator checkLevelsUpdates() {
        Debug.Log("GDK::checkLevelsUpdates()");
        Debug.Log("updates directory: " + updatesDirectory);

        // A network error in either request ends the coroutine with nothing written or saved.
        downloader = new WWW(versionLink);
        yield return downloader;

        if (!string.IsNullOrEmpty(downloader.error)) {
            Debug.Log("error downloading version");
            yield break;
        }

        // Expects a JSON object whose version field parses as an integer; otherwise int.Parse
        // throws and the coroutine stops.
        int avaialbeVersion = int.Parse(downloader.text.dictionaryFromJson()["version"].ToString());
        // -1 stands for no stored version.
        int currentVersion = PlayerPrefs.GetInt("levelsVersion", -1);

        Debug.Log(string.Format("available version: {0}; current version: {1}", avaialbeVersion, currentVersion));

        // currentVersion is only logged; the archive is fetched whatever the two numbers are.
        downloader = new WWW(updatesLink);
        yield return downloader;

        if (!string.IsNullOrEmpty(downloader.error)) {
            Debug.Log("error downloading updates");
            yield break;
        }

        // Overwrites any earlier archive at updatesZipFilePath.
        File.WriteAllBytes(updatesZipFilePath, downloader.bytes);

        unpackLevelsZip();

        // The version is stored only after unpacking returns, so an exception during unpack leaves
        // the previous number in place.
        PlayerPrefs.SetInt("levelsVersion", avaialbeVersion);
        PlayerPrefs.Save();

        currentVersion = PlayerPrefs.GetInt("levelsVersion", -1);
        Debug.Log(string.Format("available version: {0}; current version: {1}", avaialbeVersion, currentVersion));
    }

    private void unpackLevelsZip() {
        using ZipInputStream zipStream = new ZipInputStream(File.OpenRead(updatesZipFilePath));
        ZipEntry entry;
        // A trailing separator is added so the prefix test below cannot match a sibling folder
        // such as LevelsXmlOther.
        string baseFullPath = Path.GetFullPath(updatesDirectory);
        if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            baseFullPath += Path.DirectorySeparatorChar;
        }

        while ((entry = zipStream.GetNextEntry()) != null)
        {
            // Directory entries have an empty file name and are skipped.
            string fileName = Path.GetFileName(entry.Name);
            if (fileName != String.Empty)
            {
                // Entry names are rewritten to the Level_ form: level_12.xml becomes Level_12.xml,
                // then Level12.xml, then Level_12.xml again, and Level12.xml ends the same way.
                string targetPath = Path.GetFullPath(updatesDirectory +
                    entry.Name.Replace("level", "Level").Replace("_", string.Empty).Replace("Level", "Level_"));
                // Entries whose resolved path leaves updatesDirectory, for example through ../
                // segments, are skipped.
                if (!targetPath.StartsWith(baseFullPath, StringComparison.Ordinal))
                {
                    Debug.Log("skipping zip entry outside updates directory: " + entry.Name);
                    continue;
                }
                using (FileStream streamWriter = File.Create(targetPath))
                {
                    int size = 2048;
                    byte[] data = new byte[2048];
                    // Copies the current entry in 2048-byte chunks; Read returns 0 at the end of
                    // that entry.
                    while (true)
                    {
                        size = zipStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    public void loadLevel(string levelName, bool showPanel = true)
    {
        // Runs as a coroutine on this persistent object, so it keeps going after the old scene
        // unloads.
        StartCoroutine(loadLevelWithPanel(levelName, showPanel));
    }

    IEnumerator loadLevelWithPanel(string levelName, bool showPanel = true)
    {
        UICamera cam = GameObject.FindObjectOfType(typeof (UICamera)) as UICamera;
        // Lowers the near clip plane to -30 when it is higher, the same z at which
        // showLoadingPanel places the panel.
        if (cam.camera.nearClipPlane > -30f)
        {
            cam.camera.nearClipPlane = -30f;
        }
        // Touch and mouse input stay off until the async load reports isDone.
        cam.useTouch = false;
        cam.useMouse = false;

        if (showPanel)
        {
            showLoadingPanel();
        }

        // Polled once per frame; the camera found above is re-enabled afterwards.
        AsyncOperation loading = Application.LoadLevelAsync(levelName);
        while (!loading.isDone)
        {
            yield return true;
        }

        cam.useTouch = true;
        cam.useMouse = true;
    }

    public void showLoadingPanel()
    {
        // Blocks map touches while the panel is up, if the map window exists.
        if (WinMap.runtime != null)
        {
            WinMap.runtime.touchBlock.SetActive(true);
        }

        // Parented under the object named Anchor in the current scene, at unit scale and local z
        // -30.
        _loadingPanel = Instantiate(runtime.panel_loading) as GameObject;
        _loadingPanel.transform.parent = GameObject.Find("Anchor").transform;
        _loadingPanel.transform.localScale = Vector3.one;
        _loadingPanel.transform.localPosition = Vector3.zero + new Vector3(0, 0, -30);
    }

    public void hideLoadingPanel()
    {
        if (WinMap.runtime != null)
        {
            WinMap.runtime.touchBlock.SetActive(false);
        }

        if (_loadingPanel != null)
        {
            Destroy(_loadingPanel);
        }
    }

    public void Load()
    {
        // Rebuilds every level from scratch, so a second call discards in-memory progress not yet
        // saved.
        levels = new List<LevelInfo>();
        int xmlLevelsCount = Common.getXMLLevelsCount();

        if (xmlLevelsCount > OverallConsts.CountLevels)
        {
            xmlLevelsCount = OverallConsts.CountLevels;
        }
        curNonCompletedGoals = new List<GoalInfo>();

        bonusControll.addFirstStartingBonus();

        int levelToPlay = Mathf.Min(PlayerPrefs.GetInt("levelToPlay", 1), OverallConsts.CountLevels);
        int lastPlayedLevel = Mathf.Min(PlayerPrefs.GetInt("lastPlayedLevel", 1), OverallConsts.CountLevels);

        for (int i = 0; i < OverallConsts.CountLevels; i++)
        {
            // Levels beyond the XML set reuse the last XML level's static data: with 100 levels
            // and 60 XML files, i = 70 loads XML level 60, and num is reset to 71 further down.
            int xmlIndex = i < xmlLevelsCount ? i : xmlLevelsCount - 1;

            LevelInfo l = new LevelInfo();
            l.num = xmlIndex + 1;
            l.buyedBoosts = new List<Boost>();
            // PlayerPrefs keys use the zero-based index i, while num is one-based.
            l.gainedStars = PlayerPrefs.GetInt("Level_" + i + "_stars", 0);
            l.playerHighScore = PlayerPrefs.GetInt("Level_" + i + "_playerHighscore", 0);
            l.scoreBoard = new List<HighscoreEntry>();
            l.staticInfo = Common.getLevelInfoFromXML(l.num);

            // Each board gets exactly 10 rows; Save and addPlayerHighscore index rows 0 to 9.
            for (int j = 0; j < 10; j++)
            {
                HighscoreEntry h = new HighscoreEntry();
                h.playerName = "NPC " + (j + 1);
                // Default scores fall from 1.5 times the third star's points to below zero: with
                // 1000 points, row 0 gets 1500, row 4 gets 300, row 5 gets 0 and row 9 gets -1200.
                // Saved names and scores then override these defaults.
                h.score = (int)(l.staticInfo.stars[2].nedeedPoints * 1.5f * (1 - j / 5.0f));

                h.playerName = PlayerPrefs.GetString("Level_" + i + "highscore_" + j + "_name", h.playerName);
                h.score = PlayerPrefs.GetInt("Level_" + i + "highscore_" + j + "_score", h.score);
                l.scoreBoard.Add(h);
            }

            var goal = l.staticInfo.goal;
            string goalLevelKey = string.Format("Level_{0}_goalIsCompleted", i);
            // The completed flag is restored onto the goal object taken from the level's static
            // info.
            goal.isCompleted = PlayerPrefs.GetInt(goalLevelKey, 0) == 1;
            if (goal.type != GoalInfo.GoalType.None)
            {
                curNonCompletedGoals.Add(goal);
            }

            l.num = i + 1;
            levels.Add(l);
        }
        // this. is needed because locals of the same names shadow the properties. The saved
        // numbers, capped at CountLevels above, serve as one-based indexes, and these assignments
        // fire the change events.
        this.lastPlayedLevel = levels[lastPlayedLevel - 1];
        this.levelToPlay = levels[levelToPlay - 1];
        bananas = PlayerPrefs.GetInt("bananas", 0);
        gems = PlayerPrefs.GetInt("gems", 0);
        // Energy defaults to full (5); the setter clamps whatever is stored.
        energy = PlayerPrefs.GetInt("energy", 5);

        playerName = PlayerPrefs.GetString("PlayerName", "Player");
        isMusicOn = PlayerPrefsX.GetBool("isMusicOn", true);
        isSoundOn = PlayerPrefsX.GetBool("isSoundOn", true);
        isAlertOn = PlayerPrefsX.GetBool("isAlertOn", true);
        availableKeys = PlayerPrefs.GetInt("availableKeys", 0);

		// Empty when the key is missing.
		m_playerAvatarUrl = PlayerPrefs.GetString(C_PLAYERAVATAR_KEY);
        String tmp = PlayerPrefs.GetString("time_lastEnergyGain", String.Empty);
        // An empty value, which Save writes when energy is full, starts the recharge timer from
        // now.
        if (tmp == String.Empty)
        {
            time_lastEnergyGain = DateTime.Now;
        }
        else
        {
            // Parses the text Save wrote with ToString, using the current culture.
            time_lastEnergyGain = DateTime.Parse(tmp);
        }
        // From here on refreshEnergyCount runs and Save writes the timestamp.
        lastEnergyGainInit = true;
    }

    public void addPlayerHighscore(int lvlNum, int score)
    {
        // lvlNum is one-based; numbers above the level count are logged and ignored.
        if (lvlNum > levels.Count)
        {
            Debug.LogError("Error addPlayerHighscore: " + lvlNum + "not correct");
            return;
        }
        addPlayerHighscore(levels[lvlNum - 1], score);
    }

    public void addPlayerHighscore(LevelInfo lvl, int score)
    {
        // Only a new personal best changes the board, but Save runs either way.
        if (score > lvl.playerHighScore)
        {
            int i = -1;
            // Finds the player's existing row by name; with duplicate names the last match wins.
            for (int j = 0; j < lvl.scoreBoard.Count; j++)
            {
                if (lvl.scoreBoard[j].playerName == GlobalDataKeeper.runtime.playerName)
                {
                    i = j;
                }
            }

            for (int j = 0; j < 10; j++)
            {
                // The new row goes above the first row it beats, making 11 rows. If the player
                // already had a row at i, the row now at i + 1 is removed, which is that old row
                // whenever the insert point j was at or above i; otherwise the bottom row is
                // dropped.
                if (score > lvl.scoreBoard[j].score)
                {
                    lvl.scoreBoard.Insert(j, new HighscoreEntry {playerName = playerName, score = score});
                    if (i != -1)
                    {
                        lvl.scoreBoard.RemoveAt(i + 1);
                    }
                    else
                    {
                        lvl.scoreBoard.RemoveAt(lvl.scoreBoard.Count - 1);
                    }
                    break;
                }
            }
            // Updated even when the score is too low to enter the top 10.
            lvl.playerHighScore = score;
        }
        Save();
    }

    void Update()
    {
        refreshEnergyCount();
    }

    private void refreshEnergyCount()
    {
        // Skipped in the preloader scene and until Load has restored the timestamp.
        if (Application.loadedLevelName == "preloader" || !lastEnergyGainInit)
        {
            return;
        }

        TimeSpan dif = DateTime.Now.Subtract(time_lastEnergyGain);
        // A negative difference, as after the device clock moves back, restarts the interval from
        // now.
        if (dif.CompareTo(TimeSpan.Zero) < 0)
        {
            time_lastEnergyGain = DateTime.Now;
            dif = TimeSpan.Zero;
        }

        if (energy != 5 && dif.TotalSeconds >= time_energyRecharge.TotalSeconds)
        {
            // Counts whole intervals: with 60 minutes per point, 150 minutes elapsed and energy 2,
            // the gain is 2, energy becomes 4 and the timestamp moves 120 minutes forward, keeping
            // the remaining 30 minutes of progress. The gain is capped at what is missing from 5.
            int energyGain = (int) dif.TotalSeconds/(int) time_energyRecharge.TotalSeconds;

            energyGain = Math.Min(5 - energy, energyGain);

            if (energyGain < 0)
            {
                energyGain = 0;
                time_lastEnergyGain = DateTime.Now;
                return;
            }

            energy += energyGain;

            for (int i = 0; i < energyGain; ++i)
            {
                time_lastEnergyGain = time_lastEnergyGain.Add(time_energyRecharge);
            }
        }

        // At full energy the timestamp tracks now, so a point spent later needs a whole interval
        // to come back.
        if (energy == 5)
        {
            time_lastEnergyGain = DateTime.Now;
        }
    }

    public void Save()
    {
        // Writes under the same keys Load reads, using the zero-based index.
        for (int i = 0; i < levels.Count; i++)
        {
            LevelInfo l = levels[i];
            PlayerPrefs.SetInt("Level_" + i + "_stars", l.gainedStars);
            PlayerPrefs.SetInt("Level_" + i + "_playerHighscore", l.playerHighScore);
            // Reads rows 0 to 9, the ten rows Load creates and addPlayerHighscore keeps.
            for (int j = 0; j < 10; j++)
            {
                PlayerPrefs.SetString("Level_" + i + "highscore_" + j + "_name", l.scoreBoard[j].playerName);
                PlayerPrefs.SetInt("Level_" + i + "highscore_" + j + "_score", l.scoreBoard[j].score);
            }

            var goal = l.staticInfo.goal;
            string goalLevelKey = string.Format("Level_{0}_goalIsCompleted", i);
            PlayerPrefs.SetInt(goalLevelKey, goal.isCompleted ? 1 : 0);
        }
        // Stores one-based level numbers, which Load turns back into indexes by subtracting one.
        PlayerPrefs.SetInt("lastPlayedLevel", lastPlayedLevel.num);
        PlayerPrefs.SetInt("levelToPlay", levelToPlay.num);
        PlayerPrefs.SetInt("bananas", bananas);
        PlayerPrefs.SetInt("gems", gems);
        PlayerPrefs.SetInt("energy", energy);
        PlayerPrefsX.SetBool("isMusicOn", isMusicOn);
        PlayerPrefsX.SetBool("isSoundOn", isSoundOn);
        PlayerPrefsX.SetBool("isAlertOn", isAlertOn);
        PlayerPrefs.SetInt("availableKeys", availableKeys);
		PlayerPrefs.SetString(C_PLAYERAVATAR_KEY, m_playerAvatarUrl);
        // Before Load has run, the stored timestamp is left untouched.
        if (lastEnergyGainInit)
        {
            if (energy != 5)
            {
                // An empty string at full energy makes Load start the timer from now.
                PlayerPrefs.SetString("time_lastEnergyGain", time_lastEnergyGain.ToString());
            }
            else
            {
                PlayerPrefs.SetString("time_lastEnergyGain", String.Empty);
            }
        }

        PlayerPrefs.Save();
    }

    private void PlayerPrefsCorrection()
    {
        // Any nonzero per-island key sets the flag; all of those keys are deleted whatever their
        // value.
        int fillbyValue = -1;
        for (int packIndex = 1; packIndex <= OverallConsts.CountIsland; packIndex++)
        {
            string key = "lemur_head_animation_showed_" + packIndex;
            int val = PlayerPrefs.GetInt(key, 0);
            if (val != 0)
            {
                fillbyValue = packIndex;
            }
            PlayerPrefs.DeleteKey(key);
        }
        // Raises the level-based key to levelToPlay.num but never lowers it.
        if (fillbyValue != -1)
        {
            string key = "lemur_head_animation_showed_onLevel";
            int val = PlayerPrefs.GetInt(key, 0);
            int correctVal = levelToPlay.num;
            if (correctVal > val)
            {
                PlayerPrefs.SetInt(key, correctVal);
            }
        }
        fillbyValue = -1;
        // curIsland is read and deleted the same way; a nonzero value raises
        // lemur_head_Island_onLevel to lastPlayedLevel.num.
        string oldKey = "curIsland";
        int oldVal = PlayerPrefs.GetInt(oldKey, 0);
        if (oldVal != 0)
        {
            fillbyValue = oldVal;
        }
        PlayerPrefs.DeleteKey(oldKey);
        if (fillbyValue != -1)
        {
            string key = "lemur_head_Island_onLevel";
            int val = PlayerPrefs.GetInt(key, 0);
            int correctVal = lastPlayedLevel.num;
            if (correctVal > val)
            {
                PlayerPrefs.SetInt(key, correctVal);
            }
        }
        PlayerPrefs.Save();
    }

    private void OnApplicationQuit()
    {
        // Persists progress when the application exits.
        Save();
    }
}
