using System.Collections.Generic;

/// <summary>
/// One level slot of the player's progress: its number, the player's stars, high score and
/// board, the boosts bought for the current play, and the level's own data from its XML file.
/// </summary>
public class LevelInfo
{
    public int num;

    /// <summary>
    /// Boosts bought for the level about to be played or being played; the game clears them when
    /// its scene closes.
    /// </summary>
    public List<Boost> buyedBoosts;

    public int gainedStars;
    public int playerHighScore;

    /// <summary>
    /// Ten rows, best first.
    /// </summary>
    public List<HighscoreEntry> scoreBoard;

    public XMLLevelInfo staticInfo;
}
