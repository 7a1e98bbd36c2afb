/*
 * Builds two shoot steps. The first is about rescuing babies and places arrows over the prison
 * bubbles in grid row 1. The second is about bubble ammo and points an arrow at the bird's
 * counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial2 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Rescue all the babes, and you win!", TutorialStep.Type.shoot, 0f);

        List<Bubble> bubbles = gridController.getString(1);
        List<Bubble> babies = new List<Bubble>();
        foreach (Bubble bubble in bubbles)
        {
            if (bubble.containsType(CounterTypes.type.prison))
                babies.Add(bubble);
        }

        // Z rotations for up to five arrows: 345 and 15 tilt the arrows opposite ways and 0 keeps
        // one upright.
        Vector3[] rotations = new Vector3[] { new Vector3(0, 0, 345), new Vector3(0, 0, 15), new Vector3(0, 0, 0), new Vector3(0, 0, 345), new Vector3(0, 0, 15)};

        // The loop stops at the shorter of babies and rotations; for example, 3 babies use the
        // first three angles, and a sixth baby gets no arrow.
        for (int i = 0,
            c = Mathf.Min(babies.Count, rotations.Length);
            i < c; i++)
        {
            Bubble baby = babies[i];

            Vector3 pos = baby.transform.position;
            Vector3 rotation = rotations[i];
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);

        step = new TutorialStep("Complete the level before you run out of bubble ammo!", TutorialStep.Type.shoot, 0f);

        Vector3 posForCount = birdController.getCounterPosition();
        // Turned 180 degrees, with ident 40 as the offset from the counter before bobbing.
        Vector3 rotationForCount = new Vector3(0, 0, 180);
        float identForCount = 40;
        float deltaForCount = 40;

        step.pushArrow(posForCount, rotationForCount, identForCount, deltaForCount);
        _steps.Add(step);
    }
}
