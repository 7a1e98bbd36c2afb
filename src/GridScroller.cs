/*
 * Scrolls the play field vertically with TweenPosition tweens. scrollDown moves CommonParent to
 * the grid's target position, then adds that offset to GridObject and BottomObjects and resets the
 * parent. The up-and-back scroll lifts the field and returns it to zero. updateScroll tweens
 * GridObject alone. While a scroll runs, _blockTouchCollider is enabled, and OnClick can double
 * the speed up to eight times the base. init must run first, because every scroll reads the grid
 * controller's height.
 */
using System;
using UnityEngine;

public class GridScroller : MonoBehaviour {

    /// <summary>
    /// Base speed in local units per second; each duration is distance divided by a speed.
    /// </summary>
    const float SpeedScroll = 200;

    public GameObject CommonParent;
    public GameObject BottomObjects;
    public GameObject GridObject;
    private BubblesGridController _gridController;

    public BoxCollider _blockTouchCollider;

    /// <summary>
    /// The running scroll tween, or null; OnClick only speeds up a tween held here.
    /// </summary>
    private TweenPosition _curTween;
    private float _newSpeedScroll;
    private Action _completeScrollDown;

    private void Awake()
    {
        if (_blockTouchCollider == null)
            Debug.LogError("Touches block collider not found");
    }

    public void init(BubblesGridController gridController)
    {
        _gridController = gridController;

        GridObject.transform.localPosition = Vector3.zero; 

        GridElementsPosition gridElementsPosition = new GridElementsPosition();
        // Offset by the negated grid target, because scrollDown later moves CommonParent by that
        // target and then adds it to this panel.
        Vector2 botPanelPosition = new Vector2(0, GameScreenConsts.HeightLemur / 2 - GameScreenConsts.HeightScene / 2 + GameScreenConsts.DistanceBetweenBotAndScreen) -
                    gridElementsPosition.getGridPosition(_gridController);

        BottomObjects.transform.localPosition = botPanelPosition;
    }

    public void scrollDown(Action completeHandler)
    {
        _blockTouchCollider.enabled = true;
        _newSpeedScroll = SpeedScroll;
        GridElementsPosition gridElementsPosition = new GridElementsPosition();
        var gridPosition = gridElementsPosition.getGridPosition(_gridController);

        _completeScrollDown = completeHandler;

        // The duration uses a signed distance; for example, a target y of 500 from 100 gives 400 /
        // 200 = 2 seconds.
        var tween = TweenPosition.Begin(CommonParent, (gridPosition.y - CommonParent.transform.localPosition.y) / SpeedScroll, gridPosition);
        tween.onFinished = onFinishedScrollDown;
        _curTween = tween;
    }

    private void onFinishedScrollDown(UITweener tween)
    {
        _curTween = null;

        // Moves the tweened offset into both objects and zeroes CommonParent, so later scrolls
        // measure from zero.
        var delta = CommonParent.transform.localPosition;
        GridObject.transform.localPosition += delta;
        BottomObjects.transform.localPosition += delta;
        CommonParent.transform.localPosition = Vector3.zero;

        Destroy(tween);

        // Cleared after the call, so the handler fires once per scrollDown.
        if (_completeScrollDown != null)
        {
            _completeScrollDown();
            _completeScrollDown = null;
        }

        _blockTouchCollider.enabled = false;
    }

    public void scrollUpAndBackDown()
    {
        _blockTouchCollider.enabled = true;

        _newSpeedScroll = SpeedScroll;
        // Touches are blocked at once, but the scroll starts 0.3 seconds later.
        Invoke("delayScrollingUpAndBack", 0.3f);
    }

    private void delayScrollingUpAndBack()
    {
        GridElementsPosition gridElementsPosition = new GridElementsPosition();
        var fromPosition = gridElementsPosition.getGridPosition(_gridController);

        // Lowered by a third of the scene height, then forced non-positive; for example, y 100
        // with a scene of 900 gives -200.
        fromPosition -= new Vector2(0, GameScreenConsts.HeightScene / 3);
        fromPosition = new Vector2(fromPosition.x, -Math.Abs(fromPosition.y));
        var tween = TweenPosition.Begin(CommonParent, Math.Abs(fromPosition.y) / SpeedScroll, fromPosition);
        tween.onFinished = onMidScrollUpAndBack;
        _curTween = tween;
    }
    
    private void onMidScrollUpAndBack(UITweener tween)
    {
        _newSpeedScroll = SpeedScroll;
        // Reuses the same component for the return leg, from the current position to zero.
        // _curTween still points to it, so clicks keep working, and the speed restarts at base.
        var backTween = (TweenPosition)tween;
        backTween.from = backTween.transform.localPosition;
        backTween.to = Vector3.zero;
        backTween.duration = Math.Abs(backTween.from.y) / SpeedScroll;

        backTween.onFinished = onFinishedScrollUpAndBack;
        backTween.Reset();
    }

    private void onFinishedScrollUpAndBack(UITweener tween)
    {
        _curTween = null;

        Destroy(tween);
        _blockTouchCollider.enabled = false;
    }

    public void updateScroll()
    {
        GridElementsPosition gridElementsPosition = new GridElementsPosition();
        var gridPosition = gridElementsPosition.getGridPosition(_gridController);

        // Not stored in _curTween, so clicks don't speed this tween up and touches stay unblocked.
        TweenPosition.Begin(GridObject, Math.Abs(gridPosition.y - GridObject.transform.localPosition.y) / SpeedScroll, gridPosition);
    }

    private void OnClick()
    {
        // Each click doubles the speed (200, 400, 800, 1600) and restarts the tween from where it
        // is, over the remaining distance; at 1600 the check fails.
        if (_curTween != null && _newSpeedScroll < SpeedScroll * 8)
        {
            _newSpeedScroll = _newSpeedScroll * 2.0f;
            _curTween.from = _curTween.transform.localPosition;
            _curTween.duration = Math.Abs(_curTween.from.y - _curTween.to.y) / _newSpeedScroll;
            _curTween.Reset();
        }
    }
}
