/*
 * Shows or hides the lemur's win pose and restarts its animation; getTimeAnimation gives that
 * 56-frame animation's length in seconds.
 */
using UnityEngine;

public class WinVisual : MonoBehaviour
{
    public UISprite lemureSprite;
    public UISpriteAnimation animation;

    public float getTimeAnimation()
    {
        return 56f / animation.framesPerSecond;
    }

    public void enableVisual()
    {
        gameObject.SetActive(true);
        animation.Reset();
        lemureSprite.panel.Refresh();
    }

    public void disableVisual()
    {
        gameObject.SetActive(false);
    }
}
