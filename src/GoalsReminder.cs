/*
 * Shows the level goal as a plate that slides in, stays, then slides out. init decides whether the
 * goal is shown, fills the label, and hides the pause button while the plate is up.
 * showWithAnimation slides the plate from y 170 to −35 and schedules hide. The reverse tween in
 * hide ends in disableCollider, which deactivates the plate and restores the pause button.
 */
using UnityEngine;

public class GoalsReminder : MonoBehaviour {


    // input //
    public TweenPosition _tween;
    private Vector3 _fromPosition = new Vector3(0, 170, 0);
    private Vector3 _toPosition = new Vector3(0, -35, 0);

    public UILabel labelGoal;
    private bool _isShowable = false;
    private BoxCollider _collider;

    public void init() {
        var goal = GlobalDataKeeper.runtime.selectedLevel.staticInfo.goal;
        if (goal.type != GoalInfo.GoalType.None && !goal.isCompleted) {
            _isShowable = true;
        }
        labelGoal.text = goal.text;
        _collider = GetComponent<BoxCollider>();
        if (_collider == null) {
            Debug.LogError("Not found collider");
        }
        if (_collider != null)
            _collider.enabled = false;

        // WinPause receives the plate only when it will be shown.
        WinPause.goalsPlate = _isShowable ? gameObject : null;
        pauseButton.setActive(!_isShowable);
    }

    public void showWithAnimation(float timeAnimation, float timeShowing) {
        if (!_isShowable) {
            return;
        }
        if (_collider != null)
            _collider.enabled = true;
        if (_tween == null) {
            Debug.LogError("not choise tween");
            return;
        }
        _tween.from = _fromPosition;
        _tween.to = _toPosition;
        _tween.duration = timeAnimation;
        _tween.Reset();
        _tween.enabled = true;
        // Invoke finds the method by its name; with 0.8 and 3 s, hide starts 3.8 s after showing.
        Invoke("hide", timeAnimation + timeShowing);
    }

    void hide() {
        
        _tween.from = _toPosition;
        _tween.to = _fromPosition;
        _tween.Reset();
        _tween.enabled = true;
        // The reverse tween keeps the duration set on showing.
        _tween.onFinished = disableCollider;
       
    }

    void disableCollider(UITweener tween) {
        tween.enabled = false;
        if (_collider != null)
            _collider.enabled = false;
        gameObject.SetActive(false);
        // Leaves the plate at its shown position for any later activation.
        tween.transform.localPosition = _toPosition;
        pauseButton.setActive(true);
    }
    

}
