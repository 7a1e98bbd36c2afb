/*
 * Adds one delay step, with no arrow, explaining that steel bubbles are dropped rather than
 * popped; 240 is the third argument.
 */
using System;
using UnityEngine;

public class Tutorial13 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Steel Bubbles can't be popped. Drop them by popping surrounding bubbles.", TutorialStep.Type.delay, 240f);
        _steps.Add(step);
    }
}
