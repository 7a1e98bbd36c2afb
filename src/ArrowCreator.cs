/*
 * Builds a bobbing arrow marker from the Arrow prefab and places it under a given parent; a single
 * scene object, created on first access to runtime, hosts the component. createArrow copies the
 * prefab and sets its layer, parent, position and rotation while keeping the prefab's scale. It
 * then sets the TweenPosition to ping-pong along the arrow's local Y axis between two offsets, so
 * the arrow bobs in place.
 */
using UnityEngine;

public class ArrowCreator : MonoBehaviour
{
    private static ArrowCreator _runtime;

    public GameObject createArrow(Vector3 position, Vector3 rotation, float ident, float delta, int layer, Transform parent)
    {
        GameObject go_arrow = (GameObject)Instantiate(PrefabsStorage.runtime.Arrow);
        UISprite arrowSprite = go_arrow.GetComponentInChildren<UISprite>();
        TweenPosition tweenPosition = go_arrow.GetComponentInChildren<TweenPosition>();

        // Reassigning the parent can change local scale, so the scale is saved here and restored
        // after the parent and position are set.
        Vector3 lastScale = go_arrow.transform.localScale;
        go_arrow.layer = layer;
        go_arrow.transform.parent = parent;
        go_arrow.transform.position = position;
        // Interface layer arrows are shifted in local X by one screen distance,
        // GameScreenConsts.DistanceBetweenScreens.
        if (layer == LayerMask.NameToLayer("Interface"))
            go_arrow.transform.localPosition += new Vector3(GameScreenConsts.DistanceBetweenScreens, 0, 0);

        go_arrow.transform.localRotation = Quaternion.Euler(rotation);
        go_arrow.transform.localScale = lastScale;
        arrowSprite.ParentHasChanged();

        // Example: ident 30 and delta 40 make the tween ease from (0,-30,0) to (0,-70,0) and back,
        // one second each way.
        Vector3 identVector = new Vector3(0, 1, 0) * ident;

        tweenPosition.from = Vector3.zero - identVector;
        tweenPosition.to = -new Vector3(0, 1, 0) * delta - identVector;
        
        tweenPosition.duration = 1f;
        tweenPosition.method = UITweener.Method.EaseInOut;
        tweenPosition.style = UITweener.Style.PingPong;
        tweenPosition.Reset();
        tweenPosition.enabled = true;

        return go_arrow;
    }

    public static ArrowCreator runtime
    {
        get
        {
            if (_runtime == null)
            {
                GameObject go = new GameObject();
                _runtime = go.AddComponent<ArrowCreator>();
                go.name = _runtime.GetType().ToString();
            }
            return _runtime;
        }
    }
}
