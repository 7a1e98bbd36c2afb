/*
 * Coordinates multi-step undo across six IUndo participants. rememberState calls saveState on each
 * one and counts the snapshot. toPreviousState waits until the controller is ready, then reverts
 * each participant in the same order. The BoxCollider on this object is enabled while a revert
 * waits, blocking touches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UndoController : MonoBehaviour
{
	private BoxCollider _blockTouchCollider;

	/// <summary>
	/// Every save and revert walks this list from the start.
	/// </summary>
	private List<IUndo> _underers = new List<IUndo>();

	private bool _isReady = true;
	private int countStates = 0;

	public void init(BubblesGridController gridController, BirdController birdController, QueueBubbles queue, ScoreStriker scoreStriker, BabiesController babiesController)
	{
		_underers.Add(gridController);
		_underers.Add(birdController);
		_underers.Add(queue);
		_underers.Add(scoreStriker);
		_underers.Add(babiesController);
		_underers.Add(ScoreController.runtime);

		_blockTouchCollider = GetComponent<BoxCollider>();
		if (_blockTouchCollider == null)
		{
			Debug.LogError("Touches block collider not found");
		}
	}

	/// <summary>
	/// A time of -1 keeps the controller blocked until a later timed pause; otherwise activation
	/// runs after time seconds. Any earlier scheduled activation is cancelled first.
	/// </summary>
	public void pause(float time = -1)
	{
		CancelInvoke("activation");

		if (time != -1)
		{
			Invoke("activation", time);
		}

		_isReady = false;
	}

	public void cancel()
	{
		// Leaves _isReady as it is.
		CancelInvoke("activation");
        _blockTouchCollider.enabled = false;
	}

	private void activation()
	{
		_isReady = true;
	}

	public bool isReady()
	{
		// Example: after two rememberState calls and no pause, this returns true.
		return _isReady && (countStates > 0);
	}

    public bool isEmpty ()
    {
        return countStates <= 0;
    }

	public void rememberState()
	{
		foreach (IUndo underer in _underers)
		{
			underer.saveState();
		}
		countStates++;
	}

	public void toPreviousState()
	{
		if (countStates <= 0)
		{
			Debug.LogError("States Stack is empty");
			return;
		}
        _blockTouchCollider.enabled = true;
        StartCoroutine(revertState());
	}

    private IEnumerator revertState ()
    {
        // Polls every 0.1 s; after a pause with no time, the revert waits until a timed pause lets
        // activation run.
        while (!_isReady)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _blockTouchCollider.enabled = false;

        foreach (IUndo underer in _underers)
        {
            underer.revertState();
        }
        countStates--;
    }
}
