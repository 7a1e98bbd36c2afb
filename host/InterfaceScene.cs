/*
 * Builds the interface scene, the island map, in code under one camera and root on the Interface
 * layer. It creates WinMap's clipped, draggable panel and fills its content with island buttons,
 * the dots between islands, clouds and the walking head, all placed by IslandPosition. The island
 * buttons and clouds reach WinMap's private fields through SetPrivate by field name; the other
 * parts are assigned directly. The currency panel, bottom buttons, borders and touch block are
 * added, then Scenes.Menu receives the map and Scenes.Activate runs.
 */
using UnityEngine;
using static Build;

/// <summary>
/// "interface": the island map (WinMap, the bottom window of MenuController's stack) in its
/// draggable panel, with the ten islands (btnIsland_NN, a BaseButton and BtnIsland each), the dots
/// and clouds between them, the walking lemur head, the top panel of currencies and the map's
/// buttons.
/// </summary>
public static class InterfaceScene
{
    public static void Make()
    {
        int layer = Layer("Interface");
        Camera cam = Scenes.MakeCamera("Camera", Vector3.zero, layer);
        Transform root = Scenes.MakeRoot("UI Root", Vector3.zero, layer);
        Obj("Anchor", root, new Vector3(0, 0, -300));

        GameObject mapGO = Obj("WinMap", root);
        WinMap map = mapGO.AddComponent<WinMap>();
        Transform m = mapGO.transform;

        // The map content, in a clipped panel that the centring moves and the zoom scales.
        GameObject panelGO = Obj("MapPanel", m);
        UIPanel panel = panelGO.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        // The clip rectangle is 768 by 1024 centred on the panel's origin.
        panel.clipRange = new Vector4(0, 0, 768, 1024);
        map.dragPanel = panelGO.AddComponent<UIDraggablePanel>();
        map.draggablePanel = panel;
        Transform content = Obj("MapContent", panelGO.transform).transform;
        // The zoom tween sits on the content rather than the panel, lasts 0.6 s and starts
        // disabled.
        map.tweenScale = content.gameObject.AddComponent<TweenScale>();
        map.tweenScale.duration = 0.6f;
        map.tweenScale.enabled = false;

        int islands = OverallConsts.CountIsland;
        BaseButton[] chapters = new BaseButton[islands];
        // There is one dot per pair of neighbouring islands, so one fewer than islands; clouds
        // below number islands / 2 by integer division.
        GameObject[] dots = new GameObject[islands - 1];
        for (int i = 0; i < islands; i++)
        {
            Vector3 p = IslandPosition(i);
            // Names are zero-padded from 1, so i = 0 gives btnIsland_01 with label "1" and letter
            // "A", and the tenth island gives btnIsland_10, "10" and "J".
            BaseButton b = Button("btnIsland_" + (i + 1).ToString("D2"), content, "open", null, p, 200, 160);
            b.label = Label("lbl_number", b.transform, (i + 1).ToString(), new Vector3(0, -60, -1));
            // No disabled sprite: WinMap shows a locked island through its enabled sprite name.
            b.disabledSpriteName = null;
            BtnIsland island = b.gameObject.AddComponent<BtnIsland>();
            GameObject stars = Obj("stars", b.transform, new Vector3(0, 90, -1));
            Sprite("star", stars.transform, "star", new Vector3(-40, 0, 0), 30, 30);
            island.lbl_starsCount = Label("lbl_starsCount", stars.transform, "", new Vector3(20, 0, 0));
            island.lbl_LatinLetter = Label("lbl_LatinLetter", b.transform, ((char)('A' + i)).ToString(), new Vector3(0, 0, -1));
            island.friendsAvatars = Add<FriendsAvatars>("friends", b.transform, new Vector3(-60, -90, -1));
            chapters[i] = b;
            if (i > 0)
            {
                // Each dot sits at the midpoint of two neighbours: for i = 1, between (-150, -250)
                // and (150, 50), it lands at (0, -100).
                dots[i - 1] = Sprite("Dots_" + i.ToString("D2"), content, "dots", (IslandPosition(i - 1) + p) / 2, 40, 120).gameObject;
            }
        }
        // SetPrivate writes WinMap's non-public fields by name, so the strings "chapterBtn" and
        // "cloud" must match those field names.
        SetPrivate(map, "chapterBtn", chapters);
        map.chapterDots = dots;
        GameObject[] clouds = new GameObject[islands / 2];
        for (int i = 0; i < clouds.Length; i++)
        {
            // Cloud i covers islands 2i and 2i+1; cloud 0 is centred at (0, -100, -5), the first
            // dot's spot pulled 5 forward. With an odd island count, the last island gets no
            // cloud.
            Vector3 p = (IslandPosition(2 * i) + IslandPosition(2 * i + 1)) / 2 + new Vector3(0, 0, -5);
            clouds[i] = Sprite("cloud_" + (i + 1), content, "cloud", p, 700, 500).gameObject;
        }
        SetPrivate(map, "cloud", clouds);

        // The head that walks between islands: clip "N" walks onto island N, "backN" back from it.
        map.LemurHead = Obj("LemurHead", content, IslandPosition(0) + new Vector3(0, 0, -3));
        map.LemurHead.AddComponent<UIPanel>();
        UISprite head = Sprite("LemurHead", map.LemurHead.transform, "lemur_head", Vector3.zero, 98, 98);
        head.gameObject.AddComponent<UIButtonMessage>();
        Box(head.gameObject, Vector3.one);
        var walks = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, float>>();
        // Clips exist only from "2" and "back2" up to the island count, each 2 s long. Island 1
        // has none, since the head starts there.
        for (int i = 2; i <= islands; i++)
        {
            walks.Add(Art.Anim(i.ToString(), 2f));
            walks.Add(Art.Anim("back" + i, 2f));
        }
        Art.Animation(head.gameObject, walks.ToArray());
        map.dot = Sprite("dot", content, "dot", new Vector3(0, 0, -1), 20, 20).gameObject;
        map.playerAvatarBG = Prefabs.AvatarBG;

        // The currencies (moved out of the map by WinMap, after it has taken their buttons).
        map.topPanel = Obj("TopPanel", m, new Vector3(0, 460, -20));
        Transform top = map.topPanel.transform;
        map.lbl_score = Label("lbl_bananas", top, "", new Vector3(-250, 0, -1));
        Button("btnAdd_banan", top, "btn_add", null, new Vector3(-170, 0, -1), 50, 50);
        map.lbl_gems = Label("lbl_gems", top, "", new Vector3(-20, 0, -1));
        Button("btnAdd_pearls", top, "btn_add", null, new Vector3(60, 0, -1), 50, 50);
        map.lbl_energy = Label("lbl_energy", top, "", new Vector3(200, 0, -1));
        Button("btnAdd_energy", top, "btn_add", null, new Vector3(280, 0, -1), 50, 50);
        GameObject timer = Obj("EnergyTimer", top, new Vector3(200, -50, -1));
        map.lbl_energyTimer = Label("lbl_energyTimer", timer.transform, "");
        timer.SetActive(false);

        map.btnGoals = Button("btnGoals_", m, "btn_goals", null, new Vector3(-300, -450, -20), 90, 90).gameObject;
        map.btnSettings = Button("btnSettings_", m, "btn_settings", null, new Vector3(300, -450, -20), 90, 90).gameObject;
        map.btnFaceBook = Button("btnFacebook_", m, "btn_facebook", null, new Vector3(-150, -450, -20), 90, 90).gameObject;
        map.btnOfferWall = Button("btnOfferWall_", m, "btn_offerwall", null, new Vector3(150, -450, -20), 90, 90).gameObject;
        // Each border is 10 wide at x ±379, so it covers the outermost 10 pixels of the 768-wide
        // clip, from 374 to 384 on each side.
        map.leftBorder = Sprite("leftBorder", m, "border", new Vector3(-379, 0, -10), 10, 1024);
        map.rightBorder = Sprite("rightBorder", m, "border", new Vector3(379, 0, -10), 10, 1024);

        map.touchBlock = Obj("touchBlock", m, new Vector3(0, 0, -50));
        // The touch block is a full-screen box at z -50 in front of the map and starts inactive.
        Box(map.touchBlock, new Vector3(768, 1024, 1));
        map.touchBlock.SetActive(false);

        Scenes.Menu(root, new Vector3(0, 0, -100), map);
        Scenes.Activate(cam, root);
    }

    /// <summary>Islands zigzag upwards, two per screen.</summary>
    static Vector3 IslandPosition(int i)
    {
        // Even indices sit at x -150 and odd at 150, each 300 higher than the last: i = 0 at
        // (-150, -250), i = 1 at (150, 50), i = 2 at (-150, 350).
        return new Vector3(i % 2 == 0 ? -150 : 150, -250 + i * 300, 0);
    }
}
