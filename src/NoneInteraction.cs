/*
 * Interaction that removes nothing: it always returns a new empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoneInteraction : InteractionBehaviour
{
    public override List<Bubble> interaction(Bubble bubble, BubblesGridController gridController)
    {
        return new List<Bubble>();
    }
}
