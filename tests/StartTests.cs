using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshPlayerStartsInLevelOneOfTheGame()
    {
        TestGame.Start();
        TestGame.Run("wait 5");

        Assert.Equal("game", Application.loadedLevelName);
        Assert.Equal(1, GlobalDataKeeper.runtime.selectedLevel.num);
        Assert.Contains("shots: ", TestGame.Run("show"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void LevelFiveOrLaterOpensTheMap()
    {
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 5));
        TestGame.Run("wait 2");

        Assert.Equal("interface", Application.loadedLevelName);
        Assert.Equal(5, GlobalDataKeeper.runtime.levelToPlay.num);
        Assert.NotNull(WinMap.runtime);
    }
}
