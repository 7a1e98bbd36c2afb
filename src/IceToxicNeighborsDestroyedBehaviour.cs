/*
 * Swaps the bubble for a type derived from the destroyed neighbour's colour, after an ice
 * particle; Nonreacting and Universal leave it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceToxicNeighborsDestroyedBehaviour : NeighborsDestroyedBehaviour
{
    public override void neighborsDestroyed(Bubble bubble, List<Bubble> destroyedBubble, CounterTypes counterTypes)
    {
        Bubble.ColorBubble tempColor = getWantColor(bubble, destroyedBubble);
        if (tempColor == Bubble.ColorBubble.Nonreacting || tempColor == Bubble.ColorBubble.Universal) { return; }
        int wantIndex = getWantIndex(tempColor);

        ParticleCreator.runtime.createParticle(ParticleReferantial.getDestroyParticle("ice"), bubble.getGridController().transform, bubble.transform.localPosition);

        BubbleCreator.changeBubble(bubble, wantIndex, true, counterTypes);
    }

    /// <summary>
    /// The index is the colour value plus 40, so a colour with value 3 gives type index 43.
    /// </summary>
    private int getWantIndex(Bubble.ColorBubble color)
    {
        return ((int)color) + 40;
    }
}
