using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Where a shot sticks: the trigger physics against the grid's bubbles.</summary>
public class ShotTests
{
    /// <summary>
    /// A steel row between two prisoners, three shots up and to the right. A shot sticks to the
    /// bubble it touches first; with a grid bubble's sphere too large, the third shot touched the
    /// walled-in steel (0,7) in the same step as the landed bubble under it, and the code, finding
    /// no free neighbour, put the shot in (0,0).
    /// </summary>
    [Fact]
    public void AShotSticksToTheBubbleItMeetsFirstAndLeavesTheTopRowAlone()
    {
        TestGame.Start(() =>
        {
            string dir = Path.Combine(Application.persistentDataPath, "LevelsXml");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Level_1.xml"), "<level><width>11</width><bubblesCount>15</bubblesCount>"
                + "<bubblesField><row>17 15 15 15 15 15 15 15 15 15 22</row></bubblesField>"
                + "<stars><star nedeedPoints=\"1\" gainedBananas=\"1\" /><star nedeedPoints=\"2\" gainedBananas=\"2\" /><star nedeedPoints=\"3\" gainedBananas=\"3\" /></stars>"
                + "<goal type=\"None\" param=\"\" /><boosts /><levelShopBoosts /></level>");
        });
        TestGame.Run("wait 5", "touch 416 700", "wait 2", "touch 458 700", "wait 2", "touch 457 700", "wait 2");

        var rows = (List<List<Bubble>>)typeof(BubblesGridController).GetField("_bubbles", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Object.FindObjectOfType<BubblesGridController>());
        Assert.Equal("17 15 15 15 15 15 15 15 15 15 22", string.Join(" ", rows[0].Select(b => (int)b.getType())));
        Assert.Empty(Engine.exceptions);
    }
}
