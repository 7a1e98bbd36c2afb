/*
 * Builds one shoot step about frozen bubbles. When the second-to-last grid row holds any ice
 * bubble, it also points an upright arrow at one of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial19 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Pop a bubble next to a Frozen Bubble to break its icy shield. It will copy the popped color.", TutorialStep.Type.shoot, 240f);
        int row = gridController.height - 2;
        List<Bubble> bubbles = gridController.getString(row);
        List<Bubble> iceBubbles = new List<Bubble>();
        foreach (Bubble bubble in bubbles)
        {
            if (bubble.containsType(CounterTypes.type.ice))
                iceBubbles.Add(bubble);
        }

        // With no ice bubble in that row, the step is still added, just without an arrow.
        if (iceBubbles.Count != 0)
        {
            // Picks a bubble about a third of the way through the ice list; for example, 7 ice
            // bubbles give index 2 and a single one gives 0.
            int index = (iceBubbles.Count - 1) / 3;
            Bubble iceBubble = iceBubbles[index];
            Vector3 pos = iceBubble.transform.position;
            Vector3 rotation = new Vector3(0, 0, 0);
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);
    }
}
