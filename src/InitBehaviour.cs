/*
 * Base for a bubble's setup, handing back any idle particle spawned.
 */
using UnityEngine;

public abstract class InitBehaviour
{
    public abstract void init(Bubble bubble, out GameObject activeParticle);
}
