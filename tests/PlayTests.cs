using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level: its start, aiming and shooting, pops and drops, freed babies, the shot queue.</summary>
public class PlayTests
{
    // Level 1 for a fresh player: row 0 "1 1 1 1 2 2 2 0 0 0 0", row 1 "2 22 1 2 2 . 2 0 17 0 .";
    // the queue starts red, red, red. On screen the reds are in the middle, the yellows on the left,
    // the cyans (with the cyan baby 17) on the right.
    const string PopReds = "touch 384 900";
    const string RedToTheLeft = "touch 170 700";
    const string YellowAtTheYellows = "touch 262 780";

    static T Find<T>() where T : Component
    {
        return DataTests.Find<T>();
    }

    static List<T> FindAll<T>() where T : Component
    {
        return Engine.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
    }

    static string[] Field()
    {
        return DataTests.Field();
    }

    /// <summary>The player's finger held on the play field at X,Y for some frames (not yet lifted).</summary>
    static void Hold(float x, float y)
    {
        GameObject area = Engine.AllObjects.First(g => g.name == "TouchArea");
        Input.SetPointer(new Vector3(x, y, 0), true);
        UICamera.Notify(area, "OnPress", true);
        for (int i = 0; i < 4; i++)
        {
            Engine.Frame();
        }
    }

    static void Release(float x, float y)
    {
        GameObject area = Engine.AllObjects.First(g => g.name == "TouchArea");
        Input.SetPointer(new Vector3(x, y, 0), false);
        UICamera.Notify(area, "OnPress", false);
        Engine.Frame();
    }

    static List<Vector3> AimDots()
    {
        Transform aiming = Find<AimingController>().transform;
        List<Vector3> dots = new List<Vector3>();
        foreach (Transform dot in aiming)
        {
            if (dot.gameObject.activeSelf)
            {
                dots.Add(dot.localPosition);
            }
        }
        return dots;
    }

    [Fact]
    public void LevelStartsWithReadyGoThenTheLemurThrows()
    {
        TestGame.Start();
        string ready = TestGame.Run("show");
        // Before Go the lemur does not throw.
        TestGame.Run(PopReds);
        Assert.Equal(15, Find<BirdController>().getCountAvailableBubble());
        string go = TestGame.Run("wait 0.6", "show");
        string tutorial = TestGame.Run("wait 1", "show");

        Assert.Contains("lbl_ready: Ready?", ready);
        Assert.Contains("lbl_go: Go!", go);
        Assert.Contains("lbl_message: Tap where you want to throw bubble.", tutorial);
        Assert.Equal(new[] { "1 1 1 1 2 2 2 0 0 0 0", "2 22 1 2 2 . 2 0 17 0 ." }, Field());
        TestGame.Run(PopReds);
        Assert.Equal(14, Find<BirdController>().getCountAvailableBubble());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TapBelowTheThrowingPointThrowsNothing()
    {
        TestGame.Start();
        TestGame.Run("wait 5", "touch 384 200", "wait 3");
        Assert.Equal(15, Find<BirdController>().getCountAvailableBubble());

        TestGame.Run(PopReds, "wait 3");
        Assert.Equal(14, Find<BirdController>().getCountAvailableBubble());
        Assert.Equal(new[] { "1 1 1 1 . . . 0 0 0 0", "2 22 1 . . . . 0 17 0 ." }, Field());
        Assert.Empty(Engine.exceptions);
    }

    [Theory]
    [InlineData(2, "Rescue all the babes, and you win!")]
    [InlineData(3, "Press here to switch between bubbles!")]
    [InlineData(4, "Bounce off walls for hard to reach shots!")]
    public void TutorialOfTheLevelShowsAfterGo(int level, string message)
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", level));
        string shown = TestGame.Run("wait 3", "show");

        Assert.Equal(level, GlobalDataKeeper.runtime.selectedLevel.num);
        Assert.Contains("lbl_message: " + message, shown);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void GoalReminderSlidesInAfterReadyAndTheWheelTurnsOn()
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 4));
        Collider wheel = Find<Wheel>().GetComponent<Collider>();
        Assert.False(wheel.enabled);
        string shown = TestGame.Run("wait 2.5", "show");
        string later = TestGame.Run("wait 5", "show");

        // The wheel takes taps from Go on.
        Assert.True(wheel.enabled);
        Assert.Contains("lbl_goal: Bounce every shot off a wall", shown);
        Assert.DoesNotContain("lbl_goal", later);
    }

    [Fact]
    public void HeldTouchDrawsTheLineOffTheWallsAndTheReleasedBubbleBouncesAndSticks()
    {
        // Level 4 (blue bubbles in hand), with the wheel's long aim line bought.
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 4));
        TestGame.Run("wait 3", "click Wheel", "click btnBuy");
        // Straight up, the line ends at the steel of row 2.
        Hold(384, 900);
        Assert.InRange(AimDots().Count, 2, 37);
        Hold(720, 420);
        List<Vector3> dots = AimDots();
        float wall = GameScreenConsts.WidthGameFieldPhysic / 2;
        int right = dots.FindIndex(d => Mathf.Abs(d.x - wall) < 0.01f);
        int left = dots.FindIndex(d => Mathf.Abs(d.x + wall) < 0.01f);

        Assert.Equal(38, dots.Count);
        Assert.True(right > 0 && left > right, "the line meets the right wall, then the left one");
        Assert.True(dots[right + 1].x < dots[right].x && dots[left + 1].x > dots[left].x);
        Assert.Equal("waypoint_blue", Find<AimingController>().transform.GetChild(0).GetComponent<UISprite>().spriteName);

        Release(720, 420);
        TestGame.Run("wait 3");
        // Thrown to the right, it bounced off the walls and stuck under the steel of row 2.
        Assert.Equal(". . . . 5 . . . . . .", Field()[3]);
        Assert.Empty(AimDots());
        Assert.Equal(19, Find<BirdController>().getCountAvailableBubble());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ShotThatMeetsNoBubbleSticksToTheRoof()
    {
        TestGame.Start();
        TestGame.Run("wait 3", PopReds, "wait 2", "touch 384 950", "wait 2");

        Assert.Equal("1 1 1 1 . 2 . 0 0 0 0", Field()[0]);
    }

    [Fact]
    public void MatchedColourPopsAndWhatNoLongerHangsFallsForScore()
    {
        TestGame.Start();
        TestGame.Run("wait 3", PopReds);
        string pops = TestGame.Run("wait 0.7", "show");
        string[] afterPops = Field();
        TestGame.Run("wait 2", RedToTheLeft, "wait 2", "click btnSwap", YellowAtTheYellows);
        string drops = TestGame.Run("wait 2", "show");
        TestGame.Run("wait 1");

        // Seven reds popped, 10 each, each shown over its bubble.
        Assert.Contains("SimpleScore(Clone): 10", pops);
        Assert.Equal(new[] { "1 1 1 1 . . . 0 0 0 0", "2 22 1 . . . . 0 17 0 ." }, afterPops);
        // The yellows (with the yellow baby's prison) popped; the two reds under them fell.
        Assert.Equal(new[] { ". . . . . . . 0 0 0 0", ". . . . . . . 0 17 0 ." }, Field());
        Assert.Contains("header: Drop Bonus!\n  score: 600", drops);
        // Seven pops for 10 each, twice; two drops for 300 each and 10 each at the bottom; a freed baby.
        Assert.Equal(70 + 70 + 2 * (300 + 10) + 500, ScoreController.runtime.getScore());
        Assert.Equal(0.33f + 960f / 1700f * 0.33f, Find<ScoreBar>().score_progress.fillAmount, 3);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ThirdPoppingShotInARowGivesThePopBonus()
    {
        // Level 2: green and orange; the lemur holds orange for three shots, each under an orange pair.
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 2));
        TestGame.Run("wait 3", "touch 348 740", "wait 2", "touch 158 740", "wait 2", "touch 538 740");
        string third = TestGame.Run("wait 1", "show");
        TestGame.Run("wait 1");

        Assert.Contains("header: Pop Bonus!\n  score: 150", third);
        // 7 pops and a baby, 3 pops, 7 pops, the bonus and a baby.
        Assert.Equal(570 + 30 + 70 + 150 + 500, ScoreController.runtime.getScore());
    }

    [Fact]
    public void FreedBabyFallsLandsOnTheFloorAndCheersAtTheNextRelease()
    {
        TestGame.Start();
        TestGame.Run("wait 3", PopReds, "wait 2", RedToTheLeft, "wait 2", "click btnSwap", YellowAtTheYellows, "wait 0.7");
        Baby baby = FindAll<Baby>().Single();
        float freedAt = baby.transform.position.y;
        TestGame.Run("wait 2");
        Transform floor = Find<BabiesController>().transform;

        Assert.True(freedAt > floor.position.y + 5);
        Assert.Same(floor, baby.transform.parent);
        Assert.Equal(floor.position.y, baby.transform.position.y, 3);
        Assert.True(baby.go_stroll.activeSelf && baby.isMoving);

        // The cyan baby is freed (the last one: the level is won): the one on the floor cheers.
        TestGame.Run("touch 514 790", "wait 1");
        Assert.True(baby.go_joy.activeSelf);
        Assert.Equal(2, FindAll<Baby>().Count);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void QueueTakesColoursOnTheFieldSwapsAndOffersExtraShotsWhenLow()
    {
        TestGame.Start();
        BirdController bird = Find<BirdController>();
        TestGame.Run("wait 3", PopReds, "wait 2", RedToTheLeft, "wait 2");
        string before = TestGame.Run("show");
        string swapped = TestGame.Run("click btnSwap", "show");
        TestGame.Run(YellowAtTheYellows, "wait 2");
        // Only cyan is left on the field: every bubble in the queue is cyan.
        string cyanOnly = TestGame.Run("show");

        Assert.Contains("next: lemur 2, bird 1, box 1", before);
        Assert.Contains("next: lemur 1, bird 2, box 1", swapped);
        Assert.Contains("next: lemur 0, bird 0, box 0", cyanOnly);

        // Two shots to the empty left of the roof: ten left.
        TestGame.Run("touch 170 900", "wait 2");
        Assert.Equal(Color.green, bird.labelAvailableBubbles.color);
        Assert.False(bird.extraBubbleButtonGO.activeSelf);
        TestGame.Run("touch 170 900", "wait 2");
        Assert.Equal("10", bird.labelAvailableBubbles.text);
        Assert.Equal(Color.red, bird.labelAvailableBubbles.color);
        Assert.True(bird.extraBubbleButtonGO.activeSelf);

        TestGame.Run("click btnExtra");
        Assert.Equal(12, GlobalDataKeeper.runtime.gems);
        Assert.Equal(18, bird.getCountAvailableBubble());
        Assert.False(bird.extraBubbleButtonGO.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void BabyFreedAgainAfterAnUndoFallsAgain()
    {
        // Level 2: the first shot frees a baby; the wheel's undo puts it back in its prison.
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 2));
        TestGame.Run("wait 3", "touch 348 740", "wait 3");
        Vector3 size = FindAll<Baby>().Single().transform.lossyScale;
        TestGame.Run("drag Wheel -40 -40", "wait 1", "click Wheel", "click btnBuy", "wait 1");
        Assert.Empty(FindAll<Baby>());

        TestGame.Run("touch 348 740", "wait 0.7");
        Baby baby = FindAll<Baby>().Single();
        Transform floor = Find<BabiesController>().transform;
        Assert.True(baby.go_flight.activeSelf && baby.transform.position.y > floor.position.y + 5);
        Assert.Equal(size, baby.transform.lossyScale);
        TestGame.Run("wait 2");
        Assert.Same(floor, baby.transform.parent);
        Assert.True(baby.go_stroll.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ExtraShotsWithoutTheGemsOpenTheOutOfGemsOffer()
    {
        TestGame.Start(() => { PlayerPrefs.SetInt("firstGemsBonus", 0); PlayerPrefs.SetInt("gems", 7); });
        TestGame.Run("wait 3", PopReds, "wait 2");
        for (int i = 0; i < 4; i++)
        {
            TestGame.Run("touch 170 700", "wait 2");
        }
        string offer = TestGame.Run("click btnExtra");

        Assert.Contains("windows: WinOutOf", offer);
        Assert.Equal(7, GlobalDataKeeper.runtime.gems);
        Assert.Equal(10, Find<BirdController>().getCountAvailableBubble());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void UndoAfterExtraShotsDropsTheQueuedBubbleWithoutAPop()
    {
        // Level 4 down to 2 shots under the steel; the last shot, 8 extra shots (the queue grows
        // again), then the wheel's undo.
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 4));
        TestGame.Run("wait 3");
        float[] xs = { 300, 470, 384, 330, 440, 360, 410 };
        for (int k = 0; k < 18; k++)
        {
            TestGame.Run("touch " + xs[k % xs.Length] + " 700", "wait 2.5");
        }
        int score = ScoreController.runtime.getScore();
        TestGame.Run("touch 384 700", "wait 2.5", "click btnExtra", "drag Wheel -40 -40", "wait 1", "click Wheel");
        string undone = TestGame.Run("click btnBuy", "show");

        Assert.Contains("shots 9->2", undone);
        Assert.Contains("next: lemur 5, bird 5", undone);
        Assert.DoesNotContain("SimpleScore(Clone)", undone);
        Assert.Equal(score, ScoreController.runtime.getScore());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void BatsTakingTheLastShotsDropQueuedBubblesWithoutScore()
    {
        // Level 7 with 5 shots: the shot at the bats leaves 1, so two queued bubbles go.
        TestGame.Start(() =>
        {
            PlayerPrefs.SetInt("levelToPlay", 7);
            string level = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Levels/Level_7.xml"));
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/LevelsXml");
            System.IO.File.WriteAllText(Application.persistentDataPath + "/LevelsXml/Level_7.xml", level.Replace("<bubblesCount>25", "<bubblesCount>5"));
        });
        TestGame.Run("wait 1");
        GlobalDataKeeper.runtime.selectedLevel = GlobalDataKeeper.runtime.levels[6];
        GlobalDataKeeper.runtime.loadLevel("game");
        TestGame.Run("wait 5", "touch 420 753", "wait 3");

        Assert.Equal(1, Find<BirdController>().getCountAvailableBubble());
        Assert.Equal(20, ScoreController.runtime.getScore());
    }
}
