// Stand-in for NGUI's UIAnchor: keeps its object on the bottom left corner (or the centre) of a
// container widget, whose size is its world scale.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        Center,
        BottomLeft,
    }

    public UIWidget widgetContainer;
    public Side side = Side.Center;

    void Update()
    {
        if (widgetContainer == null) return;
        Transform c = widgetContainer.transform;
        Vector3 offset = side == Side.BottomLeft ? c.lossyScale * -0.5f : Vector3.zero;
        Vector3 p = c.position;
        transform.position = new Vector3(p.x + offset.x, p.y + offset.y, transform.position.z);
    }
}
