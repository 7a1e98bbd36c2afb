using UnityEngine;

/// <summary>
/// Base of the project's service objects: the first use of Instance makes a kept GameObject named
/// after T with T on it, and later uses return that component.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // The engine's == treats a destroyed component as null, so once the kept object is
            // gone (an engine reset, or the app closing) the next use makes a fresh one instead
            // of handing out the dead component.
            if (_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
