/*
 * Base for choosing which bubbles a bubble's hit removes.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class InteractionBehaviour
{
    public abstract List<Bubble> interaction(Bubble bubble, BubblesGridController gridController);
}
