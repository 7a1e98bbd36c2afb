/*
 * Adds one shoot step about the sneak peek bubble. When the last grid row is not empty, it also
 * points an arrow at the last bubble in that row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial37 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Hit a Sneak Peek Bubble for a look at the hidden area of this puzzle!", TutorialStep.Type.shoot, 240f);
        int row = gridController.height - 1;
        List<Bubble> bubbles = gridController.getString(row);

        if (bubbles.Count != 0)
        {
            // Takes the final bubble in the row. The -90 Z rotation turns this arrow a quarter
            // turn from the upright arrows used elsewhere.
            int index = bubbles.Count - 1;
            Bubble sneakPeekBubble = bubbles[index];
            Vector3 pos = sneakPeekBubble.transform.position;
            Vector3 rotation = new Vector3(0, 0, -90);
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);
    }
}
