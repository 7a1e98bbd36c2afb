/*
 * Holds scene parents for falling bubbles, falling babies and bonus score labels, reached through
 * a static reference that Awake sets.
 */
using UnityEngine;

public class GameObjectStorages : MonoBehaviour
{ 
    public Transform FallingBubblesParent;
    public Transform FallingBabyParent;

    public Transform ScoreBonusParent;

    public static GameObjectStorages runtime;

    void Awake()
    {
        runtime = this;
        // Scales the falling-bubble parent in X and Y by the grid scale, so falling bubbles keep
        // the grid's size.
        FallingBubblesParent.localScale = new Vector3(1.0f * GameScreenConsts.ScaleBubbleGrid, 1.0f * GameScreenConsts.ScaleBubbleGrid, 1f);
    }
}
