/*
 * Adds three shoot steps about sludge bubbles, each with 0 as the third argument. Only the first
 * step gets an arrow, aimed at a bubble in grid row 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial49 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Sludge Bubbles count down every time you shoot.", TutorialStep.Type.shoot, 0f);
        int row = 0;
        List<Bubble> bubbles = gridController.getString(row);

        if (bubbles.Count != 0)
        {
            // Picks a bubble about a third of the way along row 0; for example, 10 bubbles give
            // index 3.
            int index = (bubbles.Count - 1) / 3;
            Bubble sludgeBubble = bubbles[index];
            Vector3 pos = sludgeBubble.transform.position;
            Vector3 rotation = new Vector3(0, 0, 0);
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);

        // Steps are added in order, and the later ones carry text only, with no arrow.
        step = new TutorialStep("When it reaches zero, the bubble below becomes a new Sludge Bubble.", TutorialStep.Type.shoot, 0f);
        _steps.Add(step);

        step = new TutorialStep("Don't let Sludge hit a baby, or you're lose!", TutorialStep.Type.shoot, 0f);
        _steps.Add(step);
    }
}
