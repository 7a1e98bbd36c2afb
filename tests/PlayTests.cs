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
        return Engine.AllObjects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static List<T> FindAll<T>() where T : Component
    {
        return Engine.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
    }

    /// <summary>The field's rows as bubble codes, "." for an empty cell.</summary>
    static List<string> Field()
    {
        BubblesGridController grid = Find<BubblesGridController>();
        List<string> rows = new List<string>();
        for (int r = 0; r < grid.height; r++)
        {
            rows.Add(string.Join(" ", grid.getString(r).Select(b => b == null ? "." : ((int)b.getType()).ToString())));
        }
        return rows;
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
    public void GoalReminderSlidesInAfterReadyAndHidesAgain()
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 4));
        string shown = TestGame.Run("wait 2.5", "show");
        string later = TestGame.Run("wait 5", "show");

        Assert.Contains("lbl_goal: Bounce every shot off a wall", shown);
        Assert.DoesNotContain("lbl_goal", later);
    }
}
