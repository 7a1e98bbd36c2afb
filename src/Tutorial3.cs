/*
 * Adds one delay step about swapping bubbles, with -20 as its third argument, and an arrow turned
 * 180 degrees at the bird's swap position, with ident and delta of 40.
 */
using System;
using UnityEngine;

public class Tutorial3 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Press here to switch between bubbles!", TutorialStep.Type.delay, -20f);

        step.pushArrow(birdController.getSwapPosition(), new Vector3(0, 0, 180), 40, 40);
        _steps.Add(step);
    }
}
