/*
 * Neighbours-destroyed reaction that does nothing, so the bubble stays as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoneNeighborsDestroyedBehaviour : NeighborsDestroyedBehaviour
{
    public override void neighborsDestroyed(Bubble bubble, List<Bubble> destroyedBubbles, CounterTypes counterTypes)
    { }
}
