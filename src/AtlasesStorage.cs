/*
 * Exposes the scene's bubble atlas through a static reference that Awake sets.
 */
using UnityEngine;

public class AtlasesStorage : MonoBehaviour
{
    public UIAtlas BubbleAtlas;

    public static AtlasesStorage runtime;

    void Awake()
    {
        runtime = this;
    }
}
