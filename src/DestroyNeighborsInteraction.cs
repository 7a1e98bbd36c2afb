/*
 * Returns every neighbour plus the bubble itself, with no colour or type check.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyNeighborsInteraction : InteractionBehaviour
{
    public override List<Bubble> interaction(Bubble bubble, BubblesGridController gridController)
    {
        List<Bubble> neighbors = gridController.getNeighbors(bubble);
        List<Bubble> interactionBubbles = new List<Bubble>(neighbors);
        interactionBubbles.Add(bubble);

        return interactionBubbles;
    }
}
