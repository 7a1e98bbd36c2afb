using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each special bubble kind, shot at on the level made for it, does what the behaviour classes
/// that GameData/Bubble.xml gives it say. Screen points are the bubbles' places on the field.
/// </summary>
public class SpecialBubblesTests
{
    static int Shots()
    {
        return DataTests.Find<BirdController>().getCountAvailableBubble();
    }

    [Fact]
    public void FrozenBubblesTakeTheColourOfAPoppedNeighbour()
    {
        DataTests.PlayLevel(5);
        // A yellow shot pops the yellow group beside an ice baby, an ice and a toxic ice bubble.
        TestGame.Run("touch 420 753", "wait 2");

        Assert.Equal("1 9 9 0 22 . 1 41 0 8 .", DataTests.Field()[1]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void LightningPopsItsRowAndTheSteelBelowDrops()
    {
        DataTests.PlayLevel(6);
        TestGame.Run("touch 396 794", "wait 3");

        Assert.Equal(new[] { "18 3 3 2 2 2 2 3 3 3 3" }, DataTests.Field());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void BatsCostThreeShots()
    {
        DataTests.PlayLevel(7);
        TestGame.Run("touch 420 753", "wait 3");

        Assert.Equal("5 5 4 4 . . . 5 4 4 5", DataTests.Field()[2]);
        Assert.Equal(25 - 1 - 3, Shots());
    }

    [Fact]
    public void TntPopsEveryNeighbourAndBatsAtNoCost()
    {
        DataTests.PlayLevel(7, "B_BOMB_BUBBLE");
        TestGame.Run("touch 348 794", "wait 3");

        Assert.Equal("4 4 5 11 . . 4 4 5 19 .", DataTests.Field()[1]);
        Assert.Equal("5 5 4 4 . . . 5 4 4 5", DataTests.Field()[2]);
        Assert.Equal(25 - 1, Shots());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void StoneBreakerBreaksOnlyTheStonesBesideIt()
    {
        DataTests.PlayLevel(7);
        // The wheel's stone-breaker boost, once paid, deals two of them (and two shots).
        DataTests.Find<Wheel>().onBuyBoost(BoostFactory.createBoost("B_BREAK_STONE"));
        TestGame.Run("touch 330 790", "wait 3");

        Assert.Equal("4 4 5 . . 11 4 4 5 19 .", DataTests.Field()[1]);
        Assert.Equal("5 5 4 4 . . 14 5 4 4 5", DataTests.Field()[2]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ToxicCostsThreeShotsAndPlusGivesThree()
    {
        DataTests.PlayLevel(8);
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
        DataTests.PlayLevel(9);
        TestGame.Run("touch 372 753", "wait 4");

        Assert.Equal("WinLoseMessage", MenuController.runtime.openedWindows.Peek().name.Replace("(Clone)", ""));
        Assert.Equal(WinMessageLose.reason.doom, WinMessageLose.curReason);
        Assert.Contains("29", DataTests.Field()[2]);
    }

    [Fact]
    public void SludgeSpreadsBelowItselfOnTheFifthShot()
    {
        DataTests.PlayLevel(9);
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
        DataTests.PlayLevel(10);
        // The first shot is red.
        TestGame.Run("touch 396 712", "wait 3");

        string[] field = DataTests.Field();
        Assert.DoesNotContain(field.SelectMany(r => r.Split(' ')), c => c == "2" || c == "21" || c == "27");
        Assert.Equal(". . 0 1 . . 3 0 1 . 25", field[3]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void SneakPeekScrollsTheFieldUpAndBack()
    {
        DataTests.PlayLevel(10);
        GridScroller scroller = DataTests.Find<GridScroller>();
        Vector3 start = scroller.CommonParent.transform.localPosition;
        TestGame.Run("touch 633 712");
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

        Assert.Equal(". . 0 1 2 27 3 0 1 . .", DataTests.Field()[3]);
        Assert.True(blocked);
        Assert.True(lowest < start.y);
        Assert.Equal(start, scroller.CommonParent.transform.localPosition);
        Assert.False(scroller._blockTouchCollider.enabled);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void MatchingBubblePopsAPairOfAnyColour()
    {
        DataTests.PlayLevel(10, "B_MATCHING_BUBBLES");
        // It lands beside a cyan and a yellow bubble and pops both groups, with their babies.
        TestGame.Run("touch 277 712", "wait 3");

        Assert.Equal("1 2 . 3 0 . . 2 3 21 .", DataTests.Field()[1]);
        Assert.Equal(". . . . 2 27 3 0 1 . 25", DataTests.Field()[3]);
        Assert.Empty(Engine.exceptions);
    }
}
