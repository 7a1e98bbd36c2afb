/*
 * Adds one shoot step about stone bubbles, with -80 as its third argument. When the grid's middle
 * row has bubbles, it also points a -90 degree arrow at the middle one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial43 : Tutorial
{
    public override void init(TutorialGameObject tutorialGameObject, BirdController birdController, BubblesGridController gridController)
    {
        base.init(tutorialGameObject, birdController, gridController);

        TutorialStep step = new TutorialStep("Stone Bubbles can't be popped or dropped. They stay in place forever.", TutorialStep.Type.shoot, -80f);
        // Integer division picks the row: a height of 9 gives row 4, and then 5 bubbles in that
        // row give index 2.
        int row = gridController.height / 2;
        List<Bubble> bubbles = gridController.getString(row);

        if (bubbles.Count != 0)
        {
            int index = (bubbles.Count - 1) / 2;
            Bubble stoneBubble = bubbles[index];
            Vector3 pos = stoneBubble.transform.position;
            Vector3 rotation = new Vector3(0, 0, -90);
            float ident = 30;
            float delta = 40;

            step.pushArrow(pos, rotation, ident, delta);
        }

        _steps.Add(step);
    }
}
