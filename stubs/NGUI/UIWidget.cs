// Stand-in for NGUI's UIWidget: the base of sprites, labels and textures. It keeps the widget's
// state (colour, depth, panel) and draws nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    UIPanel mPanel;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>
    /// The panel this widget belongs to: the nearest UIPanel on it or above it. With none, a panel
    /// is added to the top of its hierarchy, as NGUI does.
    /// </summary>
    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = FindPanel(transform);
                if (mPanel == null)
                {
                    Transform root = transform;
                    while (root.parent != null) root = root.parent;
                    mPanel = root.gameObject.AddComponent<UIPanel>();
                }
            }
            return mPanel;
        }
    }

    static UIPanel FindPanel(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null) return p;
        }
        return null;
    }

    /// <summary>
    /// The widget was moved under another parent: its panel is looked up again on next use.
    /// </summary>
    public void ParentHasChanged()
    {
        mPanel = null;
    }

    /// <summary>
    /// Shown: enabled, active, not transparent, inside its panel's clip area when the panel clips,
    /// and inside the view of the camera that draws its layer.
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy || color.a < 0.001f) return false;
            Vector3 pos = transform.position;
            UIPanel p = FindPanel(transform);
            if (p != null && !p.IsVisible(pos)) return false;
            foreach (Camera cam in Camera.allCameras)
            {
                if ((cam.cullingMask & (1 << gameObject.layer)) == 0) continue;
                Vector3 v = cam.WorldToScreenPoint(pos);
                return v.x >= 0f && v.x <= Screen.width && v.y >= 0f && v.y <= Screen.height;
            }
            return true;
        }
    }

    /// <summary>
    /// Sizes the widget to its source's own pixel size, where that size is known.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}
