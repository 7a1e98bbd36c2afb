/*
 * A tutorial with no steps. Its init, nextStep and shootHandler overrides do nothing and skip the
 * base versions.
 */
using UnityEngine;

public class TutorialEmpty : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
    }

    public override void nextStep()
    {
    }

    public override void shootHandler()
    {
    }
}
