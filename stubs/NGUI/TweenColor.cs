// Stand-in for NGUI's TweenColor: changes the colour of the widget on its object (or the first
// one below it) from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    protected override void Sample(float f)
    {
        if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
        mWidget.color = Color.Lerp(from, to, f);
    }
}
