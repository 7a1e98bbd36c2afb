/*
 * Adds one shoot step about wall bounces, with two arrows at X -5.1 and 5.1 rotated 90 and -90
 * degrees. Each has ident 0, so its bob starts at the given position.
 */
using System;
using UnityEngine;

public class Tutorial4 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Bounce off walls for hard to reach shots!", TutorialStep.Type.shoot, 100f);

        step.pushArrow(new Vector3(-5.1f, 0, 0), new Vector3(0, 0, 90), 0, 40);
        step.pushArrow(new Vector3(5.1f, 0, 0), new Vector3(0, 0, -90), 0, 40);

        _steps.Add(step);
    }
}
