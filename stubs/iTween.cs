// Stand-in for the iTween plug-in: MoveTo along a path of points over game time, as a component
// on the moving object (disable it to stop the move).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutSine,
    }

    Vector3[] mPath;
    bool mLocal;
    EaseType mEase;
    float mTime;
    float mElapsed;
    bool mDone;

    /// <summary>Builds the argument table from name, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return h;
    }

    /// <summary>
    /// Moves target through "path" (Vector3[]) in "time" seconds, easing by "easetype"; "islocal"
    /// true moves the local position, false the world position.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tw = target.GetComponent<iTween>();
        if (tw == null || tw.mDone) tw = target.AddComponent<iTween>();
        tw.mPath = (Vector3[])args["path"];
        tw.mLocal = (bool)args["islocal"];
        tw.mEase = (EaseType)args["easetype"];
        tw.mTime = System.Convert.ToSingle(args["time"]);
        tw.mElapsed = 0f;
        tw.enabled = true;
    }

    void Update()
    {
        if (mDone) return;
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        float e = mEase == EaseType.easeOutSine ? Mathf.Sin(t * Mathf.PI * 0.5f) : t;
        Vector3 p = t >= 1f ? mPath[mPath.Length - 1] : PointOnPath(e);
        if (mLocal) transform.localPosition = p;
        else transform.position = p;
        if (t >= 1f)
        {
            mDone = true;
            enabled = false;
            Destroy(this);
        }
    }

    // A smooth (Catmull-Rom) curve through every point of the path, u from 0 (first) to 1 (last).
    Vector3 PointOnPath(float u)
    {
        int n = mPath.Length;
        float f = Mathf.Clamp01(u) * (n - 1);
        int i = Mathf.Min((int)f, n - 2);
        float s = f - i;
        Vector3 p0 = mPath[Mathf.Max(i - 1, 0)];
        Vector3 p1 = mPath[i];
        Vector3 p2 = mPath[i + 1];
        Vector3 p3 = mPath[Mathf.Min(i + 2, n - 1)];
        return 0.5f * (2f * p1 + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (s * s)
                       + (3f * p1 - p0 - 3f * p2 + p3) * (s * s * s));
    }
}
