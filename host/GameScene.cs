/*
 * Builds the game scene in code. It creates two cameras whose culling masks split the layers
 * between them, plus a field root and an interface root. It then makes each object, adds its
 * components and hands the components their references to one another. The field, bottom group,
 * blockers, walls, floor and storages go under the field root, the HUD under the interface root,
 * and GameMainController is wired last, once every controller it holds exists. Lemur, Bird,
 * MakeWheel and BoostPopup each build one subtree and return its controller. AllUnder then walks
 * the interface tree, so everything made under it, the menu included, gets the Interface layer
 * before Scenes.Activate runs.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// "game": GameMainController and the controllers it wires. The play field lives in a root seen by
/// the game camera; the interface (HUD, windows, boost pop-up, tutorial) in a root 1000 interface
/// pixels to the right (GameScreenConsts.DistanceBetweenScreens, where ArrowCreator puts the
/// tutorial's arrows), seen by a second camera on the Interface layer. Positions follow
/// GameScreenConsts: the lemur's centre is HeightLemur/2 + DistanceBetweenBotAndScreen above the
/// screen's bottom, the field WidthGameField wide.
/// </summary>
public static class GameScene
{
    public static void Make()
    {
        // The Interface layer index serves twice: for the two culling masks and, at the end, to
        // retag every object under the interface root.
        int ui = Layer("Interface");
        // Half the screen height, the distance from the root's centre to the bottom edge; on a
        // 1024-pixel screen s is 512, and the field objects below are placed as offsets from -s.
        float s = Screen.height / 2f;
        Camera gameCam = Scenes.MakeCamera("GameCamera", Vector3.zero, Layer("Default"));
        // DistanceBetweenScreens is in interface pixels, so it is divided by PixelsPerUnit to get
        // the world x shared by the interface camera and the interface root.
        Vector3 uiPos = new Vector3(GameScreenConsts.DistanceBetweenScreens / Scenes.PixelsPerUnit, 0, 0);
        Camera uiCam = Scenes.MakeCamera("InterfaceCamera", uiPos, ui);
        // The masks are exact complements: the game camera draws every layer but Interface, and
        // the interface camera draws only Interface, so neither camera draws the other root's
        // objects.
        gameCam.cullingMask = ~(1 << ui);
        uiCam.cullingMask = 1 << ui;
        Transform root = Scenes.MakeRoot("UI Root", Vector3.zero, Layer("Default"));
        Transform uiRoot = Scenes.MakeRoot("Interface Root", uiPos, ui);

        // ---- background ----
        UITexture bg = Texture("Background", root, null, new Vector3(0, 0, 500));
        // The background is scaled to 768 by 1024 and sits at z 500, the largest z under the field
        // root, with the decorations next at 400.
        bg.transform.localScale = new Vector3(768, 1024, 1);
        // The switcher takes its five textures from Prefabs, which fills them only in
        // Prefabs.Ensure; that has to run before Make or these fields stay null.
        BackgroundSwitcher bgs = bg.gameObject.AddComponent<BackgroundSwitcher>();
        bgs.forest = Prefabs.BgForest;
        bgs.cave = Prefabs.BgCave;
        bgs.ice = Prefabs.BgIce;
        bgs.water = Prefabs.BgWater;
        bgs.mystical = Prefabs.BgMystical;
        DecorationSwitcher deco = Add<DecorationSwitcher>("Decorations", root, new Vector3(0, 0, 400));
        // Six decoration sprites with empty sprite names, three per side at x ±330 and y 350, 0
        // and -350; the switcher keeps only their GameObjects.
        deco.leftTop = Sprite("leftTop", deco.transform, "", new Vector3(-330, 350, 0), 110, 300).gameObject;
        deco.leftMid = Sprite("leftMid", deco.transform, "", new Vector3(-330, 0, 0), 110, 300).gameObject;
        deco.leftBot = Sprite("leftBot", deco.transform, "", new Vector3(-330, -350, 0), 110, 300).gameObject;
        deco.rightTop = Sprite("rightTop", deco.transform, "", new Vector3(330, 350, 0), 110, 300).gameObject;
        deco.rightMid = Sprite("rightMid", deco.transform, "", new Vector3(330, 0, 0), 110, 300).gameObject;
        deco.rightBot = Sprite("rightBot", deco.transform, "", new Vector3(330, -350, 0), 110, 300).gameObject;

        // ---- the field and the bottom (GridScroller moves them together) ----
        GameObject common = Obj("CommonParent", root);
        // The grid and BottomObjects are both children of CommonParent, and the scroller receives
        // all three, so it can move the grid and the bottom together or separately.
        GameObject gridGO = Obj("Grid", common.transform);
        BubblesGridController grid = gridGO.AddComponent<BubblesGridController>();
        // The roof: just above row 0 (in the grid's units), where a shot that meets no bubble sticks.
        GameObject roof = Obj("Roof", gridGO.transform, new Vector3(0, GameScreenConsts.DiameterBubble, 0));
        roof.layer = Layer("Roof");
        Box(roof, new Vector3(GameScreenConsts.DiameterBubble * 14, GameScreenConsts.DiameterBubble, 200));

        GameObject bottom = Obj("BottomObjects", common.transform);
        // ScaleLemur scales the whole bottom group, so the local positions given to the bird and
        // the wheel are multiplied by it too.
        bottom.transform.localScale = new Vector3(GameScreenConsts.ScaleLemur, GameScreenConsts.ScaleLemur, 1);
        LemurController lemur = Lemur(bottom.transform);
        // The aiming object is the lemur's sibling under BottomObjects, which is the parent the
        // lemur searches.
        AimingController aiming = Add<AimingController>("Aiming", bottom.transform);
        aiming.camera = gameCam;
        BirdController bird = Bird(bottom.transform);
        Wheel wheel = MakeWheel(bottom.transform);

        // ---- touches: the play area, and the colliders that block it while something runs ----
        // The play field from the aiming point up: TouchController.Awake lifts the lower edge by the
        // ad strip, which AimingPoint already counts.
        float aimY = GameScreenConsts.AimingPoint.y - AdController.getHeight();
        // The touch box is centred at aimY/2 and is Screen.height - aimY tall, so it runs from
        // aimY - H/2 up to H/2; with H = 1024 and aimY = 200 that is centre 100, height 824, edges
        // at -312 and 512.
        GameObject touchGO = Obj("TouchArea", root, new Vector3(0, aimY / 2, 0));
        touchGO.transform.localScale = new Vector3(Screen.width, Screen.height - aimY, 1);
        // The box is a unit cube; the object's scale set above gives its real size.
        Box(touchGO, Vector3.one);
        TouchController touch = touchGO.AddComponent<TouchController>();
        touch.lemurController = lemur;
        touch.camera = gameCam;

        GameObject scrollerGO = Obj("GridScroller", root, new Vector3(0, 0, -50));
        // This is the first of three screen-sized blockers at z -50, each made with Box's third
        // argument false. The scroller keeps this one as _blockTouchCollider, UndoController sits
        // on the second, and the grid keeps the third as _collider.
        BoxCollider scrollBlock = Box(scrollerGO, new Vector3(Screen.width, Screen.height, 1), false);
        GridScroller scroller = scrollerGO.AddComponent<GridScroller>();
        scroller._blockTouchCollider = scrollBlock;
        scroller.CommonParent = common;
        scroller.BottomObjects = bottom;
        scroller.GridObject = gridGO;

        GameObject undoGO = Obj("UndoBlock", root, new Vector3(0, 0, -50));
        Box(undoGO, new Vector3(Screen.width, Screen.height, 1), false);
        UndoController undo = undoGO.AddComponent<UndoController>();

        GameObject gridBlock = Obj("GridBlock", root, new Vector3(0, 0, -50));
        grid._collider = Box(gridBlock, new Vector3(Screen.width, Screen.height, 1), false);

        // ---- what falling bubbles, fireworks and babies meet ----
        float wallX = GameScreenConsts.WidthGameField / 2 + 20;
        GameObject left = Obj("leftWallsCollider", root, new Vector3(-wallX, 0, 0));
        GameObject right = Obj("rightWallsCollider", root, new Vector3(wallX, 0, 0));
        foreach (GameObject w in new[] { left, right })
        {
            w.layer = Layer("Walls");
            Box(w, new Vector3(40, 4000, 400));
        }
        // The destroyer is centred 150 below the bottom edge and is 100 tall, so it spans -s-200
        // to -s-100; with s = 512 that is -712 to -612, below the screen and 4000 wide.
        GameObject destroyer = Obj("FallingDestroyer", root, new Vector3(0, -s - 150, 0));
        destroyer.layer = Layer("FallingDestroyer");
        Box(destroyer, new Vector3(4000, 100, 400));
        // lemurY is the lemur's centre. The floor sits half a lemur below it, at
        // DistanceBetweenBotAndScreen - s; with s = 512 and a distance of 100 that is -412.
        float lemurY = GameScreenConsts.HeightLemur / 2 - s + GameScreenConsts.DistanceBetweenBotAndScreen;
        GameObject floor = Obj("Floor", root, new Vector3(0, lemurY - GameScreenConsts.HeightLemur / 2, 0));
        floor.layer = Layer("Floor");
        Box(floor, new Vector3(GameScreenConsts.WidthGameField, 20, 400));
        // BabiesController shares the object that carries the Floor layer and box.
        BabiesController babies = floor.AddComponent<BabiesController>();

        // ---- storages ----
        GameObject storages = Obj("Storages", root);
        GameObjectStorages gos = storages.AddComponent<GameObjectStorages>();
        // The three parents get distinct z values (-5, -6, -20), so falling bubbles, falling
        // babies and score bonuses stack in a fixed order.
        gos.FallingBubblesParent = Obj("FallingBubbles", root, new Vector3(0, 0, -5)).transform;
        gos.FallingBabyParent = Obj("FallingBabies", root, new Vector3(0, 0, -6)).transform;
        gos.ScoreBonusParent = Obj("ScoreBonus", root, new Vector3(0, 0, -20)).transform;
        PrefabsStorage ps = storages.AddComponent<PrefabsStorage>();
        // PrefabsStorage takes its prefabs from Prefabs, so Prefabs.Ensure must already have run
        // here as well.
        ps.AimDot = Prefabs.AimDot;
        ps.DefaultBubble = Prefabs.Bubble;
        ps.DefaultBaby = Prefabs.Baby;
        ps.SimpleScore = Prefabs.SimpleScore;
        ps.BonusScore = Prefabs.BonusScore;
        ps.Arrow = Prefabs.Arrow;
        storages.AddComponent<AtlasesStorage>().BubbleAtlas = Art.Atlas;
        Scenes.Particles(root);
        Add<AdModuleObject>("AdModule", root);

        // ---- the interface ----
        Obj("Anchor", uiRoot, new Vector3(0, 0, -300));
        Transform hud = Obj("HUD", uiRoot).transform;
        // The pause button's box is the same 80 by 80 as its sprite, so the tap area matches the
        // picture.
        GameObject pause = Obj("btnPause", hud, new Vector3(-320, 460, -1));
        Sprite("sprite", pause.transform, "pause", Vector3.zero, 80, 80);
        Box(pause, new Vector3(80, 80, 1));
        pause.AddComponent<pauseButton>();

        ScoreBar bar = Add<ScoreBar>("ScoreBar", hud, new Vector3(0, 470, 0));
        bar.score_progress = Sprite("score_progress", bar.transform, "score_progress", Vector3.zero, 300, 20);
        ScoreMainLabel score = Add<ScoreMainLabel>("Score", hud, new Vector3(0, 430, 0));
        score._labelScore = Label("lbl_score", score.transform);
        // The multiplier label starts with the text "x2" and sits 100 to the right of the score
        // label.
        score._labelScoreMultiplier = Label("lbl_scoreMultiplier", score.transform, "x2", new Vector3(100, 0, 0));
        Label("lbl_highscore", hud, "", new Vector3(250, 470, 0)).gameObject.AddComponent<ScoreHighLabel>();
        Label("lbl_level", hud, "", new Vector3(250, 430, 0)).gameObject.AddComponent<levelLabel>();

        // ReadyGoShower receives both labels inactive. The Go label's TweenScale runs from 90 to
        // 30 over 0.6 s.
        ReadyGoShower readyGo = Add<ReadyGoShower>("ReadyGo", hud, new Vector3(0, 0, -10));
        readyGo.readyObject = Label("lbl_ready", readyGo.transform, "Ready?").gameObject;
        readyGo.readyObject.SetActive(false);
        UILabel go = Label("lbl_go", readyGo.transform, "Go!");
        TweenScale goScale = go.gameObject.AddComponent<TweenScale>();
        goScale.from = new Vector3(90, 90, 1);
        goScale.to = new Vector3(30, 30, 1);
        goScale.duration = 0.6f;
        readyGo.goObject = go.gameObject;
        readyGo.goObject.SetActive(false);

        Transform topBar = Obj("Top", hud, new Vector3(0, 400, -5)).transform;
        // The reminder sits at local 170 under Top, which is at 400, so it starts 570 above the
        // HUD centre. Its TweenPosition is added disabled, for GoalsReminder to start.
        GameObject reminderGO = Obj("GoalsReminder", topBar, new Vector3(0, 170, 0));
        Sprite("plate", reminderGO.transform, "goal_plate", Vector3.zero, 600, 120);
        Box(reminderGO, new Vector3(600, 120, 1));
        GoalsReminder reminder = reminderGO.AddComponent<GoalsReminder>();
        reminder._tween = reminderGO.AddComponent<TweenPosition>();
        reminder._tween.enabled = false;
        reminder.labelGoal = Label("lbl_goal", reminderGO.transform, "", new Vector3(0, 0, -1));

        GameObject tutorialGO = Obj("Tutorial", hud, new Vector3(0, 0, -30));
        // The tutorial panel and its bird sprite start inactive, with the panel handed to
        // TutorialController below.
        TutorialGameObject tutorial = tutorialGO.AddComponent<TutorialGameObject>();
        tutorial.spriteBG = Sprite("background", tutorialGO.transform, "tutorial_bg", Vector3.zero, 400, 200);
        tutorial.message = Label("lbl_message", tutorialGO.transform, "", new Vector3(0, 0, -1));
        tutorial.Bird = Sprite("bird", tutorialGO.transform, "tutorial_bird", new Vector3(-200, 0, -1), 100, 100).gameObject;
        tutorialGO.SetActive(false);

        // The pop-up is built under the HUD in the interface root, while the wheel that holds it
        // sits under BottomObjects in the field root.
        wheel.boostPopup = BoostPopup(hud);

        // ---- the level's start ----
        GameObject mainGO = Obj("GameMainController", root);
        GameMainController main = mainGO.AddComponent<GameMainController>();
        // TutorialController shares the object with GameMainController, which gets it as
        // _tutorialController along with every other controller built above.
        TutorialController tutorials = mainGO.AddComponent<TutorialController>();
        tutorials.tutorialGameObject = tutorial;
        main._gridController = grid;
        main._readyGoShower = readyGo;
        main._gridScroller = scroller;
        main._lemurController = lemur;
        main._birdController = bird;
        main._touchController = touch;
        main._wheel = wheel;
        main._goalsReminder = reminder;
        main._undoController = undo;
        main._babiesController = babies;
        main._tutorialController = tutorials;

        // The game scene passes no map to Scenes.Menu.
        Scenes.Menu(uiRoot, new Vector3(0, 0, -100), null);

        // Retagging runs after Scenes.Menu, so the menu built under uiRoot is moved to the
        // Interface layer too and is drawn by the interface camera.
        foreach (GameObject g in AllUnder(uiRoot))
        {
            g.layer = ui;
        }
        Scenes.Activate(gameCam, uiCam, root, uiRoot);
    }

    /// <summary>
    /// The lemur (its parent holds the AimingController it looks for): the idle pose with the hands
    /// that hold the next bubble, and the throw, win and lose poses with their frame animations.
    /// </summary>
    static LemurController Lemur(Transform parent)
    {
        // Of the four poses, only Idle is left active; Throw, Win and Lose are switched off after
        // they are built.
        GameObject go = Obj("Lemur", parent);
        LemurController lemur = go.AddComponent<LemurController>();

        GameObject idle = Obj("Idle", go.transform);
        lemur.idleVisual = idle.AddComponent<IdleVisual>();
        lemur.idleVisual.lemureSprite = Sprite("lemur", idle.transform, "lemur_idle", Vector3.zero, 200, 210);
        GameObject hands = Obj("hands", idle.transform, new Vector3(0, 40, -1));
        // The hands bob 4 pixels, from y 40 to 44, back and forth in PingPong style.
        TweenPosition breathe = hands.AddComponent<TweenPosition>();
        breathe.from = new Vector3(0, 40, -1);
        breathe.to = new Vector3(0, 44, -1);
        breathe.style = UITweener.Style.PingPong;
        lemur.idleVisual.hands = hands;

        GameObject throwGO = Obj("Throw", go.transform);
        lemur.throwVisual = throwGO.AddComponent<ThrowVisual>();
        lemur.throwVisual.throwAnimationBody = Art.SpriteAnimation("body", throwGO.transform, "lemur_throw_body_", 14, false);
        lemur.throwVisual.throwAnimationHand = Art.SpriteAnimation("hand", throwGO.transform, "lemur_throw_hand_", 14, false);
        // The throw pose's lemureSprite is the UISprite on the body animation object, not a
        // separate sprite.
        lemur.throwVisual.lemureSprite = lemur.throwVisual.throwAnimationBody.GetComponent<UISprite>();
        throwGO.SetActive(false);

        GameObject winGO = Obj("Win", go.transform);
        lemur.winVisual = winGO.AddComponent<WinVisual>();
        lemur.winVisual.animation = Art.SpriteAnimation("body", winGO.transform, "lemur_win_", 14, true);
        lemur.winVisual.lemureSprite = lemur.winVisual.animation.GetComponent<UISprite>();
        winGO.SetActive(false);

        GameObject loseGO = Obj("Lose", go.transform);
        lemur.loseVisual = loseGO.AddComponent<LoseVisual>();
        lemur.loseVisual.lemureSprite = Sprite("lemur", loseGO.transform, "lemur_lose", Vector3.zero, 200, 210);
        lemur.loseVisual.eyesSprite = Art.SpriteAnimation("eyes", loseGO.transform, "lemur_lose_eyes_", 8, true);
        lemur.loseVisual.tailSprite = Art.SpriteAnimation("tail", loseGO.transform, "lemur_lose_tail_", 8, true);
        loseGO.SetActive(false);
        return lemur;
    }

    /// <summary>
    /// The bird: the queue's bubbles (its BubbleCreator on "Box"), the shots counter and its delta,
    /// and the swap and extra-shots buttons (UIButtonMessage to BirdController.btnSwap/btnExtra).
    /// </summary>
    static BirdController Bird(Transform parent)
    {
        // The bird object is also the target of both button messages, so BirdController on it
        // receives btnSwap and btnExtra.
        GameObject go = Obj("Bird", parent, new Vector3(-230, -40, -2));
        BirdController bird = go.AddComponent<BirdController>();
        Add<BubbleCreator>("Box", go.transform);
        Sprite("bird", go.transform, "bird", new Vector3(-40, 60, 1), 120, 100);
        bird.labelAvailableBubbles = Label("lbl_shots", go.transform, "", new Vector3(0, -70, -1));
        bird.labelDeltaBubbles = Label("lbl_deltaShots", go.transform, "", new Vector3(40, -70, -1));
        // The delta label gets three 1-second tweens: it rises 50 pixels, grows from 30 to 45 and
        // fades from 1 to 0. All three are added disabled, and the label starts inactive.
        TweenPosition tp = bird.labelDeltaBubbles.gameObject.AddComponent<TweenPosition>();
        tp.from = new Vector3(40, -70, -1);
        tp.to = new Vector3(40, -20, -1);
        TweenScale ts = bird.labelDeltaBubbles.gameObject.AddComponent<TweenScale>();
        ts.from = new Vector3(30, 30, 1);
        ts.to = new Vector3(45, 45, 1);
        TweenAlpha ta = bird.labelDeltaBubbles.gameObject.AddComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        foreach (UITweener t in new UITweener[] { tp, ts, ta })
        {
            t.duration = 1f;
            t.enabled = false;
        }
        bird.labelDeltaBubbles.gameObject.SetActive(false);
        // Three sprites share the spot under the shots label; only bubbles1 starts active.
        bird.droplet = Sprite("droplet", go.transform, "droplet", new Vector3(0, -70, 0), 60, 60);
        bird.bubbles1 = Sprite("bubbles1", go.transform, "bubbles1", new Vector3(0, -70, 0), 60, 60);
        bird.bubbles2 = Sprite("bubbles2", go.transform, "bubbles2", new Vector3(0, -70, 0), 60, 60);
        bird.droplet.gameObject.SetActive(false);
        bird.bubbles2.gameObject.SetActive(false);
        bird.swapButtonGO = MsgButton("btnSwap", go.transform, go, "btnSwap", "btn_swap", new Vector3(90, 20, -10), 70, 70).gameObject;
        bird.extraBubbleButtonGO = MsgButton("btnExtra", go.transform, go, "btnExtra", "btn_extra", new Vector3(90, -70, -10), 70, 70).gameObject;
        // The extra-shots button starts hidden; the swap button starts visible.
        bird.extraBubbleButtonGO.SetActive(false);
        return bird;
    }

    /// <summary>
    /// The boost wheel (switched off until GameMainController inits it): five slots under "root",
    /// sorted by name, at the positions the wheel's code keeps.
    /// </summary>
    static Wheel MakeWheel(Transform parent)
    {
        GameObject go = Obj("Wheel", parent, new Vector3(260, -60, -10));
        Box(go, new Vector3(330, 330, 1), false);
        Wheel wheel = go.AddComponent<Wheel>();
        // The Wheel component starts disabled, as the summary says.
        wheel.enabled = false;
        Transform root = Obj("root", go.transform).transform;
        // Each of the five points lies about 143 to 144 pixels from the wheel's centre.
        Vector3[] positions =
        {
            new Vector3(-134.6f, -51.6f, 0), new Vector3(-141f, 30f, 0), new Vector3(-101f, 101f, 0),
            new Vector3(-30f, 141f, 0), new Vector3(51.6f, 134.6f, 0),
        };
        for (int i = 0; i < positions.Length; i++)
        {
            // The names element_0 to element_4 sort in the same order as this array. With ten or
            // more slots, "element_10" would sort before "element_2".
            GameObject e = Obj("element_" + i, root, positions[i]);
            WheelElement element = e.AddComponent<WheelElement>();
            element.visual = Sprite("visual", e.transform, "", Vector3.zero, 90, 90);
            // The locked and bought overlays sit at z -1 and -2 over the visual and start
            // inactive.
            element.sprite_locked = Sprite("locked", e.transform, "wheel_locked", new Vector3(0, 0, -1), 90, 90);
            element.sprite_bought = Sprite("bought", e.transform, "wheel_bought", new Vector3(0, 0, -2), 90, 90);
            element.sprite_locked.gameObject.SetActive(false);
            element.sprite_bought.gameObject.SetActive(false);
        }
        return wheel;
    }

    /// <summary>
    /// The wheel's buy pop-up (off until a boost is tapped): a tap outside its buttons closes it
    /// (its own OnClick); its buttons reach it through UIButtonMessage.
    /// </summary>
    static IngameBoostPopup BoostPopup(Transform parent)
    {
        GameObject go = Obj("BoostPopup", parent, new Vector3(0, 0, -50));
        // The pop-up's own box covers the whole screen, which is how a tap outside its buttons
        // reaches it.
        Box(go, new Vector3(Screen.width, Screen.height, 1));
        IngameBoostPopup popup = go.AddComponent<IngameBoostPopup>();
        Sprite("background", go.transform, "popup_bg", new Vector3(0, 0, 1), 500, 400);
        popup.sprite_boost = Sprite("sprite_boost", go.transform, "", new Vector3(0, 100, -1), 100, 100);
        popup.lbl_discription = Label("lbl_discription", go.transform, "", new Vector3(0, 20, -1));
        popup.sprite_currency = Sprite("sprite_currency", go.transform, "", new Vector3(-60, -60, -1), 40, 40);
        popup.lbl_price = Label("lbl_price", go.transform, "", new Vector3(0, -60, -1));
        popup.sprite_top_currency = Sprite("sprite_top_currency", go.transform, "", new Vector3(-100, 160, -1), 40, 40);
        popup.lbl_gemsCount = Label("lbl_gemsCount", go.transform, "", new Vector3(0, 160, -1));
        // All three buttons send their messages to the pop-up object itself.
        MsgButton("btnBuy", go.transform, go, "BuyButtonClicked", "btn_buy", new Vector3(0, -140, -1));
        MsgButton("btnAdd", go.transform, go, "btnAddClick", "btn_add", new Vector3(120, 160, -1), 50, 50);
        MsgButton("btnClose", go.transform, go, "ClosePopUp", "btn_close", new Vector3(220, 170, -1), 50, 50);
        go.SetActive(false);
        return popup;
    }

    /// <summary>
    /// AllUnder is a lazy pre-order walk: it yields the node first, then recurses into each child
    /// through nested iterators. Changing a layer does not alter the hierarchy, so the walk stays
    /// valid while the caller changes layers.
    /// </summary>
    static IEnumerable<GameObject> AllUnder(Transform t)
    {
        yield return t.gameObject;
        foreach (Transform c in t)
        {
            foreach (GameObject g in AllUnder(c))
            {
                yield return g;
            }
        }
    }
}
