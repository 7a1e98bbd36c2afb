/*
 * Falling turns on the bubble's FallingBubble component, which must already exist.
 */
using UnityEngine;

public class SimpleFallingBehaviour : FallingBehaviour
{
    public override void falling(Bubble bubble)
    { 
        bubble.gameObject.GetComponent<FallingBubble>().enabled = true; 
    }
}
