/*
 * Level counts: 60 levels in packs of 6 give 10 islands.
 */
using UnityEngine;

public class OverallConsts
{
    public static readonly int CountLevels = 60;
    public static readonly int CountLevelsInPack = 6;
	public static readonly int CountIsland = CountLevels / CountLevelsInPack;
}
