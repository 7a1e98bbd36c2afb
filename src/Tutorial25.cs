/*
 * Adds one shoot step about the lightning bubble. If the last grid row has bubbles, it also aims
 * an upright arrow at the middle one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial25 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Hit a Lighting Bubble to pop an entire row!", TutorialStep.Type.shoot, 240f);
        int row = gridController.height - 1;
        List<Bubble> bubbles = gridController.getString(row);

        if (bubbles.Count != 0)
        {
            // The middle index rounds down; for example, 6 bubbles give index 2, and so do 5.
            int index = (bubbles.Count - 1) / 2;
            Bubble lightingBubble = bubbles[index];
            Vector3 pos = lightingBubble.transform.position;
            Vector3 rotation = new Vector3(0, 0, 0);
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);
    }
}
