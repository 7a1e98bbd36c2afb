// Stand-in for NGUI's UITweener: the base of the tweens. Runs in Update over game time from
// `from` to `to`, then calls onFinished and eventReceiver.callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        Bounce,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public OnFinished onFinished;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float mElapsed;
    int mResets;

    /// <summary>Starts the tween again from its beginning (delay included) on the next Update.</summary>
    public void Reset()
    {
        mElapsed = 0f;
        mResets++;
    }

    protected void Update()
    {
        mElapsed += Time.deltaTime;
        if (mElapsed < delay) return;
        float t = duration > 0f ? (mElapsed - delay) / duration : 1f;

        bool finished = false;
        if (style == Style.Once)
        {
            if (t >= 1f) { t = 1f; finished = true; }
        }
        else if (style == Style.Loop)
        {
            t -= Mathf.Floor(t);
        }
        else
        {
            t = t % 2f;
            if (t > 1f) t = 2f - t;
        }

        Sample(finished ? 1f : Ease(t));
        if (!finished) return;

        // A callback that starts the tween again (Reset) keeps it running; otherwise it stops.
        int resets = mResets;
        if (onFinished != null) onFinished(this);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        if (resets == mResets) enabled = false;
    }

    float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case Method.EaseOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case Method.EaseInOut: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case Method.Bounce: return BounceOut(t);
            default: return t;
        }
    }

    // Falls onto the end value and bounces three times, each bounce lower.
    static float BounceOut(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    /// <summary>Applies the value at eased factor f (0 = from, 1 = to).</summary>
    protected abstract void Sample(float f);

    /// <summary>
    /// Gets or adds the tween on go, sets its duration, restarts and enables it. Callers then set
    /// from and to.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.Reset();
        tween.enabled = true;
        return tween;
    }
}
