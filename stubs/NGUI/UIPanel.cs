// Stand-in for NGUI's UIPanel (and the Clipping kind of UIDrawCall): keeps the clip area of the
// widgets under it; draws nothing.
using UnityEngine;

public static class UIDrawCall
{
    public enum Clipping
    {
        None,
        SoftClip,
    }
}

public class UIPanel : MonoBehaviour
{
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    /// <summary>Clip area in the panel's local space: centre x, y and size z (width), w (height).</summary>
    public Vector4 clipRange;

    /// <summary>Makes every widget under the panel look its panel up again.</summary>
    public void Refresh()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
            w.ParentHasChanged();
    }

    /// <summary>Whether a world point lies inside the clip area (always, without clipping).</summary>
    public bool IsVisible(Vector3 worldPos)
    {
        if (clipping == UIDrawCall.Clipping.None) return true;
        Vector3 p = transform.InverseTransformPoint(worldPos);
        return Mathf.Abs(p.x - clipRange.x) <= clipRange.z * 0.5f &&
               Mathf.Abs(p.y - clipRange.y) <= clipRange.w * 0.5f;
    }
}
