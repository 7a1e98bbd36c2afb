/*
 * Destroys the bubble after the delay, with no effect on the bird counter.
 */
using UnityEngine;

public class SimpleDestroyBehaviour : DestroyBehaviour
{
    public override void destroy(Bubble bubble, float delay, BirdController birdCntroller)
    {
        bubble.simpleDestroy(delay, true, false, false);
    }
}
