/*
 * Plays the lemur's throw. Both sprite animations restart, and the bubble is tweened from the hand
 * side to the launch point before it starts moving. When the body animation ends, the handler is
 * called once.
 */
using System;
using UnityEngine;

public class ThrowVisual : MonoBehaviour
{
    private Action _completeHandler;
    private GameObject _bubble;
    public UISpriteAnimation throwAnimationBody;
    public UISpriteAnimation throwAnimationHand;
    public UISprite lemureSprite;

    /// <summary>
    /// Length of the 14-frame throw; at 20 frames per second this is 0.7 s.
    /// </summary>
    public float getTimeAnimation()
    {
        return (14f / throwAnimationBody.framesPerSecond);
    }

    public void activeThrowAnimation(Action completeHandler, MovingBubble bubble,bool toRight)
    {
        throwAnimationBody.Reset();
        throwAnimationHand.Reset();
        _bubble = bubble.gameObject;
        animationBubble(toRight);

        // Removing before adding keeps the handler registered once, however often a throw starts.
        throwAnimationBody.onFinished -= onFinishedAnimation;
        throwAnimationBody.onFinished += onFinishedAnimation;
        _completeHandler = completeHandler;

    }

    private void animationBubble(bool toRight)
    {
        _bubble.transform.localPosition = new Vector2(35 * ((toRight) ? 1 : -1), 24);
        // The bubble waits through most of the first half of the animation, then moves quickly: at
        // 20 fps, all is 0.35 s, delay about 0.27 s and the tween about 0.08 s.
        float all = (14f / throwAnimationBody.framesPerSecond) / 2f;
        float delay = all / 1.3f;

        // The end point is the same start point AimingController uses for the dots.
        var tween = TweenPosition.Begin(_bubble,all- delay,new Vector2(0,GameScreenConsts.DistanceBetweenAimingPointAndLemur));
        tween.method = UITweener.Method.EaseIn;
        tween.delay = delay;
        tween.onFinished = throwBubble;
    }

    private void throwBubble(UITweener tween)
    {
        // The tween component is removed so it no longer drives the bubble once the bubble moves
        // on its own.
        UnityEngine.Object.Destroy(tween);
        _bubble.GetComponent<MovingBubble>().startMoving();
    }

    public void enableVisual()
    {
        gameObject.SetActive(true);
        lemureSprite.panel.Refresh();
    }

    public void disableVisual()
    {
        gameObject.SetActive(false);
    }

    private void onFinishedAnimation(UISpriteAnimation animation)
    {
        if (_completeHandler != null)
        {
            _completeHandler();
            // Cleared so the handler runs once per activeThrowAnimation call.
            _completeHandler = null;
        }
    }
}
