/*
 * Shows a goals popup in one of three layouts picked by the static mode, which callers set before
 * opening the window. Awake reads that mode once, hides all three panels and fills only the
 * matching one. The list layout builds one item per unfinished goal, the completed layout shows
 * keys and a chest, and the reward layout credits currencies and spends five keys. Closing pops
 * the window stack and destroys the object; in the game scene it then opens the win window. The
 * static runtime reference lets other windows test whether this popup exists.
 */
using UnityEngine;
using com.daltarix.madagascar.flurry;

public class WinGoals : BaseWindow
{
    public static WinGoals runtime;

    /// <summary>
    /// Static and read only in Awake, so it must be set before the window is instantiated; changing
    /// it later has no effect on an open window.
    /// </summary>
    public static VisualMode mode;
    public enum VisualMode {GoalsList, GoalCompleted, Reward}

    public GameObject prefab_GoalsList_GoalItem;

    public GameObject goalsList_GO;
    public UIGrid goalsList_Grid;
    public System.Collections.Generic.List<UISprite> goalsList_availableKeysSprites;

    public GameObject goalCompleted_GO;
    public System.Collections.Generic.List<UISprite> goalCompleted_availableKeysSprites;
    public UISprite goalCompleted_sprite_chest;

    public GameObject reward_GO;
    public UILabel reward_lbl_bananaCount;
    public UILabel reward_lbl_pearlCount;

    public GameObject btn_close_cross;
    public GameObject btn_close_ok;

    void Awake()
    {
        runtime = this;

        // All panels start hidden so that only the one matching mode ends up visible.
        goalsList_GO.SetActive(false);
        goalCompleted_GO.SetActive(false);
        reward_GO.SetActive(false);

        if (mode == VisualMode.GoalsList)
        {
            goalsList_GO.SetActive(true);

            foreach (var goal in GlobalDataKeeper.runtime.curNonCompletedGoals)
            {
                var goalItem = NGUITools.AddChild(goalsList_Grid.gameObject, prefab_GoalsList_GoalItem);
                // Prefixes the two-digit child count, so the first item becomes 01_ and later ones
                // follow in insertion order if the grid sorts by name.
                goalItem.name = (goalsList_Grid.transform.childCount.ToString("D2") + "_" + goalItem.name);
                goalItem.transform.GetComponent<GoalsItem>().init(goal.text, goal.isCompleted);
            }
            // Reposition runs once after every item is added, so the grid lays them all out
            // together.
            goalsList_Grid.Reposition();

            handleAvailableKeys(goalsList_availableKeysSprites);

            btn_close_cross.SetActive(true);
            btn_close_ok.SetActive(false);
        }
        else if (mode == VisualMode.GoalCompleted)
        {
            SoundController.SoundPlay("goal_completed", false, false);
            
            goalCompleted_GO.SetActive(true);
            handleAvailableKeys(goalCompleted_availableKeysSprites);
            // Five keys is the count at which the chest shows open; any smaller count keeps it
            // locked.
            if (GlobalDataKeeper.runtime.availableKeys == 5)
            {
                goalCompleted_sprite_chest.spriteName = "treasure-open-1";
            }
            else
            {
                goalCompleted_sprite_chest.spriteName = "treasure-locked-1";
            }
            goalCompleted_sprite_chest.MakePixelPerfect();
            // Takes the first UILabel found under the panel, so the goal text lands in whichever
            // label comes first in its hierarchy.
            goalCompleted_GO.GetComponentInChildren<UILabel>().text = GlobalDataKeeper.runtime.selectedLevel.staticInfo.goal.text;
            Singleton<FlurryHandler>.Instance.GetGoalCompleted(GlobalDataKeeper.runtime.selectedLevel.num);

            btn_close_cross.SetActive(false);
            btn_close_ok.SetActive(true);
        }
        else if (mode == VisualMode.Reward)
        {
            Singleton<FlurryHandler>.Instance.GetChestCompleted();
            
            reward_GO.SetActive(true);
            reward_lbl_bananaCount.text = "1000";
            reward_lbl_pearlCount.text = "10";
            
            // Rewards are applied in Awake, so every opening in Reward mode credits them again and
            // spends another five keys.
            GlobalDataKeeper.runtime.bananas += 1000;
            GlobalDataKeeper.runtime.gems += 10;
            GlobalDataKeeper.runtime.energy += 5;
            GlobalDataKeeper.runtime.availableKeys -= 5;

            btn_close_cross.SetActive(true);
            btn_close_ok.SetActive(false);
        }

    }

    /// <summary>
    /// Marks sprite i as a key when i+1 is within the available count: with 3 keys and 5 sprites,
    /// indices 0 to 2 change and 3 to 4 keep their prefab sprite.
    /// </summary>
    void handleAvailableKeys(System.Collections.Generic.List<UISprite> keysSpritesList)
    {
        for (int i = 0; i < keysSpritesList.Count; i++)
        {
            if ((i + 1) <= GlobalDataKeeper.runtime.availableKeys )
            {
                keysSpritesList[i].spriteName = "key"; 
            }    
        }  
    }
    
    protected override void Start()
    {
        base.Start();
    }

    void btnCloseClick(BaseButton btn)
    {
        // Pops before opening the win window, so that window becomes the new top of the stack.
        MenuController.runtime.openedWindows.Pop();

        Destroy(this.gameObject);

        if (Application.loadedLevelName == "game")
        {
            MenuController.runtime.OpenWindow(MenuController.Window.winWin, false, true);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes only when this window is on top of the stack, so a window opened above
            // it handles the key instead.
            if (MenuController.runtime.openedWindows.Peek() == transform)
            {
                btnCloseClick(null);
            }
        }
    }

    void OnDestroy()
    {
        // Clearing runtime lets WinLevelSelect.btnGoalsClick open a new goals window.
        runtime = null;
    }
}
