/*
 * Removes the bubble itself plus any neighbour of type Stone or StonePrison; all other neighbours
 * stay, whatever their colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoneBreakerInteraction : InteractionBehaviour
{
    public override List<Bubble> interaction(Bubble bubble, BubblesGridController gridController)
    {
        List<Bubble> resultBubbles = new List<Bubble>();
        resultBubbles.Add(bubble);

        List<Bubble> neighbors = gridController.getNeighbors(bubble);
        foreach (Bubble b in neighbors)
        {
            BubbleTypes type = b.getType();
            if (type == BubbleTypes.Stone || type == BubbleTypes.StonePrison)
            {
                resultBubbles.Add(b);
            }
        }


        return resultBubbles;
    }
}
