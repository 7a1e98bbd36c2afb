/*
 * Holds static tables from short string keys to particle prefabs taken from ParticleStorage, split
 * into idle, destroy, falling and other groups. The static constructor fills them on the class's
 * first use, so ParticleStorage.runtime must already exist by then. fictiveCreate spawns every
 * table entry once, and the get methods look a key up directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleReferantial : MonoBehaviour
{
    static Dictionary<string, GameObject> particlesIdle = new Dictionary<string, GameObject>();
    static Dictionary<string, GameObject> particlesDestroy = new Dictionary<string, GameObject>();
    static Dictionary<string, GameObject> particlesFalling = new Dictionary<string, GameObject>();
    static Dictionary<string, GameObject> particlesOther = new Dictionary<string, GameObject>();

    /// <summary>
    /// A static constructor runs only once, so if the storage is missing at that moment, the tables
    /// stay empty for the rest of the run and every lookup throws.
    /// </summary>
    static ParticleReferantial()
    {
        if (ParticleStorage.runtime == null)
        {
            Debug.LogError("Particle Storage Not create!");
            return;
        }

        // Several keys, the empty one included, hold null prefabs, so a lookup can succeed and
        // still return null.
        particlesIdle.Add(string.Empty, null);
        particlesIdle.Add("ice", ParticleStorage.runtime.IdleIce);
        particlesIdle.Add("bat", ParticleStorage.runtime.IdleBats);
        particlesIdle.Add("doom", ParticleStorage.runtime.IdleDoom);
        particlesIdle.Add("steel", null);
        particlesIdle.Add("sludge", null);
        particlesIdle.Add("prison", ParticleStorage.runtime.IdlePrison);

        particlesFalling.Add(string.Empty, ParticleStorage.runtime.DestroyBubble);

        particlesDestroy.Add(string.Empty, ParticleStorage.runtime.DestroyBubble);
        particlesDestroy.Add("ice", ParticleStorage.runtime.DestroyIce);
        particlesDestroy.Add("tnt", ParticleStorage.runtime.DestroyTnt);
        particlesDestroy.Add("stonebreaker", ParticleStorage.runtime.DestroyStoneBreaker);
        particlesDestroy.Add("lightning", ParticleStorage.runtime.DestroyLightning);
        particlesDestroy.Add("mathing", null);

        particlesOther.Add("hit", ParticleStorage.runtime.Hit);
    }

    /// <summary>
    /// Spawns every entry, null ones included, at x 10000 under the UI camera, far outside the
    /// visible area.
    /// </summary>
    public static void fictiveCreate()
    {
        foreach (var kv in particlesDestroy)
        {
            ParticleCreator.runtime.createParticle(kv.Value,
                UICamera.mainCamera.transform, new Vector3(10000, 0, 0));
        }
        foreach (var kv in particlesFalling)
        {
            ParticleCreator.runtime.createParticle(kv.Value,
                UICamera.mainCamera.transform, new Vector3(10000, 0, 0));
        }
        foreach (var kv in particlesIdle)
        {
            ParticleCreator.runtime.createParticle(kv.Value,
                UICamera.mainCamera.transform, new Vector3(10000, 0, 0));
        }
        foreach (var kv in particlesOther)
        {
            ParticleCreator.runtime.createParticle(kv.Value,
                UICamera.mainCamera.transform, new Vector3(10000, 0, 0));
        }
    }

    /// <summary>
    /// Dictionary indexing throws KeyNotFoundException for an unknown key rather than returning
    /// null.
    /// </summary>
    public static GameObject getIdleParticle(string type)
    {
        return particlesIdle[type];
    }

    public static GameObject getDestroyParticle(string type)
    {
        return particlesDestroy[type];
    }

    public static GameObject getFallingParticle(string type)
    {
        return particlesFalling[type];
    }

    public static GameObject getOtherParticle(string type)
    {
        return particlesOther[type];
    }
}
