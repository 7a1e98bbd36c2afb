using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each special bubble kind, shot at on the level made for it, does what the behaviour classes
/// that GameData/Bubble.xml gives it say. Screen points are the bubbles' places on the field.
/// </summary>
public class SpecialBubblesTests
{
    /// <summary>
    /// Starts level n as the shop's Play does: the level selected, its bought boosts with it.
    /// </summary>
    static void PlayLevel(int n, params string[] boosts)
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", n));
        TestGame.Run("wait 1");
        GlobalDataKeeper gdk = GlobalDataKeeper.runtime;
        gdk.selectedLevel = gdk.levels[n - 1];
        foreach (string boost in boosts)
        {
            gdk.selectedLevel.buyedBoosts.Add(BoostFactory.createBoost(boost));
        }
        gdk.loadLevel("game");
        TestGame.Run("wait 5");
    }

    static T Find<T>() where T : Component
    {
        return Engine.AllObjects.Select(g => g.GetComponent<T>()).First(c => c != null);
    }

    static int Shots()
    {
        return Find<BirdController>().getCountAvailableBubble();
    }

    [Fact]
    public void FrozenBubblesTakeTheColourOfAPoppedNeighbour()
    {
        PlayLevel(5);
        // A yellow shot pops the yellow group beside an ice baby, an ice and a toxic ice bubble.
        TestGame.Run("touch 420 753", "wait 2");

        Assert.Equal("1 9 9 0 22 . 1 41 0 8 .", DataTests.Field()[1]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void LightningPopsItsRowAndTheSteelBelowDrops()
    {
        PlayLevel(6);
        TestGame.Run("touch 396 794", "wait 3");

        Assert.Equal(new[] { "18 3 3 2 2 2 2 3 3 3 3" }, DataTests.Field());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void BatsCostThreeShots()
    {
        PlayLevel(7);
        TestGame.Run("touch 420 753", "wait 3");

        Assert.Equal("5 5 4 4 . . . 5 4 4 5", DataTests.Field()[2]);
        Assert.Equal(25 - 1 - 3, Shots());
    }

    [Fact]
    public void TntPopsEveryNeighbourAndBatsAtNoCost()
    {
        PlayLevel(7, "B_BOMB_BUBBLE");
        TestGame.Run("touch 348 794", "wait 3");

        Assert.Equal("4 4 5 11 . . 4 4 5 19 .", DataTests.Field()[1]);
        Assert.Equal("5 5 4 4 . . . 5 4 4 5", DataTests.Field()[2]);
        Assert.Equal(25 - 1, Shots());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void StoneBreakerBreaksOnlyTheStonesBesideIt()
    {
        PlayLevel(7);
        // The wheel's stone-breaker boost, once paid, deals two of them (and two shots).
        Find<Wheel>().onBuyBoost(BoostFactory.createBoost("B_BREAK_STONE"));
        TestGame.Run("touch 330 790", "wait 3");

        Assert.Equal("4 4 5 . . 11 4 4 5 19 .", DataTests.Field()[1]);
        Assert.Equal("5 5 4 4 . . 14 5 4 4 5", DataTests.Field()[2]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ToxicCostsThreeShotsAndPlusGivesThree()
    {
        PlayLevel(8);
        TestGame.Run("touch 182 753", "wait 3");
        Assert.Equal(25 - 1 - 2 * 3, Shots());

        TestGame.Run("touch 515 753", "wait 3");
        Assert.Equal(25 - 1 - 2 * 3 - 1 + 3, Shots());
        Assert.Equal("1 . . 1 1 . . 1 . . 1", DataTests.Field()[2]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TouchingDoomLosesTheLevel()
    {
        PlayLevel(9);
        TestGame.Run("touch 372 753", "wait 4");

        Assert.Equal("WinLoseMessage", MenuController.runtime.openedWindows.Peek().name.Replace("(Clone)", ""));
        Assert.Equal(WinMessageLose.reason.doom, WinMessageLose.curReason);
        Assert.Contains("29", DataTests.Field()[2]);
    }

    [Fact]
    public void SludgeSpreadsBelowItselfOnTheFifthShot()
    {
        PlayLevel(9);
        for (int i = 0; i < 4; i++)
        {
            TestGame.Run("touch 253 753", "wait 2");
        }
        Assert.EndsWith("0 .", DataTests.Field()[1]);

        TestGame.Run("touch 253 753", "wait 2");
        Assert.EndsWith("26 .", DataTests.Field()[1]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void StarPopsEveryBubbleOfTheShotsColour()
    {
        PlayLevel(10);
        // The first shot is red.
        TestGame.Run("touch 396 712", "wait 3");

        string[] field = DataTests.Field();
        Assert.DoesNotContain(field.SelectMany(r => r.Split(' ')), c => c == "2" || c == "21" || c == "27");
        Assert.Equal(". . 0 1 . . 3 0 25 . .", field[3]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void SneakPeekScrollsTheFieldUpAndBack()
    {
        PlayLevel(10);
        GridScroller scroller = Find<GridScroller>();
        Vector3 start = scroller.CommonParent.transform.localPosition;
        TestGame.Run("touch 538 712");
        // Touches are blocked while the field is lowered to show its top and raised back (all of
        // it fits on the screen here, so it moves little and soon).
        bool blocked = false;
        float lowest = start.y;
        for (int i = 0; i < 20; i++)
        {
            TestGame.Run("wait 0.1");
            blocked |= scroller._blockTouchCollider.enabled;
            lowest = Mathf.Min(lowest, scroller.CommonParent.transform.localPosition.y);
        }

        Assert.Equal(". . 0 1 2 27 3 0 . . .", DataTests.Field()[3]);
        Assert.True(blocked);
        Assert.True(lowest < start.y);
        Assert.Equal(start, scroller.CommonParent.transform.localPosition);
        Assert.False(scroller._blockTouchCollider.enabled);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void MatchingBubblePopsAPairOfAnyColour()
    {
        PlayLevel(10, "B_MATCHING_BUBBLES");
        // It lands beside a cyan and a yellow bubble and pops both groups, with their babies.
        TestGame.Run("touch 277 712", "wait 3");

        Assert.Equal("1 2 . 3 0 . . 2 3 21 .", DataTests.Field()[1]);
        Assert.Equal(". . . . 2 27 3 0 25 . .", DataTests.Field()[3]);
        Assert.Empty(Engine.exceptions);
    }
}
