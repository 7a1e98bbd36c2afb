/*
 * Spawns the idle particle like the simple setup, then shows the bubble's label set to 5.
 */
using UnityEngine;

public class SludgeInitBehaviour : InitBehaviour
{
    public override void init(Bubble bubble, out GameObject activeParticle)
    {
        activeParticle = ParticleCreator.runtime.createParticle(bubble.particleIdle, bubble.transform, new Vector3(0, 0, 5));
        bubble.label.text = 5.ToString();
        bubble.label.enabled = true;
    }
}
