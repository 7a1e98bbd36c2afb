/*
 * Destroys like the simple case; releasing its prison spawns a baby at the bubble's world position
 * with the "Falling" argument.
 */
using UnityEngine;

public class WithBabyDestroyBehaviour : DestroyBehaviour
{
    public override void destroy(Bubble bubble, float delay, BirdController birdCntroller)
    {
        bubble.simpleDestroy(delay, true, false, false);
    }

    public override void releasePrison(Bubble bubble)
    {
        BabyCreator.runtime.createBaby(bubble.transform.position, "Falling");
    }
}
