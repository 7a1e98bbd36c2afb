using System;

/// <summary>
/// The tutorial of the pre-level shop, the last one the game shows: WinShop opens the tutorial
/// window on the levels that give a boost for free (7, 9, 11), with curStep set to its first step.
/// </summary>
public static class LastTutorial
{
    private static readonly int[] _levels = new int[] { 7, 9, 11 };

    /// <summary>
    /// The step the tutorial window shows.
    /// </summary>
    public static int curStep;

    public static bool haveOnLevel(int level)
    {
        return Array.IndexOf(_levels, level) >= 0;
    }
}
