/*
 * Static entry point that turns a pooled object into a falling baby. The runtime getter lazily
 * builds a host GameObject carrying both this component and a BabyPool preloaded with 14 babies.
 * createBaby depends on that static pool, so it must be reached through runtime.
 */
using System;
using UnityEngine;

public class BabyCreator : MonoBehaviour
{
    private static BabyPool _babyPool;
    public static event Action releasePrisonEvent;

    private static BabyCreator _runtime;

    public void init()
    {

    }

    public Baby createBaby(Vector3 positionBaby, string layerName = "Falling")
    {
        SoundController.SoundPlay("baby", false, true);
        // Raised before the new baby is set up, so it reaches only babies that have already landed
        // and are strolling.
        if (releasePrisonEvent != null)
        {
            releasePrisonEvent.Invoke();
        }

        GameObject go = _babyPool.Pop();
        go.layer = LayerMask.NameToLayer(layerName);

        go.transform.position = positionBaby;

        Vector3 position = go.transform.localPosition;
        // Keeps x and y but sets local z to 0 under the current parent.
        go.transform.localPosition = new Vector3(position.x, position.y, 0);

        Baby baby = go.GetComponent<Baby>();
        baby.init(_babyPool);
        go.SetActive(true);

        return baby;
    }

    public static BabyCreator runtime
    {
        get
        {
            if (_runtime == null)
            {
                GameObject gameObject = new GameObject();
                _runtime = gameObject.AddComponent<BabyCreator>();
                _babyPool = gameObject.AddComponent<BabyPool>();
                _babyPool.init(14);
                gameObject.name = _runtime.GetType().ToString();
            }
            return _runtime;
        }
    }

}
