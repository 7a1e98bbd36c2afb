/*
 * Holds the upcoming bubbles in order: index 0 goes to the lemur, 1 to the bird and 2 to the box.
 * refreshQueue recolors and tops up the queue from colors still counted on the grid, and
 * addBoostBubbles puts boost bubbles at its front. saveState and revertState snapshot and restore
 * the queue's types for undo. Existing bubbles are reused by retyping them with
 * BubbleCreator.changeBubble, and new ones are created at the box position only for extra places.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QueueBubbles :IUndo
{
    private CounterTypes _counter;
    private BubbleCreator _bubbleCreator;
    /// <summary>
    /// Undo snapshots, one list of bubble type numbers per saved state.
    /// </summary>
    private Stack<List<int>> _states = new Stack<List<int>>();
    private BubblesGridController _gridController;
    private BirdController _birdController;
    private List<Bubble> _queue = new List<Bubble>();
    private Vector3 _BubblePositionInBox = new Vector3(14, -21, 0);

    public QueueBubbles(BubblesGridController gridController, BirdController birdController,CounterTypes counter)
    {
        _gridController = gridController;
        _birdController = birdController;
        _bubbleCreator = birdController.GetComponentInChildren<BubbleCreator>();
        _counter = counter;

        if (_bubbleCreator == null)
        {
            Debug.LogError("Queue not found BubbleCreator");
        }
    }

    /// <summary>
    /// Fills the queue, then puts two bomb and/or two matching bubbles at its front when those
    /// boosts are bought; withRefresh is false here, so the bird's takeAppearedBubbles is not
    /// called.
    /// </summary>
    public void init(List<List<Bubble>> bubbles)
    {
        refreshQueue();

        if (BoostController.boostIsBought(BoostInfo.Type.B_BOMB_BUBBLE))
        {
            addBoostBubbles((int)BubbleTypes.TNT, 2, false);
        }
        if (BoostController.boostIsBought(BoostInfo.Type.B_MATCHING_BUBBLES))
        {
            addBoostBubbles((int)BubbleTypes.Mathcing, 2, false);
        }
    }

    public void saveState()
    {
        List<int> newState = new List<int>();
        foreach (Bubble bubble in _queue)
        {
            int type = (int)bubble.getType();
            newState.Add(type);
        }
        _states.Push(newState);
    }

    /// <summary>
    /// Pops the last snapshot, so saveState must have been called first; an empty stack throws
    /// InvalidOperationException. The queue is trimmed or padded to the saved length, then each
    /// bubble is retyped to the saved type at its index.
    /// </summary>
    public void revertState()
    {
        List<int> state = _states.Pop();

        if (_queue.Count > state.Count)
        {
            for (int i = _queue.Count - 1; i >= state.Count;--i)
            {
                Bubble old = _queue[i];
                old.simpleDestroy(0, false, false, true);
                _queue.RemoveAt(i);
            }
        }
        else if (_queue.Count < state.Count)
        {
            // Padding bubbles are created as type 0 and overwritten by the retype loop below.
            addBoostBubbles(0, state.Count - _queue.Count);
        }

        if (_queue.Count != state.Count)
        {
            Debug.LogError("not valide rever state Queue Bubbles");
        }

        for (int i = 0; i < _queue.Count; ++i)
        {
            BubbleCreator.changeBubble(_queue[i], state[i], false, null);
        }
    }

    /// <summary>
    /// Inserts count bubbles of type indexBubble at the front while reusing existing objects: each
    /// queued bubble's type is appended to a pending list, and the bubble takes the list's first
    /// entry. Example: with queue [3, 5, 1] and two TNT, the bubbles become T, T, 3 and the pending
    /// list ends as [5, 1], so two new bubbles are made, giving [T, T, 3, 5, 1]. The queue can grow
    /// past three this way.
    /// </summary>
    public void addBoostBubbles(int indexBubble,int count,bool withRefresh = true)
    {
        List<int> newArray = new List<int>();
        
        for (int i = 0; i < count; ++i)
        {
            newArray.Add(indexBubble);
        }
        foreach (Bubble bubble in _queue)
        {
            newArray.Add((int)bubble.getType());
            BubbleCreator.changeBubble(bubble, newArray[0], false, null);
            newArray.RemoveAt(0);
        }

        foreach(int i in newArray)
        {
            MovingBubble mv = MovingBubble.createMovingBubble(_bubbleCreator, _gridController, i, _BubblePositionInBox);
            mv.bubble.sprite.depth = NGUIDepthConsts.BubbleInBox;
            _queue.Add(mv.GetComponent<Bubble>());
        }

        if (withRefresh)
        {
            _birdController.takeAppearedBubbles();
        }
    }

    /// <summary>
    /// Drops the head bubble and refills; the queue must not be empty, or RemoveAt throws.
    /// </summary>
    public void reassignParentsBubbles()
    {
        _queue.RemoveAt(0);
        refreshQueue();
    }

    public MovingBubble getLemurBubble()
    {
        if(_queue.Count < 1)
        {
            return null;
        }
        return _queue[0].GetComponent<MovingBubble>();
    }

    public MovingBubble getBirdBubble()
    {
        if (_queue.Count < 2)
        {
            return null;
        }
        return _queue[1].GetComponent<MovingBubble>();
    }

    public MovingBubble getBoxBubble()
    {
        if (_queue.Count < 3)
        {
            return null;
        }
        return _queue[2].GetComponent<MovingBubble>();
    }

    /// <summary>
    /// Counts the colors 0 to 6 that still have bubbles on the counter. With none left, existing
    /// bubbles keep their colors and new ones pick any of the seven.
    /// </summary>
    public void refreshQueue()
    {
        int countColor = 0;
        for (int i = 0; i <= 6; ++i)
        {
            if (_counter.getCount((CounterTypes.type)i) != 0)
            {
                ++countColor;
            }
        }
        

        foreach (Bubble old in _queue)
        {
            if (countColor == 0)
            {
                break;
            }

            if (old.getColor() == Bubble.ColorBubble.Nonreacting ||
                old.getColor() == Bubble.ColorBubble.Universal)
            {
                continue;
            }

            // Only plain bubbles whose first counter type has run out are recolored; nonreacting
            // and universal bubbles keep their type.
            if (_counter.getCount(old.getCounterTypes()[0]) != 0)
            {
                continue;
            }

            // Picks uniformly among the remaining colors. With counts only for 1, 4 and 6,
            // countColor is 3, and a draw of 2 skips 1 and 4 and lands on 6. The integer
            // Random.Range excludes its upper bound.
            int newTypeColor = Mathf.FloorToInt(UnityEngine.Random.Range(0, countColor));
            for (int k = 0; k <= 6; ++k)
            {
                if (_counter.getCount((CounterTypes.type)k) != 0)
                {
                    if (newTypeColor == 0)
                    {
                        BubbleCreator.changeBubble(old, k, false, null);
                        break;
                    }
                    --newTypeColor;
                }
            }
        }

        // Tops up to three bubbles, but no more than the bird still has available.
        while (_queue.Count < 3 && _queue.Count < _birdController.getCountAvailableBubble())
        {
            int newTypeColor = 0;
            if (countColor == 0)
            {
                newTypeColor = Mathf.FloorToInt(UnityEngine.Random.Range(0, 7));
            }
            else
            {
                newTypeColor = Mathf.FloorToInt(UnityEngine.Random.Range(0, countColor));
                for (int k = 0; k <= 6; ++k)
                {
                    if (_counter.getCount((CounterTypes.type)k) != 0)
                    {
                        if (newTypeColor == 0)
                        {
                            newTypeColor = k;
                            break;
                        }
                        --newTypeColor;
                    }
                }
            }

            MovingBubble mv = MovingBubble.createMovingBubble(_bubbleCreator, _gridController, newTypeColor, _BubblePositionInBox);
            mv.bubble.sprite.depth = NGUIDepthConsts.BubbleInBox;
            _queue.Add(mv.GetComponent<Bubble>());
        }
    }

    /// <summary>
    /// Grows the queue when the bird has more bubbles available than are queued. Otherwise it
    /// destroys the bubbles from index countLose onward; with 2 available and 3 queued, index 2 is
    /// destroyed.
    /// </summary>
    public void refreshQueueByCount()
    {
        if (_birdController.getCountAvailableBubble() > _queue.Count)
        {
            refreshQueue();
            _birdController.takeAppearedBubbles();
        }
        else
        {
            int countLose = _birdController.getCountAvailableBubble();
            while (countLose < _queue.Count)
            {
                _queue[countLose].simpleDestroy(0, false, false, true);
                _queue.RemoveAt(countLose);
            }
        }
    }

    /// <summary>
    /// Coroutine that launches one firework per available bubble, waiting timeBetweenShoot between
    /// launches. Queued bubbles are used first, and random ones are created once the queue is
    /// empty. The count is read once at the start, so subBubbles inside the loop does not shorten
    /// it.
    /// </summary>
    public IEnumerator fireworks(float averageLifeTime,float deltaLifeTime, float timeBetweenShoot)
    {
        int countBubble = _birdController.getCountAvailableBubble();
        for (int i = 0; i < countBubble; ++i )
        {
            MovingBubble mv;
            if (_queue.Count == 0)
            {
                mv = MovingBubble.createMovingBubble(_bubbleCreator, _gridController, UnityEngine.Random.Range(0, 7),_BubblePositionInBox);
                mv.bubble.sprite.depth = NGUIDepthConsts.BubbleInBox;
            }
            else
            {
                mv = _queue[0].GetComponent<MovingBubble>();
                _queue.RemoveAt(0);
            }

            Bubble bubble = mv.bubble;
            // With its MovingBubble disabled, the bubble is moved to the falling parent and layer
            // before FireworkBubble takes it over with averageLifeTime and its index.
            mv.enabled = false;

            bubble.transform.parent = GameObjectStorages.runtime.FallingBubblesParent;
            bubble.changeLayer("Falling");
            bubble.sprite.ParentHasChanged();

            bubble.gameObject.AddComponent<FireworkBubble>().init(averageLifeTime,i);
            _birdController.subBubbles(1);

            yield return new  WaitForSeconds(timeBetweenShoot);
        }

    }
}
