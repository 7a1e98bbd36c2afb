/*
 * Holds particle prefabs for bubble destruction, idle effects and hits, reached through a static
 * reference that Awake sets.
 */
using UnityEngine;

public class ParticleStorage : MonoBehaviour
{
    public GameObject DestroyBubble;
    public GameObject DestroyIce;
    public GameObject DestroyTnt;
    public GameObject DestroyLightning;
    public GameObject DestroyStoneBreaker;

    public GameObject IdleIce;
    public GameObject IdleBats;
    public GameObject IdlePrison;
    public GameObject IdleDoom;

    public GameObject Hit;

    public static ParticleStorage runtime;

    void Awake()
    {
        runtime = this;
        // This runs after runtime is assigned, so ParticleStorage.runtime is already set when
        // ParticleCreator.runtime.init is called.
        ParticleCreator.runtime.init();
    }
}
