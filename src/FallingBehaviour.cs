/*
 * Base for what a bubble does once it falls.
 */
using UnityEngine;

public abstract class FallingBehaviour
{
    public abstract void falling(Bubble bubble);
}
