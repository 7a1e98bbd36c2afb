using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level files (Common) and bubble kinds (GameDataParser, ItemsFactory) as the game reads them.
/// </summary>
public class DataTests
{
    /// <summary>
    /// Starts level n (from 5 on as the shop's Play does: the level selected, its bought boosts
    /// with it).
    /// </summary>
    internal static void PlayLevel(int n, params string[] boosts)
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", n));
        TestGame.Run("wait 1");
        if (n < 5)
        {
            TestGame.Run("wait 4");
            return;
        }
        GlobalDataKeeper gdk = GlobalDataKeeper.runtime;
        gdk.selectedLevel = gdk.levels[n - 1];
        foreach (string boost in boosts)
        {
            gdk.selectedLevel.buyedBoosts.Add(BoostFactory.createBoost(boost));
        }
        gdk.loadLevel("game");
        TestGame.Run("wait 5");
    }

    internal static T Find<T>() where T : Component
    {
        return Engine.AllObjects.Select(g => g.GetComponent<T>()).First(c => c != null);
    }

    /// <summary>The grid of the level being played, row by row as bubble codes ("." empty).</summary>
    internal static string[] Field()
    {
        BubblesGridController grid = Find<BubblesGridController>();
        return Enumerable.Range(0, grid.height)
            .Select(i => string.Join(" ", grid.getString(i).Select(b => b == null ? "." : ((int)b.getType()).ToString())))
            .ToArray();
    }

    [Fact]
    public void FreshPlayerStartsLevelOneWithTheFieldOfItsFile()
    {
        TestGame.Start();
        TestGame.Run("wait 5");

        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(new[] { "1 1 1 1 2 2 2 0 0 0 0", "2 22 1 2 2 . 2 0 17 0 ." }, Field());
        Assert.Equal(15, GlobalDataKeeper.runtime.selectedLevel.staticInfo.bubblesCount);
        Assert.Contains("shots: 15", TestGame.Run("show"));
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>Each tutorial finds in its level's field the bubbles it points at.</summary>
    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(13)]
    [InlineData(19)]
    [InlineData(25)]
    [InlineData(31)]
    [InlineData(37)]
    [InlineData(43)]
    [InlineData(49)]
    [InlineData(55)]
    public void TutorialLevelsStartPlayable(int level)
    {
        PlayLevel(level);
        TestGame.Run("touch 384 700", "wait 3");

        Assert.Equal(level, GlobalDataKeeper.runtime.selectedLevel.num);
        Assert.Equal(GlobalDataKeeper.runtime.selectedLevel.staticInfo.bubblesCount - 1, Find<BirdController>().getCountAvailableBubble());
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>
    /// A level update in LevelsXml is played instead of the shipped file, its short rows padded
    /// with empty cells; an update that cannot be read leaves the shipped level in play.
    /// </summary>
    [Theory]
    [InlineData("<level><width>11</width><height>2</height><bubblesCount>7</bubblesCount><bubblesField><row>3 3 4</row><row>-1 17</row></bubblesField>"
        + "<stars><star nedeedPoints=\"10\"/><star nedeedPoints=\"20\"/><star nedeedPoints=\"30\"/></stars></level>",
        "3 3 4 . . . . . . . .|. 17 . . . . . . . . .", 7)]
    [InlineData("<level><bubblesField><row>3 x</row></bubblesField></level>",
        "1 1 1 1 2 2 2 0 0 0 0|2 22 1 2 2 . 2 0 17 0 .", 15)]
    public void UpdatedLevelFileIsPlayedUnlessItCannotBeRead(string xml, string field, int shots)
    {
        string dir = TestGame.NewDataDir();
        Directory.CreateDirectory(Path.Combine(dir, "LevelsXml"));
        File.WriteAllText(Path.Combine(dir, "LevelsXml", "Level_1.xml"), xml);
        GameHost.Start(dir);
        TestGame.Run("wait 5");

        Assert.Equal(field.Split('|'), Field());
        Assert.Equal(shots, GlobalDataKeeper.runtime.selectedLevel.staticInfo.bubblesCount);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void LevelsEndAtTheLastFileAndAMissingOneIsNull()
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 5));
        TestGame.Run("wait 1");

        Assert.Equal(10, Common.getXMLLevelsCount());
        Assert.Null(Common.getLevelInfoFromXML(11));
        // Slots past the last file repeat it.
        Assert.Equal(GlobalDataKeeper.runtime.levels[9].staticInfo.bubblesField, GlobalDataKeeper.runtime.levels[59].staticInfo.bubblesField);
    }

    [Fact]
    public void BubbleFactoryHasEveryKindOfTheCodeAndNoneForAnUnknownCode()
    {
        ItemsFactory factory = new GameDataParser().Parse("GameData/Bubble");

        foreach (BubbleTypes code in Enum.GetValues(typeof(BubbleTypes)).Cast<BubbleTypes>().Where(t => t != BubbleTypes.Empty))
        {
            BubbleContext a = (BubbleContext)factory.CreateItemContext(((int)code).ToString());
            BubbleContext b = (BubbleContext)factory.CreateItemContext(((int)code).ToString());
            string name = code.ToString();
            // Each bubble gets behaviour objects of its own (ColorInteraction keeps state).
            Assert.NotSame(a.interactionBehaviour, b.interactionBehaviour);
            Assert.Equal(name.StartsWith("Prison") || name.EndsWith("Prison"), a.types.Contains(CounterTypes.type.prison));
            Assert.Equal(name.StartsWith("Toxic") || code == BubbleTypes.SnowToxic, a.types.Contains(CounterTypes.type.toxic));
            if ((int)a.color >= 0 && a.color != Bubble.ColorBubble.Universal)
            {
                // A coloured bubble counts toward its colour first (the shot queue reads types[0]).
                Assert.Equal("color" + a.color, a.types[0].ToString());
            }
        }
        Assert.Equal(Bubble.ColorBubble.Green, ((BubbleContext)factory.CreateItemContext("43")).color);
        Assert.IsType<BonusBubblesBehaviour>(((BubbleContext)factory.CreateItemContext("28")).destroyBehavoiur);

        Assert.False(factory.ContainsCreator("30"));
        Assert.Null(factory.CreateItemContext("30"));
        Assert.False(new GameDataParser().Parse("GameData/NoSuchFile").ContainsCreator("0"));
    }
}
