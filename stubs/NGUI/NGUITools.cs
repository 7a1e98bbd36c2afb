// Stand-in for NGUI's NGUITools helpers (only those the game calls).
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Makes a copy of the prefab under the parent, at the parent's origin with unit scale and the
    /// parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
