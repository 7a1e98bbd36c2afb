// Stand-in for NGUI's TweenAlpha: changes the alpha of the widget on its object (or the first one
// below it) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;

    protected override void Sample(float f)
    {
        if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
        mWidget.alpha = Mathf.Lerp(from, to, f);
    }
}
