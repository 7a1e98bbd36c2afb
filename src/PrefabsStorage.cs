/*
 * Holds the prefabs for aim dots, default bubbles and babies, score labels and arrows, reached
 * through the static runtime reference that Awake sets.
 */
using UnityEngine;

public class PrefabsStorage : MonoBehaviour
{
    public GameObject AimDot;
    public GameObject DefaultBubble;
    public GameObject DefaultBaby;
    public GameObject SimpleScore;
    public GameObject BonusScore;
    public GameObject Arrow;

    public static PrefabsStorage runtime;

    void Awake()
    {
        runtime = this;
    }
}
