/*
 * Shows or hides the lemur's lose pose; showing it restarts the eye and tail sprite animations and
 * refreshes the sprite's panel.
 */
using UnityEngine;

public class LoseVisual : MonoBehaviour
{
    public UISprite lemureSprite;
    public UISpriteAnimation eyesSprite;
    public UISpriteAnimation tailSprite;

    public void enableVisual()
    {
        gameObject.SetActive(true);
        eyesSprite.Reset();
        tailSprite.Reset();
        lemureSprite.panel.Refresh();
    }

    public void disableVisual()
    {
        gameObject.SetActive(false);
    }
}
