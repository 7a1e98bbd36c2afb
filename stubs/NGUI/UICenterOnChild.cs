// Stand-in for NGUI's UICenterOnChild: springs the draggable panel above it until the child of
// this object nearest to the panel's centre sits in that centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnFinished();

    /// <summary>Nothing moves until this is set (after the other settings).</summary>
    public bool inited = false;
    /// <summary>Center once, call onFinished and remove the component; else follow every frame.</summary>
    public bool oneShot = true;
    public float springStrength = 8f;
    public OnFinished onFinished;

    UIDraggablePanel mDrag;
    Vector2 mTarget;        // wanted clip centre, panel-local
    bool mHasTarget;
    bool mArrived;

    /// <summary>Aims the panel's spring at the child nearest to the panel's centre.</summary>
    public void Recenter()
    {
        for (Transform t = transform; t != null && mDrag == null; t = t.parent)
            mDrag = t.GetComponent<UIDraggablePanel>();
        mHasTarget = true;
        if (mDrag == null) return;

        Transform pt = mDrag.transform;
        Vector2 cc = mDrag.clipCenter;
        Vector3 center = pt.TransformPoint(new Vector3(cc.x, cc.y, 0f));

        Transform best = transform;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            if (!c.gameObject.activeInHierarchy) continue;
            Vector3 v = c.position - center;
            float d = v.x * v.x + v.y * v.y;
            if (d < bestDist) { bestDist = d; best = c; }
        }

        Vector3 local = pt.InverseTransformPoint(best.position);
        Vector2 target = new Vector2(local.x, local.y);
        if (!IsAt(target)) mArrived = false;
        mTarget = target;
        mDrag.SpringTo(mTarget, springStrength);
    }

    bool IsAt(Vector2 target)
    {
        Vector2 c = mDrag.clipCenter;
        float dx = c.x - target.x, dy = c.y - target.y;
        return dx * dx + dy * dy <= 0.25f;
    }

    void Update()
    {
        if (!inited) return;
        if (!mHasTarget || !oneShot) Recenter();
        if (mArrived || (mDrag != null && !IsAt(mTarget))) return;

        mArrived = true;
        if (onFinished != null) onFinished();
        if (oneShot) Destroy(this);
    }
}
