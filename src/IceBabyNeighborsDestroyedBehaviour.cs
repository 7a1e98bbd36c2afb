using System.Collections.Generic;
using UnityEngine;

public class IceBabyNeighborsDestroyedBehaviour : NeighborsDestroyedBehaviour
{
    public override void neighborsDestroyed(Bubble bubble, List<Bubble> destroyedBubble, CounterTypes counterTypes)
    {
        Bubble.ColorBubble tempColor = getWantColor(bubble, destroyedBubble);
        if (tempColor == Bubble.ColorBubble.Nonreacting || tempColor == Bubble.ColorBubble.Universal) { return; }
        int wantIndex = getWantIndex(tempColor);

        ParticleCreator.runtime.createParticle(ParticleReferantial.getDestroyParticle("ice"), bubble.getGridController().transform, bubble.transform.localPosition);

        BubbleCreator.changeBubble(bubble, wantIndex, true, counterTypes);
    }

    private int getWantIndex(Bubble.ColorBubble color)
    {
        // Maps each colour 0–6 to the bubble index that keeps a baby and takes that colour; the
        // order is not sequential.
        switch ((int)color)
        {
            case 0: return 17;
            case 1: return 22;
            case 2: return 21;
            case 3: return 18;
            case 4: return 19;
            case 5: return 16;
            case 6: return 20;
        }

        // Unknown colours log an error and fall back to 17, the entry for colour 0.
        Debug.LogError("Not Correct COLOR");
        return 17;
    }
}
