/*
 * Layout and timing constants for the game screen, mostly in the scene's 1024-unit-high
 * coordinates. Field initializers run before the static constructor. The constructor then adds the
 * ad height to the bottom margin, overwrites HeightLemur with its scaled value, and derives the
 * physical field width and the aiming point. All of this runs once, on first use of the class, so
 * the aiming point reflects the screen size at that moment.
 */
using UnityEngine;
using System;

public static class GameScreenConsts {
    public static readonly int CountVisibleBubbles = 8;
    // radius in physical metrics //
    public static readonly float BubbleColliderRadius = 0.5f; 
    public static readonly float MovingBubbleColliderRadius = 0.3f;
    public static readonly float DiameterBubble = 108;
    /// <summary>
    /// Row spacing of hexagonally packed bubbles: 54 × √3 ≈ 93.53.
    /// </summary>
    public static readonly float HeightBetweenBubble = (DiameterBubble / 2) * ((float)Math.Sqrt(3));
    public static readonly float HeightLemur = 210F;
    public static readonly float DistanceBetweenScreens = 1000F;
    public static readonly float HeightScene = 1024F;
    public static readonly float WidthGameField = 576F;
    public static readonly float WidthGameFieldPhysic;
    public static readonly float ScaleLemur = 0.8F;
    public static readonly float ScaleBubbleGrid = 0.44F;
    public static readonly float DistanceBetweenAimingPointAndLemur = 109F;
    public static readonly Vector2 AimingPoint;
    /// <summary>
    /// Four row spacings, about 374.1.
    /// </summary>
    public static readonly float DistanceBetweenTopAndScreen = HeightBetweenBubble * 4;
    public static readonly float DistanceBetweenBotAndScreen = 90;
    public static readonly int CountBubblesInString = 11;
    public static readonly float TimeBetweenGenerationDestroy = 0.06F;
    public static readonly int CountExtraBubble = 8;

    static GameScreenConsts() {
        DistanceBetweenBotAndScreen += AdController.getHeight();
        // (576 − 66) / 0.8 = 637.5.
        WidthGameFieldPhysic = (WidthGameField - (66)) / ScaleLemur;
        HeightLemur = 210 * ScaleLemur;    
        // Height is 210 × 0.8 / 2 = 84, plus the bottom margin, plus 109 × 0.8 = 87.2, then scaled
        // to pixels; with no ad on a 1024-pixel screen that gives 84 + 90 + 87.2 = 261.2.
        AimingPoint = new Vector2(Screen.width / 2f, (HeightLemur/2 + DistanceBetweenBotAndScreen + DistanceBetweenAimingPointAndLemur * ScaleLemur) * Screen.height / HeightScene);
    }

    
}
