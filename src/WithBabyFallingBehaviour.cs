/*
 * Falling destroys the bubble at once, with zero delay.
 */
using UnityEngine;

public class WithBabyFallingBehaviour : FallingBehaviour
{
    public override void falling(Bubble bubble)
    {
        bubble.simpleDestroy(0f, true, false, false);        
    }
}
