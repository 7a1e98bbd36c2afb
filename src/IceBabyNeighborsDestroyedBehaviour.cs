/*
 * Turns a bubble into a prison bubble matching the colour of the destroyed neighbour beside it.
 * getWantColor picks that colour; Nonreacting or Universal leave the bubble unchanged. Otherwise
 * an ice destroy particle plays at its spot and BubbleCreator swaps its type in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class IceBabyNeighborsDestroyedBehaviour : NeighborsDestroyedBehaviour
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
    /// Maps each of the seven colours to its prison type case by case rather than by arithmetic on
    /// the colour value.
    /// </summary>
    private int getWantIndex(Bubble.ColorBubble color)
    {
        switch (color)
        {
            case Bubble.ColorBubble.Cyan: return (int)BubbleTypes.PrisonCyan;
            case Bubble.ColorBubble.Yellow: return (int)BubbleTypes.PrisonYellow;
            case Bubble.ColorBubble.Red: return (int)BubbleTypes.PrisonRed;
            case Bubble.ColorBubble.Green: return (int)BubbleTypes.PrisonGreen;
            case Bubble.ColorBubble.Orange: return (int)BubbleTypes.PrisonOrange;
            case Bubble.ColorBubble.Blue: return (int)BubbleTypes.PrisonBlue;
            case Bubble.ColorBubble.Pink: return (int)BubbleTypes.PrisonPink;
        }

        // Unknown colours log an error and fall back to the entry for Cyan.
        Debug.LogError("Not Correct COLOR");
        return (int)BubbleTypes.PrisonCyan;
    }
}
