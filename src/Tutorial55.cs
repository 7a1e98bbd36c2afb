/*
 * Adds one shoot step about star bubbles. When the last grid row is not empty, it also places an
 * upright arrow at the middle bubble of that row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial55 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Hit a Star Bubble directly, and every bubble matching your shot will instantly pop!", TutorialStep.Type.shoot, 240f);
        int row = gridController.height - 1;
        List<Bubble> bubbles = gridController.getString(row);

        if (bubbles.Count != 0)
        {
            // The index rounds down; for example, 4 bubbles give index 1.
            int index = (bubbles.Count - 1) / 2;
            Bubble starBubble = bubbles[index];

            Vector3 pos = starBubble.transform.position;
            Vector3 rotation = new Vector3(0, 0, 0);
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);
    }
}
