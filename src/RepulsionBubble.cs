/*
 * Nudges a bubble away from a point and back using one TweenPosition: out with ease-out, then the
 * finish callback swaps the ends and plays back with ease-in.
 */
using UnityEngine;

public class RepulsionBubble
{
    public void getRepulsion(Bubble bubble, Vector3 spring, float force)
    {
        TweenPosition tp = bubble.gameObject.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = bubble.gameObject.AddComponent<TweenPosition>();
        }

        tp.from = bubble.transform.localPosition;
        // Offset is a tenth of the vector from spring to bubble times force: bubble at (10,0,0),
        // spring at origin, force 2 gives (12,0,0).
        tp.to = tp.from + (tp.from - spring)/10* force;
        tp.duration = 0.07f;
        tp.method = UITweener.Method.EaseOut;
        tp.Reset();
        tp.enabled = true;
        tp.onFinished = OnTPFinishedRepulsion;
    }

    private void OnTPFinishedRepulsion(UITweener tween)
    {
        TweenPosition tp = (TweenPosition)tween;
        Vector3 buffFrom = tp.from;
        tp.from = tp.to;
        tp.to = buffFrom;
        tp.method = UITweener.Method.EaseIn;
        tp.Reset();
        tp.enabled = true;
        tp.onFinished = null;
    }
}
