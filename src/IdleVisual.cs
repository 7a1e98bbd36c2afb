/*
 * Shows or hides the lemur's idle pose; showing it snaps the hands back to their TweenPosition
 * start point and refreshes the sprite's panel.
 */
using UnityEngine;

public class IdleVisual :MonoBehaviour
{
    public UISprite lemureSprite;
    public GameObject hands;

    public void enableVisual()
    {
        gameObject.SetActive(true);
        hands.transform.localPosition = hands.GetComponent<TweenPosition>().from;
        lemureSprite.panel.Refresh();
    }

    public void disableVisual()
    {
        gameObject.SetActive(false);
    }
}
