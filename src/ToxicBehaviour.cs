/*
 * Destroys the bubble and, while effects are on and no antitoxin boost is bought, passes -3 to the
 * bird labels.
 */
using System;
using UnityEngine;

public class ToxicBehaviour : DestroyBehaviour
{
    public override void destroy(Bubble bubble, float delay, BirdController birdCntroller)
    {
        bubble.simpleDestroy(delay, true, false, false);
        if (applyEffect && !BoostController.boostIsBought(BoostInfo.Type.B_ANTITOXIN))
        {
            birdCntroller.updateDeltaLabels(-3);
        }
    }
}
