/*
 * Adds a single shoot step, with no arrow, warning about toxic bubbles; 240 is the third argument.
 */
using System;
using UnityEngine;

public class Tutorial31 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Toxic Bubbles should be dropped, not popped! If you pop them, you lose 3 of your bubble ammo!", TutorialStep.Type.shoot, 240f);
        _steps.Add(step);
    }
}
