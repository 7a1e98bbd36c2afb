/*
 * Base for removing a bubble; applyEffect, on by default, gates side effects via turnOnEffect.
 */
using UnityEngine;

public abstract class DestroyBehaviour
{
    protected bool applyEffect = true;

    public abstract void destroy(Bubble bubble, float delay, BirdController birdCntroller);

    public virtual void releasePrison(Bubble bubble)
    { }

    public virtual void turnOnEffect(bool isActive)
    {
        applyEffect = isActive;
    }
}
