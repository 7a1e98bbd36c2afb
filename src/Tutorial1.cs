/*
 * Sets up two tutorial steps: a shoot prompt telling the player where to tap, then a delay step
 * about matching three bubbles. Both pass 240 as the third TutorialStep argument.
 */
using System;
using UnityEngine;

public class Tutorial1 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Tap where you want to throw bubble.", TutorialStep.Type.shoot, 240f);
        _steps.Add(step);

        step = new TutorialStep("Match three bubbles of the same color to pop!", TutorialStep.Type.delay, 240f);
        _steps.Add(step);
    }
}
