/*
 * Builds one prefab for each window MenuController can open and keeps them in All, keyed by
 * MenuController.Window. Window makes a root on the Interface layer with UIRootScale, a
 * screen-sized box and a background sprite. It adds the window's component and hands it, with the
 * root, to a fill method that creates the labels, sprites and buttons and assigns them to the
 * component's fields. Make must run before Scenes.Menu reads All, which copies each entry into
 * MenuController's field named prefab_ plus the key. A button named "x_" is routed by BaseWindow
 * to an xClick call, while a MsgButton calls the named method on the window directly.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// One prefab per window MenuController opens (named as its MenuController.Window value), with the
/// buttons the window's code names and the labels and sprites its fields point at. A window's root
/// carries UIRootScale (MenuController tells it whether it is a pop-up) and a full-screen collider
/// that keeps taps from what lies behind it.
/// </summary>
public static class WindowPrefabs
{
    /// <summary>
    /// Only Make fills this, one entry per Window call, through the indexer, so a repeated kind
    /// would replace the earlier prefab. Scenes.Menu looks up a MenuController field named
    /// "prefab_" plus each key, so every key needs such a public field.
    /// </summary>
    public static readonly Dictionary<MenuController.Window, GameObject> All = new Dictionary<MenuController.Window, GameObject>();

    /// <summary>Builds the window's root and component, lets fill add the rest, and keeps the prefab.</summary>
    static void Window<T>(MenuController.Window kind, string background, System.Action<T, Transform> fill) where T : Component
    {
        // The root's name is the enum value, and that name also ends the prefab's path below.
        GameObject root = Obj(kind.ToString(), null);
        root.layer = Layer("Interface");
        root.AddComponent<UIRootScale>();
        // 768 by 1024 interface pixels is the full interface height that Scenes sets up, so this
        // box spans the screen.
        Box(root, new Vector3(768, 1024, 1));
        // The background sits at z 1; fill methods place content at z -1 or lower, which puts it
        // in front.
        Sprite("background", root.transform, background, new Vector3(0, 0, 1), 600, 800);
        // The component exists before fill runs, so fill can assign its fields and use its
        // gameObject as a message target.
        fill(root.AddComponent<T>(), root.transform);
        // Objects that fill creates are added after the root's layer was set, so the whole tree is
        // put on Interface again here.
        SetLayer(root, Layer("Interface"));
        All[kind] = Prefab(root, "Host/Windows/" + kind);
    }

    static BaseButton Close(Transform parent)
    {
        // Placed at (260, 360), inside the top-right corner of the 600 by 800 background, whose
        // half-extents are 300 and 400.
        return Button("btnClose_", parent, "btn_close", null, new Vector3(260, 360, -1), 60, 60);
    }

    public static void Make()
    {
        Window<WinVCBank>(MenuController.Window.WinVCBank, "bank_bg", Bank);
        Window<WinOutOf>(MenuController.Window.WinOutOf, "outof_bg", OutOf);
        Window<WinGoals>(MenuController.Window.WinGoals, "goals_bg", Goals);
        Window<WinSettings>(MenuController.Window.winSettings, "settings_bg", Settings);
        Window<WinLevelSelect>(MenuController.Window.winLevelSelect, "levelselect_bg", LevelSelect);
        Window<WinShop>(MenuController.Window.winShop, "shop_bg", Shop);
        Window<WinTutorial>(MenuController.Window.WinTutorial, "tutorial_bg", Tutorial);
        Window<WinBoostInfo>(MenuController.Window.WinBoostInfo, "boostinfo_bg", BoostInfo);
        Window<WinRateIt>(MenuController.Window.WinRateIt, "rateit_bg", RateIt);
        // This window has only its background; the empty fill adds nothing.
        Window<WinBubbling>(MenuController.Window.WinBubbling, "bubbling", (w, c) => { });
        Window<WinWin>(MenuController.Window.winWin, "win_bg", Win);
        Window<WinPause>(MenuController.Window.winPause, "pause_bg", Pause);
        Window<WinMessageLose>(MenuController.Window.WinLoseMessage, "lose_bg", LoseMessage);
        Window<WinExtraAmun>(MenuController.Window.WinExtraAmun, "extra_bg", ExtraAmun);
    }

    /// <summary>Four offers; the buy buttons reach WinVCBank's buyButton_N through UIButtonMessage.</summary>
    static void Bank(WinVCBank w, Transform c)
    {
        w.cur_price_label = Sprite("cur_price", c, "19-99", new Vector3(0, 300, -1));
        string[] fns = { "buyButton_1", "buyButton_5", "buyButton_10", "buyButton_20" };
        for (int i = 0; i < 4; i++)
        {
            // Rows are 130 pixels apart, starting at y 180: 180, 50, -80 and -210.
            Vector3 p = new Vector3(0, 180 - i * 130, -1);
            w.sprite_currencyIcons.Add(Sprite("icon_" + (i + 1), c, "buy_pos" + (i + 1), p + new Vector3(-200, 0, 0), 80, 80));
            w.lbl_offers.Add(Label("lbl_offer_" + (i + 1), c, "", p + new Vector3(-60, 0, 0)));
            // Offer 1 has no old price, so lbl_old_offers and lines_old_price each hold three
            // entries, for offers 2 to 4; entry i-1 of those lists belongs to entry i of
            // lbl_offers.
            if (i > 0)
            {
                w.lbl_old_offers.Add(Label("lbl_old_offer_" + (i + 1), c, "", p + new Vector3(-60, 35, 0)));
                w.lines_old_price.Add(Sprite("line_old_" + (i + 1), c, "line_old_price", p + new Vector3(-60, 35, -1), 80, 4));
            }
            // Each buy button's object name is the same string as the WinVCBank method it calls.
            MsgButton(fns[i], c, w.gameObject, fns[i], "btn_buy", p + new Vector3(180, 0, 0));
        }
        Close(c);
    }

    /// <summary>Out of bananas, gems or energy: one panel each, Awake shows the right one.</summary>
    static void OutOf(WinOutOf w, Transform c)
    {
        // Each of the three panels carries its own count, price and buy button, and each is
        // switched off once built.
        w.go_bananas = Obj("bananas", c);
        w.lbl_offer_count_bananas = Label("lbl_offer_count_bananas", w.go_bananas.transform, "", new Vector3(0, 100, -1));
        w.lbl_offer_price_bananas = Label("lbl_offer_price_bananas", w.go_bananas.transform, "", new Vector3(0, 0, -1));
        MsgButton("btn_BuyBananas", w.go_bananas.transform, w.gameObject, "btn_BuyBananasClicked", "btn_buy", new Vector3(0, -150, -1));
        w.go_bananas.SetActive(false);

        w.go_pearls = Obj("pearls", c);
        w.lbl_offer_count_gems = Label("lbl_offer_count_gems", w.go_pearls.transform, "", new Vector3(0, 100, -1));
        w.lbl_offer_price_gems = Label("lbl_offer_price_gems", w.go_pearls.transform, "", new Vector3(0, 0, -1));
        MsgButton("btn_BuyGems", w.go_pearls.transform, w.gameObject, "btn_BuyGemsClicked", "btn_buy", new Vector3(0, -150, -1));
        w.go_pearls.SetActive(false);

        w.go_energy = Obj("energy", c);
        w.energy_icon = Sprite("energy_icon", w.go_energy.transform, "energy", new Vector3(0, 150, -1), 80, 80);
        w.lbl_count_energy = Label("lbl_count_energy", w.go_energy.transform, "", new Vector3(0, 60, -1));
        w.lbl_timer_energy = Label("lbl_timer_energy", w.go_energy.transform, "", new Vector3(0, 0, -1));
        w.lbl_offer_price_energy = Label("lbl_offer_price_energy", w.go_energy.transform, "", new Vector3(0, -60, -1));
        MsgButton("btn_BuyEnergy", w.go_energy.transform, w.gameObject, "btn_BuyEnergyClicked", "btn_buy", new Vector3(0, -150, -1));
        w.go_energy.SetActive(false);

        Close(c);
    }

    static void Goals(WinGoals w, Transform c)
    {
        w.prefab_GoalsList_GoalItem = Prefabs.GoalItem;

        w.goalsList_GO = Obj("goalsList", c);
        // The grid stacks goal items vertically from (-200, 250), 70 pixels apart.
        w.goalsList_Grid = Add<UIGrid>("grid", w.goalsList_GO.transform, new Vector3(-200, 250, -1));
        w.goalsList_Grid.arrangement = UIGrid.Arrangement.Vertical;
        w.goalsList_Grid.cellHeight = 70;
        w.goalsList_availableKeysSprites = Keys("key", w.goalsList_GO.transform, -300);

        // This panel and the reward panel are built active; only what the window does with them
        // decides what shows.
        w.goalCompleted_GO = Obj("goalCompleted", c);
        Label("lbl_goal", w.goalCompleted_GO.transform, "", new Vector3(0, 150, -1));
        w.goalCompleted_sprite_chest = Sprite("chest", w.goalCompleted_GO.transform, "treasure-locked-1", new Vector3(0, 0, -1), 150, 120);
        w.goalCompleted_availableKeysSprites = Keys("key", w.goalCompleted_GO.transform, -200);

        w.reward_GO = Obj("reward", c);
        Sprite("chest", w.reward_GO.transform, "treasure-open-1", new Vector3(0, 100, -1), 150, 120);
        w.reward_lbl_bananaCount = Label("lbl_bananaCount", w.reward_GO.transform, "", new Vector3(-100, -50, -1));
        w.reward_lbl_pearlCount = Label("lbl_pearlCount", w.reward_GO.transform, "", new Vector3(100, -50, -1));

        // The cross and the OK button are stored as GameObjects, not BaseButtons.
        w.btn_close_cross = Close(c).gameObject;
        w.btn_close_ok = Button("btnClose_ok", c, "btn_ok", "OK", new Vector3(0, -330, -1)).gameObject;
    }

    /// <summary>
    /// Five key sprites are placed 80 pixels apart and centred on x 0: -160, -80, 0, 80 and 160,
    /// all at height y.
    /// </summary>
    static List<UISprite> Keys(string name, Transform parent, float y)
    {
        List<UISprite> keys = new List<UISprite>();
        for (int i = 0; i < 5; i++)
        {
            keys.Add(Sprite(name + "_" + (i + 1), parent, "key_empty", new Vector3(-160 + i * 80, y, -1), 50, 50));
        }
        return keys;
    }

    /// <summary>The switches' sprite names hold "on"/"off" once, which WinSettings swaps.</summary>
    static void Settings(WinSettings w, Transform c)
    {
        w.btnSound = Button("btnSound_", c, "settings_sound-on", "Sound", new Vector3(0, 200, -1));
        w.btnAlert = Button("btnAlert_", c, "settings_alert-on", "Alerts", new Vector3(0, 100, -1));
        // The Facebook button's sprite name has no "on" or "off" in it.
        w.btnFb = Button("btnFb_", c, "settings_facebook", "Facebook", new Vector3(0, 0, -1));
        Button("btnHelp_", c, "settings_help", "Help", new Vector3(0, -100, -1));
        Button("btnBack_", c, "btn_back", "Back", new Vector3(0, -300, -1));
        Close(c);
    }

    /// <summary>The picker of one island's levels (named btnLvl_NN by WinLevelSelect).</summary>
    static void LevelSelect(WinLevelSelect w, Transform c)
    {
        // One button per level of a pack, three to a row. For example, i = 4 gives column 1 and
        // row 1, which is position (0, -50).
        btnLevel[] levels = new btnLevel[OverallConsts.CountLevelsInPack];
        for (int i = 0; i < levels.Length; i++)
        {
            Vector3 p = new Vector3(-200 + (i % 3) * 200, 200 - (i / 3) * 250, -1);
            // D2 pads the number to two digits: i = 0 gives btnLvl_01, and i = 9 gives btnLvl_10.
            BaseButton b = Button("btnLvl_" + (i + 1).ToString("D2"), c, "lvl_open", "", p, 150, 150);
            // When the button is disabled, ApplySprite shows lvl_locked instead of lvl_open.
            b.disabledSpriteName = "lvl_locked";
            btnLevel lvl = b.gameObject.AddComponent<btnLevel>();
            lvl.btn = b;
            lvl.stars = new UISprite[3];
            for (int s = 0; s < 3; s++)
            {
                lvl.stars[s] = Sprite("star_" + (s + 1), b.transform, "empty-star", new Vector3(-40 + s * 40, -60, -1), 30, 30);
            }
            // Every level button gets three star sprites below its centre and a FriendsAvatars
            // object above it.
            lvl.friendsAvatars = Add<FriendsAvatars>("friends", b.transform, new Vector3(-50, 60, -1));
            levels[i] = lvl;
        }
        // btnLevels is not public, so SetPrivate assigns the array.
        SetPrivate(w, "btnLevels", levels);
        w.prefab_newLevelParticles = Prefabs.NewLevelParticles;
        BaseButton zoom = Button("btnZoom_", c, "btn_zoom", null, new Vector3(300, -400, -1), 80, 80);
        // The zoom button's UIAnchor is set to BottomLeft.
        zoom.gameObject.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
        w.btn_Zoom = zoom.gameObject;
    }

    /// <summary>The pre-level shop; its contents sit under "root", where the energy drop goes.</summary>
    static void Shop(WinShop w, Transform r)
    {
        // The window's content goes under "root", one step nearer at z -1. The background and box
        // stay on the window's own object.
        Transform c = Obj("root", r, new Vector3(0, 0, -1)).transform;

        w.go_Goals = Obj("goals", c, new Vector3(0, 330, 0));
        Label("lbl_goal", w.go_Goals.transform, "", new Vector3(0, 0, -1));
        // A 500 by 60 plate that acts as a button and calls OpenGoalsList on the window.
        MsgButton("btnGoalsList", w.go_Goals.transform, w.gameObject, "OpenGoalsList", "goal_plate", new Vector3(0, 0, 0), 500, 60);
        // At z -2, this close button sits in front of the goal plate it overlaps, at the plate's
        // right end.
        MsgButton("btnCloseGoals", w.go_Goals.transform, w.gameObject, "btnCloseGoalsClick", "btn_close", new Vector3(260, 0, -2), 40, 40);

        w.sprite_star1 = Sprite("star_1", c, "empty-star", new Vector3(-100, 250, 0), 60, 60);
        w.sprite_star2 = Sprite("star_2", c, "empty-star", new Vector3(0, 270, 0), 60, 60);
        w.sprite_star3 = Sprite("star_3", c, "empty-star", new Vector3(100, 250, 0), 60, 60);

        w.go_scoreBoard = Obj("scoreBoard", c, new Vector3(-300, 100, 0));
        LeaderBoard board = w.go_scoreBoard.AddComponent<LeaderBoard>();
        board.ojParentAvatars = Obj("avatars", w.go_scoreBoard.transform);
        board.prefabAvatar = Prefabs.LeaderAvatar;

        w.boostBtn = new BoostBtn[3];
        w.sprites_boostsLocked = new List<UISprite>();
        // Three boost buttons are placed at x -200, 0 and 200, at height -120.
        for (int i = 0; i < 3; i++)
        {
            Vector3 p = new Vector3(-200 + i * 200, -120, 0);
            BaseButton b = Button("boost_" + (i + 1), c, "shop_boost_closed", null, p, 150, 150);
            BoostBtn bb = b.gameObject.AddComponent<BoostBtn>();
            // BoostBtn and BaseButton share the same UISprite, so a sprite change from either of
            // them shows on the one image.
            bb.sprite_boost = b.sprite;
            bb.price = Label("price", b.transform, "", new Vector3(0, -90, -1));
            // Assigning the price label here makes it the button's label, so BaseButton's Awake
            // does not search the children for one.
            b.label = bb.price;
            bb.sprite_currency = Sprite("currency", b.transform, "banan", new Vector3(-50, -90, -1), 30, 30);
            bb.tick = Sprite("tick", b.transform, "tick", new Vector3(50, 50, -1), 40, 40).gameObject;
            w.boostBtn[i] = bb;
        }
        w.boostInfoBtn = Button("btnInfo_", c, "btn_info", null, new Vector3(270, -30, 0), 50, 50);
        w.btnPlay = Button("btnPlay_", c, "play", "Play", new Vector3(0, -330, 0), 200, 80);
        w.prefab_energyAnim = Prefabs.EnergyAnim;
        Close(c);
    }

    /// <summary>The shop's tutorial: one child per step.</summary>
    static void Tutorial(WinTutorial w, Transform c)
    {
        // The steps array takes its length from this text list, so adding a text adds a step.
        string[] texts =
        {
            "Pick boosts before you play.",
            "Tick a boost to take it into the level.",
            "On this level one boost is free!",
        };
        w.steps = new GameObject[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            // All steps are placed at the same spot and overlap there.
            GameObject step = Obj("step_" + (i + 1), c, new Vector3(0, 0, -1));
            Label("lbl_step", step.transform, texts[i]);
            w.steps[i] = step;
        }
        // Next and Close are routed by name to btnNextClick and btnCloseClick.
        Button("btnNext_", c, "btn_next", "Next", new Vector3(0, -300, -1));
        Close(c);
    }

    static void BoostInfo(WinBoostInfo w, Transform c)
    {
        w.sprite_boost = Sprite("sprite_boost", c, "", new Vector3(0, 200, -1), 120, 120);
        w.lbl_name = Label("lbl_name", c, "", new Vector3(0, 80, -1));
        w.lbl_description = Label("lbl_description", c, "", new Vector3(0, -20, -1));
        // btnPrev_ and btnNext_ flank the boost picture; their clicks are routed by their names.
        Button("btnPrev_", c, "btn_prev", null, new Vector3(-200, -250, -1), 80, 80);
        Button("btnNext_", c, "btn_next", null, new Vector3(200, -250, -1), 80, 80);
        Close(c);
    }

    static void RateIt(WinRateIt w, Transform c)
    {
        Label("lbl_rate", c, "Do you like the game? Rate it!", new Vector3(0, 100, -1));
        Button("btnRateIt_", c, "btn_rate", "Rate", new Vector3(0, -150, -1));
        Close(c);
    }

    /// <summary>The level result; its stars pop in with a TweenScale each.</summary>
    static void Win(WinWin w, Transform c)
    {
        w.sprite_header = Sprite("header", c, "header_won", new Vector3(0, 350, -1), 400, 80);
        w.sprite_lemur = Sprite("lemur", c, "win-lemur-head", new Vector3(0, 230, -1), 150, 150);
        UISprite[] stars = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Sprite("star_" + (i + 1), c, "empty-star", new Vector3(-120 + i * 120, 100, -1), 80, 80);
            // Each star scales from 1 up to 80, its sprite size. The delays are 0, 0.3 and 0.6
            // seconds, so with 0.5 seconds each the third star finishes at 1.1 seconds.
            TweenScale pop = stars[i].gameObject.AddComponent<TweenScale>();
            pop.from = new Vector3(1, 1, 1);
            pop.to = new Vector3(80, 80, 1);
            pop.delay = 0.3f * i;
            pop.duration = 0.5f;
        }
        w.sprite_star1 = stars[0];
        w.sprite_star2 = stars[1];
        w.sprite_star3 = stars[2];
        w.lbl_score = Label("lbl_score", c, "", new Vector3(0, 0, -1));
        w.lbl_bananas = Label("lbl_bananas", c, "", new Vector3(-100, -80, -1));
        w.lbl_energy = Label("lbl_energy", c, "", new Vector3(100, -80, -1));
        // The high score and the new high score message share one position; only the first is
        // visible when the prefab is built.
        w.highscore = Obj("highscore", c, new Vector3(0, -160, -1));
        w.lbl_highscore = Label("lbl_highscore", w.highscore.transform, "");
        w.newHighscore = Obj("newHighscore", c, new Vector3(0, -160, -1));
        Label("lbl_newHighscore", w.newHighscore.transform, "New high score!");
        w.newHighscore.SetActive(false);
        // Only Next is stored on the window; Restart and Close are reached through their routed
        // names.
        w.btnNext = Button("btnNext_", c, "btn_next", "Next", new Vector3(180, -320, -1)).gameObject;
        Button("btnRestart_", c, "btn_restart", "Restart", new Vector3(0, -320, -1));
        Close(c);
    }

    static void Pause(WinPause w, Transform c)
    {
        Label("lbl_pause", c, "Pause", new Vector3(0, 300, -1));
        Button("btnResume_", c, "btn_resume", "Resume", new Vector3(0, 150, -1));
        Button("btnReplay_", c, "btn_replay", "Replay", new Vector3(0, 50, -1));
        Button("btnSelect_", c, "btn_select", "Levels", new Vector3(0, -50, -1));
        Button("btnSettings_", c, "btn_settings", "Settings", new Vector3(0, -150, -1));
        Close(c);
    }

    static void LoseMessage(WinMessageLose w, Transform c)
    {
        w.labelMessage = Label("lbl_message", c, "", new Vector3(0, 100, -1));
        // This window has no close cross; OK is its only button.
        Button("btnOk_", c, "btn_ok", "OK", new Vector3(0, -200, -1));
    }

    static void ExtraAmun(WinExtraAmun w, Transform c)
    {
        // The title is fixed text, while count and price are labels the window fills in.
        Label("lbl_title", c, "Out of bubbles!", new Vector3(0, 250, -1));
        w.lbl_count = Label("lbl_count", c, "", new Vector3(0, 100, -1));
        w.lbl_price = Label("lbl_price", c, "", new Vector3(0, 0, -1));
        Button("btnBuy_", c, "btn_buy", "Buy", new Vector3(0, -150, -1));
        Close(c);
    }
}
