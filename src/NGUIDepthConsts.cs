/*
 * NGUI draw depths for bubbles in each state, from 0 in the grid to 20 in flight; higher depths
 * draw above lower ones within a panel.
 */
using UnityEngine;

public static class NGUIDepthConsts {
    public static readonly int BubbleInBox = 2;
    public static readonly int BubbleInGridDepth = 0;
    public static readonly int BubbleBetweenBridAndLemur = 16;
    public static readonly int BubbleInHand = 9;
    public static readonly int FallingBubble = 13;
    public static readonly int MovingBubble = 20;
}
