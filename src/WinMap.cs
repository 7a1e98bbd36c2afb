/*
 * Drives the world-map screen: island buttons, the walking head that marks the player's island,
 * the currency and energy header, and the zoom into the level picker. Start reads saved progress
 * to lock or unlock islands, total stars and hide clouds, then starts handleLastIslandButton,
 * which may run goAvatar to walk the head across islands. The player's island is kept in the
 * PlayerPrefs key "lemur_head_Island_onLevel" as a level number and turned back into a 1-based
 * island wherever it is needed. Tapping an island runs toLevel: it walks the head there, zooms the
 * panel with tweenScale and then opens the level-select window. Update refreshes the header and
 * top buttons every frame, and the static hooks at the end let download and sign-in code reach the
 * live map through runtime.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using com.daltarix.madagascar.tapjoy;



/// <summary>
/// Map window. Island numbers passed between its methods are 1-based, while chapterBtn and
/// chapterDots are 0-based arrays.
/// </summary>
public class WinMap : BaseWindow
{
    /// <summary>
    /// The live map, set in Awake and cleared in OnDestroy. Static callbacks check it for null
    /// before touching the map.
    /// </summary>
    public static WinMap runtime;
    [SerializeField]
    private GameObject[] cloud;
    /// <summary>
    /// Element i is the button for island i + 1. Code below finds this by parsing the last two
    /// characters of the button name.
    /// </summary>
    [SerializeField]
    private BaseButton[] chapterBtn;
    public Texture playerAvatarBG;

    /// <summary>
    /// Element i is the dot that follows island i + 1. Start shows it when the island after it is
    /// open, and also shows the one after the last open island.
    /// </summary>
    public GameObject[] chapterDots;
    public Texture playerAvatar
    {get{return AvatarsStorage.Instance.me == null ? null : AvatarsStorage.Instance.me.avatar;}}

    /// <summary>
    /// Set to false by disableFacebookButton, which keeps Update from showing the Facebook button
    /// again.
    /// </summary>
    bool isShowFBButton = true;
    public UILabel lbl_score, lbl_energy, lbl_gems;
    protected int m_currentPlayerPoints;
    public UIDraggablePanel dragPanel;
    public GameObject touchBlock;
    public GameObject LemurHead;
    public GameObject dot;
    /// <summary>
    /// The button being zoomed into, kept so OnTweenScaleUpdate can keep it centred on every tween
    /// frame.
    /// </summary>
    private BaseButton selectedIslandButton;
    /// <summary>
    /// Clip range of the drag panel before zooming. Every tween frame rescales it from this saved
    /// value rather than from the current one.
    /// </summary>
    private Vector4 originalClipRange;
    public GameObject topPanel;
    public UIPanel draggablePanel;
    Vector3 topPanelPosRatio;
    public UIPanel btnsPanel;
    public GameObject btnGoals;
    public GameObject btnSettings;
    public GameObject btnFaceBook;
    public GameObject btnOfferWall;
    public UISprite rightBorder, leftBorder;
    public UILabel lbl_energyTimer;
    public TweenScale tweenScale;

    private bool showGUI;
    /// <summary>
    /// Set when the walking head is tapped. goAvatar reads it to skip the rest of the walk and
    /// resets it when the walk ends.
    /// </summary>
    private bool clicked;


    void Awake()
    {
        runtime = this;
    }

    protected override void Start()
    {
        base.Start();

        SoundController.MusicPlay("menu_music", true);
        // The header buttons are refreshed through the UIPanel on the UIRoot. Update calls Refresh
        // on it only when one of their visibilities changes.
        this.btnsPanel = FindObjectOfType<UIRoot>().GetComponent<UIPanel>();
        // The top panel is moved out from under this window so it is not scaled with the map.
        // OnDestroy therefore has to destroy it explicitly.
        topPanel.transform.parent = transform.parent;
        // Scales by the smaller of the two original root scales so the panel keeps its aspect. The
        // z scale stays 1 and the panel moves 10 units toward the camera.
        Vector3 scale = Vector3.one * Mathf.Min(UIRootScale.originalScaleX, UIRootScale.originalScaleY);
        scale.z = 1;
        topPanel.transform.localScale = scale;
        topPanel.transform.localPosition += new Vector3(0, 0, -10);

        // Zero-based index of the chapter holding the level to play. For example, with 10 levels
        // per pack, level 21 gives (21 - 1) / 10 = 2, which is the third island.
        int numLastOpenedChapter = (GlobalDataKeeper.runtime.levelToPlay.num - 1) / OverallConsts.CountLevelsInPack;

        // Locks every island after the last open one and hides the dot leading to it. Islands up
        // to that one are enabled and their leading dot is shown.
        for (int i = 0; i < chapterBtn.Length; i++)
        {
            if (i > numLastOpenedChapter)
            {
                chapterBtn[i].enabled = false;
                chapterBtn[i].enabledSpriteName = "lvl_locked";
                chapterBtn[i].ApplySprite();
                chapterBtn[i].GetComponent<BtnIsland>().lbl_starsCount.transform.parent.gameObject.SetActive(false);
                if (i > 0)
                {
                    this.chapterDots[i - 1].SetActive(false);
                }
            }
            else
            {
                chapterBtn[i].enabled = true;
                if (i > 0)
                {
                    this.chapterDots[i - 1].SetActive(true);
                }
            }
        }

        // Stars are counted only for open islands. Locked islands had their star label hidden in
        // the loop above.
        for (int i = 0; i < chapterBtn.Length; i++)
        {
            if (i > numLastOpenedChapter)
            {
                continue;
            }
            UILabel starsLabel = chapterBtn[i].GetComponent<BtnIsland>().lbl_starsCount;
            int countGainedStars = 0;
            for (int j = 0; j < OverallConsts.CountLevelsInPack; j++)
            {
                int levelIdx = i * OverallConsts.CountLevelsInPack + j;
                // Levels missing from the list add no stars, so a chapter whose levels are not all
                // loaded shows a partial total.
                if (GlobalDataKeeper.runtime.levels.Count > levelIdx)
                {
                    countGainedStars += GlobalDataKeeper.runtime.levels[i * OverallConsts.CountLevelsInPack + j].gainedStars;
                }

            }
            // Shows gained stars out of three per level in the pack, separated by a backslash, for
            // example "17\30" for a 10-level pack.
            starsLabel.text = String.Format("{0}\\{1}", countGainedStars, 3 * OverallConsts.CountLevelsInPack);


            // This runs on every pass through the loop with the same result. When fromRestart is
            // set, the block stays on so taps cannot reach the map.
            if(GlobalDataKeeper.fromRestart){
                this.touchBlock.SetActive(true);
			}else{
				this.touchBlock.SetActive(false);
			}

			
        }


        // Also shows the dot just after the last open island, unless that island is the last one
        // with a dot.
        if (numLastOpenedChapter < this.chapterDots.Length)
        {
            this.chapterDots[numLastOpenedChapter].SetActive(true);
        }


        // Each cloud covers two packs. With 10 levels per pack, level 45 gives 44 / 20 = 2, which
        // hides clouds 0 and 1.
        int numLastOpenedCloud = (GlobalDataKeeper.runtime.levelToPlay.num - 1) / (OverallConsts.CountLevelsInPack * 2);

        for (int i = 0; i < cloud.Length; i++)
        {
            if (i < numLastOpenedCloud)
            {
                cloud[i].SetActive(false);
            }


        }

        if (GlobalDataKeeper.runtime.levelToPlay != null)
        {
			// Reaching level 5 sets fromLevel. handleLastIslandButton then centres slowly on the
			// island and opens its level picker by itself.
			if (GlobalDataKeeper.runtime.levelToPlay.num == 5) {
				GlobalDataKeeper.fromLevel = true;
			} 
			StartCoroutine(handleLastIslandButton());
        }

		// Saves before the friend and score calls, so any progress read above is written out
		// first.
		GlobalDataKeeper.runtime.Save();
        locateFriendsAvatars(true);
        // When signed in, this publishes the score, uploads it to the leaderboard and reloads
        // friends' scores. OnApplicationFocus repeats the same three calls each time the app
        // regains focus.
        if (GlobalDataKeeper.runtime.isSignedIn)
        {
            FacebookHandler.Instance.publishPlayerScore(GlobalDataKeeper.runtime.levelToPlay.num);

            LeaderboardHandler.Instance.uploadMeScore();

            FacebookHandler.Instance.tryReloadedScoreFriends();
        }

    }
    void OnApplicationFocus(bool focus)
    {
        if (focus&&GlobalDataKeeper.runtime.isSignedIn)
        {
            FacebookHandler.Instance.publishPlayerScore(GlobalDataKeeper.runtime.levelToPlay.num);

            LeaderboardHandler.Instance.uploadMeScore();

            FacebookHandler.Instance.tryReloadedScoreFriends();
        }
    }
    /// <summary>
    /// Walks the head from the stored island to toIsland, one island per animation, and keeps the
    /// map centred on it. Afterwards it stores the new island and moves the avatar onto that
    /// island's button. It is run from toLevel and handleLastIslandButton.
    /// </summary>
    IEnumerator
        goAvatar(int toIsland)
    {
        int curLevel = PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1);
        int curIsland = Common.levelToIsland(curLevel);
        deletePlayerAvatarOnIslandButton(curIsland);
        string prefixAnimation = string.Empty;
        bool forward = true;
        // Walking back uses the clips prefixed "back".
        if (toIsland < curIsland)
        {
            forward = false;
            prefixAnimation = "back";
        }

        int step = forward ? 1 : -1;
        LemurHead.SetActive(true);
        // Both panels are refreshed after the head is activated so it is drawn before its first
        // animation.
        runtime.draggablePanel.GetComponent<UIPanel>().Refresh();
        LemurHead.GetComponent<UIPanel>().Refresh();
        for (int i = curIsland; i != toIsland; i += step)
        {
            // A fresh non-one-shot centering component on each step makes the map follow the head
            // while it moves. It is destroyed at the end of the step.
            UICenterOnChild tmp = LemurHead.AddComponent<UICenterOnChild>();
            tmp.oneShot = false;
            tmp.springStrength = 5f;
            tmp.inited = true;
            GameObject go_headAnim = LemurHead.transform.FindChild("LemurHead").gameObject;

            handlePlayerAvatarOnLemurHead();
            // Tapping the head sends clickingTouchDispatch to this object, which sets clicked.
            go_headAnim.GetComponent<UIButtonMessage>().functionName = "clickingTouchDispatch";
            go_headAnim.GetComponent<UIButtonMessage>().target = gameObject;
            // Forward clips are named after the island being reached and back clips after the
            // island being left. From island 2 to 4 this plays "3" then "4". From 4 to 2 it plays
            // "back4" then "back3".
            go_headAnim.animation.Play(prefixAnimation + (i + (forward ? 1 : 0)).ToString());
            while (go_headAnim.animation.isPlaying)
            {
                if (this.clicked)
                {
                    // Setting i to one step before the target lets the loop's i += step end the
                    // loop, which skips every remaining island.
                    i = toIsland - step;
                    break;
                }

                tmp.Recenter();
                // Yields once per frame while the clip plays, recentring on each frame.
                yield return true;
            }
            Destroy(tmp);
        }


        touchBlock.SetActive(true);
        this.clicked = false;

        // Stores the first level of the target island, so a later read of the key maps back to the
        // same island.
        PlayerPrefs.SetInt("lemur_head_Island_onLevel", Common.islandToLevel(toIsland));
        handlePlayerAvatarOnIslandButton(toIsland);
        LemurHead.SetActive(false);
        runtime.draggablePanel.GetComponent<UIPanel>().Refresh();
    }



    /// <summary>
    /// Runs once from Start. It decides whether to walk the head into a newly opened island, walk
    /// it one island on after a restart, or just place the avatar. Then it centres the map on the
    /// player's island.
    /// </summary>
    private IEnumerator
        handleLastIslandButton()
    {
        LemurHead.SetActive(false);
        int lastOpenedChapter = (GlobalDataKeeper.runtime.levelToPlay.num - 1) / OverallConsts.CountLevelsInPack;
        int curChapter = Common.levelToIsland(PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1));
        // The name gets the 1-based island with two digits, for example "Dots_03" when
        // lastOpenedChapter is 2. It is placed where the head is and is destroyed only after the
        // first-entry walk.
        GameObject curDotParent = new GameObject("Dots_" + (lastOpenedChapter + 1).ToString("D2"));
        curDotParent.transform.parent = LemurHead.transform.parent;
        curDotParent.transform.localPosition = LemurHead.transform.localPosition;
        curDotParent.transform.localRotation = Quaternion.identity;
        curDotParent.transform.localScale = Vector3.one;
        chapterBtn[lastOpenedChapter].label.gameObject.SetActive(false);

        // Walks only when the level to play is the first of a pack beyond the first, and the walk
        // has not yet been shown for that level. The stored level is compared so that reopening
        // the map does not replay it.
        if (lastOpenedChapter >= 1 && (GlobalDataKeeper.runtime.levelToPlay.num % OverallConsts.CountLevelsInPack == 1) && PlayerPrefs.GetInt("lemur_head_animation_showed_onLevel", 1) < GlobalDataKeeper.runtime.levelToPlay.num)
        {
            // lastOpenedChapter is 0-based, so adding 1 gives the 1-based island that goAvatar
            // expects.
            yield return StartCoroutine(goAvatar(lastOpenedChapter + 1));
            PlayerPrefs.SetInt("lemur_head_animation_showed_onLevel", GlobalDataKeeper.runtime.levelToPlay.num);
            Destroy(curDotParent);
        }
        else if (GlobalDataKeeper.fromRestart && GlobalDataKeeper.runtime.selectedLevel.num % OverallConsts.CountLevelsInPack == 1 && curChapter != Common.levelToIsland(GlobalDataKeeper.runtime.selectedLevel.num))
        {
            yield return StartCoroutine(goAvatar(curChapter + 1));
        }
        else
        {
            // With no walk, the avatar is simply drawn on the stored island's button.
            int curLevel = PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1);
            int curIsland = Common.levelToIsland(curLevel);
            handlePlayerAvatarOnIslandButton(curIsland);
        }
        {
            int curLevel = PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1);
            int curIsland = Common.levelToIsland(curLevel);
            // By now any walk has finished, so the stored island is current. With fromLevel set,
            // the centring is slow and opens the level picker when it finishes.
            centerOnIslandButton(chapterBtn[curIsland - 1].gameObject, GlobalDataKeeper.fromLevel);
            // Unless the level picker opens by itself (it takes the block off), the map takes taps
            // again once the walk has ended.
            if (!GlobalDataKeeper.fromLevel)
            {
                GlobalDataKeeper.runtime.hideLoadingPanel();
            }
        }
    }

    /// <summary>
    /// Takes a 1-based island and turns its button back into a plain open island. It resets the
    /// first child sprite, including inactive ones, and removes any PlayerAvatar child.
    /// </summary>
    void deletePlayerAvatarOnIslandButton(int chapter)
    {
        chapter--;
        chapterBtn[chapter].GetComponentsInChildren<UISprite>(true)[0].spriteName = "open";
        chapterBtn[chapter].enabledSpriteName = "open";
        chapterBtn[chapter].pressedSpriteName = "open";
        chapterBtn[chapter].GetComponentsInChildren<UISprite>(true)[0].enabled = true;
        Transform tr = chapterBtn[chapter].transform.FindChild("PlayerAvatar");
        if (tr != null)
        {
            Destroy(tr.gameObject);
        }
        chapterBtn[chapter].ApplySprite();
    }
    /// <summary>
    /// Takes a 1-based island. Without a loaded avatar or while signed out it uses the "current"
    /// sprite. Otherwise it hides the sprite and puts a fresh PlayerAvatar on the button, framed by
    /// playerAvatarBG.
    /// </summary>
    void handlePlayerAvatarOnIslandButton(int chapter)
    {
        chapter--;
        if (AvatarsStorage.Instance.me == null || !GlobalDataKeeper.runtime.isSignedIn)
        {
            chapterBtn[chapter].GetComponentsInChildren<UISprite>(true)[0].spriteName = "current";

            chapterBtn[chapter].enabledSpriteName = "current";
            chapterBtn[chapter].pressedSpriteName = "current";
            chapterBtn[chapter].GetComponentsInChildren<UISprite>(true)[0].enabled = true;
            if (chapterBtn[chapter].transform.FindChild("PlayerAvatar") != null)
            {

                Destroy(chapterBtn[chapter].transform.FindChild("PlayerAvatar").gameObject);
            }
        }
        else
        {
            chapterBtn[chapter].GetComponentsInChildren<UISprite>(true)[0].spriteName = "current_user";

            chapterBtn[chapter].enabledSpriteName = "current_user";
            chapterBtn[chapter].pressedSpriteName = "current_user";
            chapterBtn[chapter].GetComponentsInChildren<UISprite>(true)[0].enabled = false;
            // Any previous avatar is removed before a new one is made, so the button holds at most
            // one child named PlayerAvatar.
            if (chapterBtn[chapter].transform.FindChild("PlayerAvatar") != null)
            {

                Destroy(chapterBtn[chapter].transform.FindChild("PlayerAvatar").gameObject);
            }
            GameObject pa = createPlayerAvatarGO(chapterBtn[chapter].transform, playerAvatar);
            // Placed one unit in front of the button's sprite so it draws over it.
            pa.transform.localPosition = chapterBtn[chapter].GetComponentInChildren<UISprite>().transform.localPosition + new Vector3(0, 0, -1);
            pa.transform.FindChild("bg").gameObject.SetActive(true);
            pa.transform.FindChild("bg").GetComponent<UITexture>().mainTexture = playerAvatarBG;
            pa.transform.FindChild("bg").GetComponent<UITexture>().transform.localScale = chapterBtn[chapter].GetComponentsInChildren<UISprite>()[0].transform.localScale;
            // The photo is 0.8 of the frame's scale, so the background shows around it as a
            // border.
            pa.transform.FindChild("avatar").localScale = chapterBtn[chapter].GetComponentsInChildren<UISprite>()[0].transform.localScale * 0.8f;

        }
        chapterBtn[chapter].ApplySprite();

    }
    /// <summary>
    /// Same choice as for the island button, but on the walking head. The head's own scale is moved
    /// into the avatar's children, and the signed-out branch puts the head back to its fixed scale
    /// of 98.
    /// </summary>
    void handlePlayerAvatarOnLemurHead()
    {

        GameObject lemurHead = runtime.LemurHead.transform.FindChild("LemurHead").gameObject;
        if (AvatarsStorage.Instance.me == null || !GlobalDataKeeper.runtime.isSignedIn)
        {
            lemurHead.GetComponent<UISprite>().enabled = true;
            lemurHead.transform.localScale = new Vector3(98, 98, 1);
            if (lemurHead.transform.FindChild("PlayerAvatar") != null)
            {
                Destroy(lemurHead.transform.FindChild("PlayerAvatar").gameObject);
            }
        }
        else
        {
            lemurHead.GetComponent<UISprite>().enabled = false;
            // Built only once. Later calls just swap in the current texture, because the head's
            // scale is already 1 and can no longer give the size.
            if (lemurHead.transform.FindChild("PlayerAvatar") == null)
            {
                GameObject pa = runtime.createPlayerAvatarGO(lemurHead.transform, playerAvatar);
                // Captures the head's size before it is reset to 1. The frame gets that size and
                // the photo gets 0.8 of it.
                Vector3 ls = lemurHead.transform.localScale;
                lemurHead.transform.localScale = Vector3.one;
                pa.transform.localScale = Vector3.one;
                pa.transform.localPosition = new Vector3(0, 0, -5);
                pa.transform.FindChild("bg").gameObject.SetActive(true);
                pa.transform.FindChild("bg").GetComponent<UITexture>().mainTexture = playerAvatarBG;
                pa.transform.FindChild("bg").GetComponent<UITexture>().transform.localScale = ls;
                pa.transform.FindChild("avatar").GetComponent<UITexture>().transform.localScale = ls * 0.8f;
                // The photo sits at z -3, in front of the frame at -2, so the frame shows only as
                // a border.
                pa.transform.FindChild("bg").localPosition = new Vector3(0, 0, -2);
                pa.transform.FindChild("avatar").localPosition = new Vector3(0, 0, -3);
            }
            else
            {
                Transform tr = lemurHead.transform.FindChild("PlayerAvatar");
                if (tr != null)
                {
                    tr.FindChild("avatar").GetComponent<UITexture>().mainTexture = playerAvatar;
                }
            }
        }

    }

    /// <summary>
    /// Loads the avatar prefab, names it "PlayerAvatar" (the name other methods search for) and
    /// parents it at the origin. The frame starts hidden and callers turn it on. The photo is sized
    /// to its texture with MakePixelPerfect.
    /// </summary>
    public GameObject createPlayerAvatarGO(Transform parent, Texture playerAvatar)
    {
        GameObject playerAvatarGO = Instantiate(Resources.Load("Prefabs/Interface/PlayerAvatar")) as GameObject;
        playerAvatarGO.name = "PlayerAvatar";
        playerAvatarGO.transform.parent = parent;
        playerAvatarGO.transform.localScale = Vector3.one;
        playerAvatarGO.transform.localPosition = Vector3.zero;
        playerAvatarGO.transform.FindChild("bg").gameObject.SetActive(false);
        UITexture avatarTexture = playerAvatarGO.transform.FindChild("avatar").GetComponent<UITexture>();

        avatarTexture.mainTexture = playerAvatar;
        avatarTexture.MakePixelPerfect();

        return playerAvatarGO;
    }
    /// <summary>
    /// Adds a one-shot centering component to the button. A plain call uses a strong spring of 100
    /// for a near jump. simulateClick uses a soft spring of 8 and starts toLevel when centring
    /// ends, as if the island had been tapped.
    /// </summary>
    void centerOnIslandButton(GameObject btn, bool simulateClick = false)
    {
        UICenterOnChild tmp = btn.AddComponent<UICenterOnChild>();
        tmp.oneShot = true;
        if (simulateClick)
            tmp.springStrength = 8f;
        else
            tmp.springStrength = 100f;
        if (simulateClick)
            tmp.onFinished = onCenterOnIslandButtonFinished;
        tmp.inited = true;
    }
    /// <summary>
    /// The stored island is read again here because a walk may have changed it since the centring
    /// began.
    /// </summary>
    void onCenterOnIslandButtonFinished()
    {
        int curLevel = PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1);
        int curIsland = Common.levelToIsland(curLevel);
        StartCoroutine(toLevel(chapterBtn[curIsland - 1]));
    }
    void btnIslandClick(BaseButton btn)
    {


        StartCoroutine(toLevel(btn));
    }
    /// <summary>
    /// Ignored while the level picker is open or a zoom is running, so repeated taps do not stack
    /// walks and zooms.
    /// </summary>
    IEnumerator toLevel(BaseButton btn)
    {
        if (WinLevelSelect.runtime != null || tweenScale.enabled)
        {
            yield break;
        }
        // The island number is the last two characters of the button name, so a name ending in
        // "03" walks to island 3. int.Parse throws if those characters are not digits.
        yield return StartCoroutine(goAvatar(int.Parse(btn.name.Substring(btn.name.Length - 2, 2))));
        GlobalDataKeeper.selectedIsland = int.Parse(btn.name.Substring(btn.name.Length - 2, 2));
        this.selectedIslandButton = btn;
        // The clip range is saved before the zoom starts, since OnTweenScaleUpdate derives every
        // frame's range from it.
        this.originalClipRange = dragPanel.panel.clipRange;
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.one * 1.5f;
        tweenScale.Reset();
        tweenScale.enabled = true;
        tweenScale.onUpdate = OnTweenScaleUpdate;
        tweenScale.onFinished = OnTweenScaleFinished;
    }

    /// <summary>
    /// Divides the clip size by the current scale so the visible area shrinks as the content grows.
    /// For example, a 960 by 640 clip at scale 1.5 becomes 640 by about 427. The current centre is
    /// kept and the map stays on the selected island.
    /// </summary>
    void OnTweenScaleUpdate(TweenScale tween)
    {
        Vector4 cr = originalClipRange;
        cr.z /= tween.scale.x;
        cr.w /= tween.scale.y;
        cr.x = dragPanel.panel.clipRange.x;
        cr.y = dragPanel.panel.clipRange.y;
        dragPanel.panel.clipRange = cr;
        centerOnIslandButton(this.selectedIslandButton.gameObject, false);
    }

    /// <summary>
    /// The callback is cleared so a later run of the same tween does not open the picker again.
    /// </summary>
    void OnTweenScaleFinished(UITweener tween)
    {
        MenuController.runtime.OpenWindow(MenuController.Window.winLevelSelect, true);
        tween.onFinished = null;
    }
    /// <summary>
    /// Plays the zoom in reverse, from 1.5 back to 1. At scale 1 the update sets the clip size back
    /// to the saved original.
    /// </summary>
    public void onLevelSelectClose()
    {
        tweenScale.to = Vector3.one;
        tweenScale.from = Vector3.one * 1.5f;
        tweenScale.Reset();
        tweenScale.enabled = true;
        tweenScale.onUpdate = OnTweenScaleUpdate;
        tweenScale.onFinished = null;
    }


    /// <summary>
    /// Clears friend avatars from every island. When isLocate is true it places each friend again,
    /// if any are loaded. Passing false only clears them.
    /// </summary>
    public void locateFriendsAvatars(bool isLocate)
    {
        if (isLocate)
        {
            foreach (BaseButton btn in chapterBtn)
            {
                BtnIsland island = btn.GetComponent<BtnIsland>();
                island.friendsAvatars.deleteAll();
            }
            if (AvatarsStorage.Instance.friends.Count < 1)
                return;
            foreach (UserInformation si in AvatarsStorage.Instance.friends)
            {
  
                // With 10 levels per pack, currentLevel 8 gives 9 / 10 = 0 and currentLevel 9
                // gives 1. Indexes past the last island are clamped to it.
                int currentChapter = (si.currentLevel+1) / OverallConsts.CountLevelsInPack;
                int countChapters = OverallConsts.CountIsland;
                if (currentChapter >= countChapters)
                {
                    currentChapter = countChapters - 1;
                }
                chapterBtn[currentChapter].GetComponent<BtnIsland>().friendsAvatars.@add(si.avatar);
            }
        }
        else
        {
            foreach (BaseButton btn in chapterBtn)
            {
                BtnIsland island = btn.GetComponent<BtnIsland>();
                island.friendsAvatars.deleteAll();
            }
        }
    }
    void btnAddClick(BaseButton btn)
    {
        // Does nothing while the bank window is open, so one tap cannot open it twice.
        if (WinVCBank.runtime != null)
        {
            return;
        }
        switch (btn.name)
        {
            case ("btnAdd_banan"):
                WinVCBank.bankType = WinVCBank.BankType.bananas;
                MenuController.runtime.OpenWindow(MenuController.Window.WinVCBank, true);
                break;
            case ("btnAdd_energy"):
                // The energy window opens only when energy is below 5. At 5 or more the tap does
                // nothing.
                if (GlobalDataKeeper.runtime.energy < 5)
                {
                    WinOutOf.outOfType = WinOutOf.OutOfType.energy;
                    MenuController.runtime.OpenWindow(MenuController.Window.WinOutOf, true);
                }
                break;
            case ("btnAdd_pearls"):
                WinVCBank.bankType = WinVCBank.BankType.gems;
                MenuController.runtime.OpenWindow(MenuController.Window.WinVCBank, true);
                break;
        }
    }

    /// <summary>
    /// Called by the exit dialog opened in Update. It quits only on a positive answer.
    /// </summary>
    void handlerQuit(bool res)
    {
        if (res)
        {
            Application.Quit();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape asks to quit only when this map is the top window. Otherwise it is left to
            // whichever window is on top.
            if (MenuController.runtime.openedWindows.Peek() == transform)
                DialogManager.Instance.ShowSelectDialog("Are you sure you wont to exit?", handlerQuit);
        }
        lbl_score.text = GlobalDataKeeper.runtime.bananas.ToString();
        lbl_energy.text = GlobalDataKeeper.runtime.energy.ToString();
        lbl_gems.text = GlobalDataKeeper.runtime.gems.ToString();

        // Tracks whether any header button changed visibility this frame, so btnsPanel is
        // refreshed only then.
        bool isUpdated = false;

        bool newActive = MenuController.runtime.isPeek(this);
        if (btnSettings.activeSelf != newActive)
        {
            btnSettings.SetActive(newActive);
            isUpdated = true;
        }

        // Goals stays visible over the level picker as well as on the bare map. Settings, Facebook
        // and the offer wall show only when the map is on top.
        newActive = MenuController.runtime.isPeek(this) || MenuController.runtime.isPeek(WinLevelSelect.runtime);
        if (btnGoals.activeSelf != newActive)
        {
            btnGoals.SetActive(newActive);
            isUpdated = true;
        }

        newActive = MenuController.runtime.isPeek(this) && isShowFBButton;
        if (btnFaceBook.activeSelf != newActive)
        {
            btnFaceBook.SetActive(newActive);
            isUpdated = true;
        }

        newActive = MenuController.runtime.isPeek(this);
        if (btnOfferWall != null && btnOfferWall.activeSelf != newActive)
        {
            btnOfferWall.SetActive(newActive);
            isUpdated = true;
        }
        if (GlobalDataKeeper.runtime.energy < 5)
        {
            // Until the last energy gain time is known, the rest of Update is skipped. That
            // includes the Facebook check and the panel refresh.
            if (!GlobalDataKeeper.runtime.lastEnergyGainInit)
            {
                return;
            }
            if (!lbl_energyTimer.transform.parent.gameObject.activeSelf)
            {
                lbl_energyTimer.transform.parent.gameObject.SetActive(true);
            }
            // Time left = recharge interval minus time since the last gain. Its hour, minute and
            // second parts are taken separately.
            int curMinutes = GlobalDataKeeper.runtime.time_energyRecharge.Subtract(DateTime.Now.Subtract(GlobalDataKeeper.runtime.time_lastEnergyGain)).Minutes;
            int curSeconds = GlobalDataKeeper.runtime.time_energyRecharge.Subtract(System.DateTime.Now.Subtract(GlobalDataKeeper.runtime.time_lastEnergyGain)).Seconds;
            int curHours = GlobalDataKeeper.runtime.time_energyRecharge.Subtract(System.DateTime.Now.Subtract(GlobalDataKeeper.runtime.time_lastEnergyGain)).Hours;
            // An exact whole hour would read "00:00". For example, 1:00:00 left is shown as
            // "60:00" instead.
            if (curMinutes == 0 && curSeconds == 0 && curHours != 0)
            {
                curMinutes = 60;
            }

            // The notification gets the time to the next point plus one hour for each further
            // missing point. With energy 2 that is the remaining time plus 2 hours.
            LocalNotificationHandler.setSecondLastEnergyGain(curMinutes * 60 + curSeconds + (5 - GlobalDataKeeper.runtime.energy - 1) * 60 * 60);
            lbl_energyTimer.text = curMinutes.ToString("D2") + ":" + curSeconds.ToString("D2") + " left";
        }
        else
        {
            if (lbl_energyTimer.transform.parent.gameObject.activeSelf)
            {
                lbl_energyTimer.transform.parent.gameObject.SetActive(false);
            }
        }

        if (btnFaceBook.activeSelf)
        {
            // The Facebook button is dropped once the first bonus pref reaches 0 or the player
            // signs in. The pref defaults to 40 when it is unset.
            int fbFirstBonusForPlaLater = PlayerPrefs.GetInt("firstGemsFacebookBonus", 40);
            if (fbFirstBonusForPlaLater == 0 || GlobalDataKeeper.runtime.isSignedIn)
            {
                disableFacebookButton();
            }
        }

        if (isUpdated)
            btnsPanel.Refresh();
    }

    void OnDestroy()
    {
        // topPanel was moved out of this window in Start, so it is not destroyed along with it.
        if (topPanel != null)
            Destroy(topPanel);

        runtime = null;
    }

    void btnGoalsClick(BaseButton btn)
    {
        Debug.Log("btnGoalsClick");
        // Opens Goals only if it is not already open.
        if (WinGoals.runtime == null)
        {
            WinGoals.mode = WinGoals.VisualMode.GoalsList;
            MenuController.runtime.OpenWindow(MenuController.Window.WinGoals, true);
        }
    }

    void btnSettingsClick(BaseButton btn)
    {
        MenuController.runtime.OpenWindow(MenuController.Window.winSettings, true);
    }

    void btnOfferWallClick(BaseButton btn)
    {
        TapjoyHandler.Instance.showOfferWall();
    }

    void btnFacebookClick(BaseButton btn)
    {
        if (GlobalDataKeeper.runtime.isSignedIn)
        {
            FacebookHandler.Instance.tryLogout();
        }
        else
        {
            FacebookHandler.Instance.tryLogin();
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// The Conditional attribute means calls to this method are compiled only when DEVELOPMENT is
    /// defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEVELOPMENT")]
    private void showDebugButtons()
    {
        if (GUILayout.Button("toggle dbg gui", GUILayout.Height(Screen.height * 0.9f / 20)))
        {
            this.showGUI = !this.showGUI;
        }
        if (this.showGUI)
        {
            int maxButtonsCount = 40;
            // Sizes buttons from screen height. At 1080 pixels this gives 1080 * 0.9 / 40 = 24, so
            // 48-pixel buttons with 24-point text.
            int curButtonsCount = (int)(Screen.height * 0.9f / maxButtonsCount);
            int buttonHeight = curButtonsCount * 2;
            GUI.skin.button.fontSize = curButtonsCount;
            GUI.skin.button.fontStyle = FontStyle.Bold;
            // The release server is chosen by whether the key exists at all, not by its value.
            string serverName = PlayerPrefs.HasKey("ReleaseLevelServer") ? "Release" : "Development";
            if (GUILayout.Button("Switch Level Server: " + serverName, GUILayout.Height(buttonHeight)))
            {
                if (PlayerPrefs.HasKey("ReleaseLevelServer"))
                {
                    PlayerPrefs.DeleteKey("ReleaseLevelServer");
                }
                else
                {
                    PlayerPrefs.SetInt("ReleaseLevelServer", 1);
                }
                GlobalDataKeeper.runtime.Save();
            }
            if (GUILayout.Button("Open all levels", GUILayout.Height(buttonHeight)))
            {
                PlayerPrefs.SetInt("RateItShower", 0);
                // Puts the player on the last level, saves and reloads the scene so Start locks
                // nothing.
                GlobalDataKeeper.runtime.levelToPlay = GlobalDataKeeper.runtime.levels[OverallConsts.CountLevels - 1];
                GlobalDataKeeper.runtime.Save();
                GlobalDataKeeper.runtime.loadLevel(Application.loadedLevelName, true);
            }
            if (GUILayout.Button("Clear saves", GUILayout.Height(buttonHeight)))
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
                GlobalDataKeeper.runtime.levels.ForEach(a => a.gainedStars = 0);
                // Removes everything between the first and last entries. From 5 levels it removes
                // 3 starting at index 1, leaving the first and the last.
                GlobalDataKeeper.runtime.levels.RemoveRange(1, GlobalDataKeeper.runtime.levels.Count - 2);
                GlobalDataKeeper.runtime.levelToPlay = GlobalDataKeeper.runtime.levels[0];
                GlobalDataKeeper.runtime.lastPlayedLevel = GlobalDataKeeper.runtime.levels[0];
                GlobalDataKeeper.runtime.availableKeys = 0;
                GlobalDataKeeper.runtime.curNonCompletedGoals.Clear();
                GlobalDataKeeper.runtime.Save();
                GlobalDataKeeper.runtime.gems = 0;
                GlobalDataKeeper.runtime.bananas = 0;
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
                GlobalDataKeeper.runtime.Load();
                GlobalDataKeeper.runtime.loadLevel(Application.loadedLevelName, true);
            }
            if (GUILayout.Button("add bananas", GUILayout.Height(buttonHeight)))
            {
                GlobalDataKeeper.runtime.bananas += 10000;
            }
            if (GUILayout.Button("add pearls", GUILayout.Height(buttonHeight)))
            {
                GlobalDataKeeper.runtime.gems += 100;
            }
        }
    }

    /// <summary>
    /// Runs the same Facebook button check as Update, so the button is hidden as soon as the window
    /// is enabled.
    /// </summary>
    void OnEnable()
    {
        int fbFirstBonusForPlaLater = PlayerPrefs.GetInt("firstGemsFacebookBonus", 40);
        if (fbFirstBonusForPlaLater == 0 || GlobalDataKeeper.runtime.isSignedIn)
        {
            disableFacebookButton();
        }
    }

    public void disableFacebookButton()
    {
        this.isShowFBButton = false;
        btnFaceBook.SetActive(false);
    }



    /// <summary>
    /// Target of the head's UIButtonMessage, set in goAvatar. It makes the running walk skip ahead.
    /// </summary>
    public void clickingTouchDispatch()
    {
        this.clicked = true;
    }

    /// <summary>
    /// Called after the player's avatar downloads. The island button is updated only while the head
    /// is not walking. During a walk, goAvatar draws the avatar when it finishes.
    /// </summary>
    public static void OnComplitedAvatarDownload()
    {
        if (WinMap.runtime != null)
        {
            if (WinMap.runtime.LemurHead != null && !WinMap.runtime.LemurHead.activeSelf || WinMap.runtime.LemurHead == null)
            {
                int curLevel = PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1);
                int curIsland = Common.levelToIsland(curLevel);
                WinMap.runtime.handlePlayerAvatarOnIslandButton(curIsland);
            }
        }
    }

    public static void OnComplitedFriendsDownload()
    {
        if (WinMap.runtime != null)
        {
            WinMap.runtime.locateFriendsAvatars(true);
        }
    }

    /// <summary>
    /// Called when Facebook avatars must be removed. Redrawing the current island takes the
    /// signed-out branch and falls back to the plain sprite when signed out or no avatar is loaded,
    /// and friend avatars are cleared.
    /// </summary>
    public static void disableFacebookAvatars()
    {
        if (WinMap.runtime != null)
        {
            int curLevel = PlayerPrefs.GetInt("lemur_head_Island_onLevel", 1);
            int curIsland = Common.levelToIsland(curLevel);
            WinMap.runtime.handlePlayerAvatarOnIslandButton(curIsland);
            WinMap.runtime.locateFriendsAvatars(false);
        }
    }
}
