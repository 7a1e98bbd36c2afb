/*
 * Shows and hides the ready and go labels with their sounds; ShowGoLabel also arranges for the
 * caller's handler to run when the go label's TweenScale finishes.
 */
using System;
using UnityEngine;

public class ReadyGoShower : MonoBehaviour
{
    public GameObject readyObject;
    public GameObject goObject;

    private Action _completeGoScale;

    public void ShowReadyLabel()
    {
        readyObject.SetActive(true);
        SoundController.SoundPlay("ready");
    }

    public void HideReadyLabel()
    {
        readyObject.SetActive(false);
       
    }

    public void ShowGoLabel(Action completeHandler)
    {
        goObject.SetActive(true);
        SoundController.SoundPlay("go");
        _completeGoScale = completeHandler;
        // Assignment replaces any earlier onFinished, and completeGoScale calls the stored handler
        // only when it is not null.
        goObject.GetComponent<TweenScale>().onFinished = completeGoScale;
    }

    public void HideGoLabel()
    {
        goObject.SetActive(false);
    }

    private void completeGoScale(UITweener tween)
    {
        if (_completeGoScale != null)
        {
            _completeGoScale();
        }
    }
}
