/*
 * Destroys the bubble plainly, then, while the effect is on, passes 3 to the bird controller's
 * delta labels.
 */
using UnityEngine;

public class BonusBubblesBehaviour : DestroyBehaviour
{
    public override void destroy(Bubble bubble, float delay, BirdController birdCntroller)
    {
        bubble.simpleDestroy(delay, true, false, false);
        if (applyEffect)
        {
            birdCntroller.updateDeltaLabels(3);
        }
    }
}
