using System.Collections.Generic;

/// <summary>
/// A level as its Level_N.xml file describes it (read by Common.getLevelInfoFromXML).
/// </summary>
public class XMLLevelInfo
{
    /// <summary>
    /// Cells per row; the grid needs at least GameScreenConsts.CountBubblesInString.
    /// </summary>
    public int width;
    public int height;

    /// <summary>
    /// Bubble codes (BubbleTypes) by [row][column], row 0 at the top; -1 is an empty cell.
    /// </summary>
    public List<List<int>> bubblesField = new List<List<int>>();

    /// <summary>
    /// Shots the player has for the level.
    /// </summary>
    public int bubblesCount;

    /// <summary>
    /// The three stars, lowest first.
    /// </summary>
    public List<XMLStarInfo> stars = new List<XMLStarInfo>();

    public GoalInfo goal = new GoalInfo();

    /// <summary>
    /// Boosts on the in-game wheel.
    /// </summary>
    public List<Boost> boosts = new List<Boost>();

    /// <summary>
    /// Boosts offered in the pre-level shop (up to three are shown).
    /// </summary>
    public List<Boost> levelShopBoosts = new List<Boost>();
}
