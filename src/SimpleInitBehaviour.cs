/*
 * Spawns the bubble's idle particle as a child at local z 5 and returns it.
 */
using UnityEngine;

public class SimpleInitBehaviour : InitBehaviour
{
    public override void init(Bubble bubble, out GameObject activeParticle)
    {
        activeParticle = ParticleCreator.runtime.createParticle(bubble.particleIdle,bubble.transform, new Vector3(0, 0, 5));       
    }
}
