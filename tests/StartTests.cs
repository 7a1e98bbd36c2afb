/*
 * Starts a game with level five already saved, then checks that it loads the interface scene with
 * the map.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LevelFiveOrLaterOpensTheMap()
    {
        // The saved level is written before the host starts, so the game reads it at launch.
        TestGame.Start(() => PlayerPrefs.SetInt("levelToPlay", 5));
        TestGame.Run("wait 2");

        Assert.Equal("interface", Application.loadedLevelName);
        Assert.Equal(5, GlobalDataKeeper.runtime.levelToPlay.num);
        Assert.NotNull(WinMap.runtime);
    }
}
