/*
 * Base for reacting when bubbles next to a bubble are destroyed; getWantColor gives subclasses the
 * colour of the destroyed neighbour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class NeighborsDestroyedBehaviour
{
    public abstract void neighborsDestroyed(Bubble bubble, List<Bubble> destroyedBubble, CounterTypes counterTypes);

    /// <summary>
    /// Takes the first neighbour, in the grid controller's order, that is in destroyedBubble; if it
    /// is Universal, the colour comes from the first destroyed bubble beside it instead. Finding
    /// none logs a warning and returns Nonreacting, which callers treat as no change.
    /// </summary>
    protected Bubble.ColorBubble getWantColor(Bubble bubble, List<Bubble> destroyedBubble)
    {
        BubblesGridController gridController = bubble.getGridController();
        List<Bubble> neighbors = gridController.getNeighbors(bubble);
        foreach (Bubble neighb in neighbors)
        {
            if (!destroyedBubble.Contains(neighb)) { continue; }

            if (neighb.getColor() == Bubble.ColorBubble.Universal)
            {
                List<Bubble> buffNeighbors = gridController.getNeighbors(neighb);
                foreach (Bubble buffNeighb in buffNeighbors)
                {
                    if (!destroyedBubble.Contains(buffNeighb)) { continue; }

                    return buffNeighb.getColor();
                }

                Debug.LogWarning("Color Not Found");
                return Bubble.ColorBubble.Nonreacting;
            }

            return neighb.getColor();
        }

        Debug.LogWarning("Color Not Found");
        return Bubble.ColorBubble.Nonreacting;
    }
}
