/*
 * Caches the object's transform, game object, animation, rigidbody and collider in private fields
 * that shadow the inherited members of the same names.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour
{
    #region Private variables					// 	Private methods are only accesible by the class they are defined in. They cannot be accessed or seen by any other class.
	private Transform transform;				// 	transform
    private GameObject gameObject;
    private Animation animation;
    private Rigidbody rigidbody;
    private Collider collider;

    /// <summary>
    /// Awake runs before Start, so the cached fields are filled before other code on this object
    /// can read them.
    /// </summary>
    private void Awake()
    {
        transform = base.transform;
        gameObject = base.gameObject;
        animation = base.animation;
        rigidbody = base.rigidbody;
        collider = base.collider;
    }

    #endregion

    
}
