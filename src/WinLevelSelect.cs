/*
 * Drives level selection for the current island. Start names and labels each button with its
 * global level number, pulses the level to play, moves friend avatars from the map onto the
 * buttons and starts a coroutine of follow-up popups. The coroutine shows the chest reward, then
 * the rate prompt, then after a restart reopens the last played level, waiting while each window
 * sits on top of the stack. Button names carry the level number, which the click handler parses
 * back to pick the level and open the shop. Zoom or Escape destroys the window, and OnDestroy
 * hands avatars back to the map.
 */
using System;
using UnityEngine;
using System.Collections;
using com.daltarix.madagascar.charboost;
using Object = UnityEngine.Object;

public class WinLevelSelect : BaseWindow
{
    public static WinLevelSelect runtime;

    /// <summary>
    /// Buttons for one island in order; index i is the (i+1)-th level of that pack.
    /// </summary>
    [SerializeField] private btnLevel[] btnLevels;

    public btnLevel[] LevelsButtons
    {
        get { return btnLevels; }
    }

    public GameObject prefab_newLevelParticles;
    public GameObject newLevelParticles;

    public GameObject btn_Zoom;

    void Awake()
    {
        runtime = this;
    }

    protected override void Start()
    {
        for (int i = 0; i < btnLevels.Length; i++ )
        {
            // Global one-based level number: with 12 levels per pack, button 0 on island 2 gets 1
            // + 1 * 12 = 13.
            int lvlNum = (i + 1) + (GlobalDataKeeper.selectedIsland - 1) * OverallConsts.CountLevelsInPack;
            string startLabel = lvlNum.ToString("D2");

            // The btnLvl_ prefix is seven characters, which btnLvlClick strips before parsing, so
            // the two must change together.
            btnLevels[i].gameObject.name = "btnLvl_" + startLabel;
            btnLevels[i].SetLable(startLabel);

            btnLevels[i].CheckLevelStatus();

            // Only the button matching the level to play gets a tween that swings between grey and
            // white repeatedly.
            if (lvlNum == GlobalDataKeeper.runtime.levelToPlay.num)
            {
                TweenColor tweenColor = btnLevels[i].gameObject.AddComponent<TweenColor>();
                tweenColor.from = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f, 1.0f);
                tweenColor.to = Color.white;
                tweenColor.duration = 1.0f;
                tweenColor.style = UITweener.Style.PingPong;

                // The flag is consumed here so the particles appear once per newly opened level.
                if (GlobalDataKeeper.newLevelOpened)
                {
                    GlobalDataKeeper.newLevelOpened = false;
                    newLevelParticles = (GameObject)Instantiate(prefab_newLevelParticles);
                    newLevelParticles.transform.position = btnLevels[i].transform.position;
                    newLevelParticles.SetActive(true);
                }
                else
                {
                    newLevelParticles = null;
                }
            }
        }

        base.Start();
        
        btn_Zoom.GetComponent<UIAnchor>().widgetContainer = WinMap.runtime.rightBorder;
        

        // Avatars move off the map and onto these buttons; OnDestroy moves them back.
        if (WinMap.runtime != null)
        {
            WinMap.runtime.locateFriendsAvatars(false);
        }
        
        locateFriendsAvatars(true);
        WinMap.runtime.touchBlock.SetActive(false);
        StartCoroutine(showPopUps());
    }

    /// <summary>
    /// Runs the popups one after another: each step opens a window, waits a fixed 0.1 s, then polls
    /// every 0.05 s until that window is no longer on top.
    /// </summary>
    IEnumerator showPopUps()
    {
        // At five keys the chest reward opens on its own; Reward mode then credits it and takes
        // the keys.
        if (GlobalDataKeeper.runtime.availableKeys == 5)
        {
            WinGoals.mode = WinGoals.VisualMode.Reward;
            MenuController.runtime.OpenWindow(MenuController.Window.WinGoals, true, false);
            // Fake delay: wait for 0.1 sec because delay between MenuController.runtime.openedWindows.peek() == null
            // and instantiating new GoalsWinow. Else coroutine breaks.
            yield return new WaitForSeconds(0.1f);
        }
        
        while (MenuController.runtime.isPeek(WinGoals.runtime))
        {
            yield return new WaitForSeconds(0.05f);
        }

        WinRateIt.tryShow(GlobalDataKeeper.runtime.levelToPlay.num);
        
        // Fake delay: wait for 0.1 sec because delay between MenuController.runtime.openedWindows.peek() == null
        // and instantiating new WinRateIt. Else coroutine breaks.
        yield return new WaitForSeconds(0.1f);

        while (MenuController.runtime.isPeek(WinRateIt.runtime))
        {
            yield return new WaitForSeconds(0.05f);
        }

        // After a restart the last played level reopens as if its button were clicked: with 12 per
        // pack, level 13 maps to index (13 - 1) % 12 = 0.
        if (GlobalDataKeeper.fromRestart)
        {
            btnLvlClick(btnLevels[(GlobalDataKeeper.runtime.lastPlayedLevel.num - 1) % OverallConsts.CountLevelsInPack].btn);
            WinMap.runtime.touchBlock.SetActive(false);
            // Reset so later openings of this window do not reopen the level again.
            GlobalDataKeeper.fromRestart = false;
        }
    }

    void btnLvlClick(BaseButton btn)
    {
        Singleton<CBHandler>.Instance.incPointsForShowing();
        Singleton<CBHandler>.Instance.tryShow();
        
        // Skips the seven characters of the btnLvl_ prefix and parses the rest: a name ending in
        // 05 yields 5 and selects levels[4].
        int btnId = Int32.Parse(btn.name.Remove(0, 7));
        
        GlobalDataKeeper.runtime.selectedLevel = GlobalDataKeeper.runtime.levels[btnId - 1];
        MenuController.runtime.OpenWindow(MenuController.Window.winShop, true, false);
    }

    void btnGoalsClick(BaseButton btn)
    {
        Debug.Log("btnGoalsClick");

        // A click while a goals window already exists does nothing, so only one is open at a time.
        if (WinGoals.runtime == null)
        {
            WinGoals.mode = WinGoals.VisualMode.GoalsList;
            MenuController.runtime.OpenWindow(MenuController.Window.WinGoals, true, false);
        }
    }

    void btnSettingsClick(BaseButton btn)
    {
        MenuController.runtime.OpenWindow(MenuController.Window.winSettings, true, false);
    }

    void btnZoomClick(BaseButton btn)
    {
        for (int i = 0; i < ((GlobalDataKeeper.runtime.levels.Count - 1) / OverallConsts.CountLevelsInPack); i++)
        {
            if (i == GlobalDataKeeper.selectedIsland - 1)
            {
                if ((GlobalDataKeeper.selectedIsland - 1) != ((GlobalDataKeeper.runtime.lastPlayedLevel.num - 1) / OverallConsts.CountLevelsInPack))
                {
                    continue;
                }
            }
        }

        // Destroy takes effect at the end of the frame, so OnDestroy's avatar hand-back runs after
        // onLevelSelectClose returns.
        GlobalDataKeeper.fromLevel = false;
        Destroy(this.gameObject);
        MenuController.runtime.openedWindows.Pop();

        Debug.Log("btnZoomClick");
        WinMap.runtime.onLevelSelectClose(); 
    }
    
    public void locateFriendsAvatars(bool isLocate)
    {
        if (isLocate)
        {
            if (AvatarsStorage.Instance.friends.Count == 0)
            {
                return;
            }

            foreach (var friend in AvatarsStorage.Instance.friends)
            {
                // Uses the level after the friend's current one, capped at CountLevels - 1; with
                // 12 per pack, currentLevel 12 gives 13, island 1, button 1.
                int friendLevel = friend.currentLevel + 1 > OverallConsts.CountLevels - 1 ? OverallConsts.CountLevels - 1 : friend.currentLevel + 1;

                int friendIsland = friendLevel / OverallConsts.CountLevelsInPack;
                // Clamps to the last island so no friend maps past it.
                if (friendIsland >= OverallConsts.CountIsland)
                {
                    friendIsland = OverallConsts.CountIsland - 1;
                }

                // selectedIsland is one-based, hence the minus one before comparing with the
                // zero-based island.
                if (GlobalDataKeeper.selectedIsland - 1 == friendIsland)
                {
                    btnLevels[friendLevel % OverallConsts.CountLevelsInPack].friendsAvatars.add(friend.avatar);
                }
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts like the zoom button, but only when this window is on top of the stack.
            if (MenuController.runtime.openedWindows.Peek() == transform)
            {
                btnZoomClick(null);
            }
        }
    }

    void OnDestroy()
    {
        locateFriendsAvatars(false);
        // The map is checked before getting the avatars back, since it may no longer exist.
        if (WinMap.runtime != null)
        {
            WinMap.runtime.locateFriendsAvatars(true);
        }
        
        runtime = null;
    }
}
