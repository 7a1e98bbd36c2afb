// Stand-in for NGUI's UIAnchor: keeps its object on a side (or the centre) of a container widget,
// whose size is its world scale.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public UIWidget widgetContainer;
    public Side side = Side.Center;

    void Update()
    {
        if (widgetContainer == null) return;
        Transform c = widgetContainer.transform;
        Vector3 half = c.lossyScale * 0.5f;
        float fx = 0f, fy = 0f;
        if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) fx = -1f;
        if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) fx = 1f;
        if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) fy = 1f;
        if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) fy = -1f;
        Vector3 p = c.position;
        transform.position = new Vector3(p.x + fx * half.x, p.y + fy * half.y, transform.position.z);
    }
}
