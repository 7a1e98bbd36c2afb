// Stand-in for NGUI's UIDraggablePanel (with the spring NGUI uses to move it): a panel whose
// contents move under a clip area that stays put on screen.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    UIPanel mPanel;
    bool mSpringing;
    Vector2 mTarget;
    float mStrength;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    /// <summary>Centre of the clip area in the panel's local space.</summary>
    public Vector2 clipCenter
    {
        get { return new Vector2(panel.clipRange.x, panel.clipRange.y); }
    }

    /// <summary>
    /// Moves the contents by `relative` (in the panel's local units) while the clip area stays
    /// where it is on screen.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        Transform t = transform;
        Vector3 s = t.localScale;
        t.localPosition += new Vector3(relative.x * s.x, relative.y * s.y, 0f);
        Vector4 cr = panel.clipRange;
        cr.x -= relative.x;
        cr.y -= relative.y;
        panel.clipRange = cr;
    }

    /// <summary>Glides the contents until the clip centre reaches `center`; the last call wins.</summary>
    public void SpringTo(Vector2 center, float strength)
    {
        mTarget = center;
        mStrength = strength;
        mSpringing = true;
    }

    void Update()
    {
        if (!mSpringing) return;
        Vector2 c = clipCenter;
        Vector3 rest = new Vector3(c.x - mTarget.x, c.y - mTarget.y, 0f);
        if (rest.x * rest.x + rest.y * rest.y > 0.25f)
        {
            MoveRelative(rest * (1f - Mathf.Exp(-mStrength * Time.deltaTime)));
            return;
        }
        MoveRelative(rest);
        mSpringing = false;
    }
}
