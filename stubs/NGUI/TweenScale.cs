// Stand-in for NGUI's TweenScale: changes its object's local scale from `from` to `to`, calling
// onUpdate after each step.
using UnityEngine;

public class TweenScale : UITweener
{
    public delegate void OnUpdate(TweenScale tween);

    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public OnUpdate onUpdate;

    public Vector3 scale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void Sample(float f)
    {
        scale = from * (1f - f) + to * f;
        if (onUpdate != null) onUpdate(this);
    }

    /// <summary>Scales go from its current scale to s over duration seconds.</summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 s)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = s;
        return tween;
    }
}
