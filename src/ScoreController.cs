/*
 * Keeps the running score in a singleton that runtime creates on first use, and raises
 * refreshScore on each add or revert. Undo works by pushing score snapshots onto a stack and
 * popping them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreController : IUndo
{
    private static ScoreController _runtime;

    private int _score;

    public event Action refreshScore;

    private Stack<int> _states = new Stack<int>();

    public void saveState()
    {
        _states.Push(_score);
    }

    public void revertState()
    {
        // Each revertState needs an earlier saveState, because popping an empty Stack throws
        // InvalidOperationException.
        _score = _states.Pop();

        if (refreshScore != null)
            refreshScore();
    }

    public void addScore(int score)
    {
        _score += score;
        if (refreshScore != null)
            refreshScore();
    }

    public void resetScore()
    {
        // This does not raise refreshScore, so labels keep their old text until the next add or
        // revert.
        _score = 0;
    }

    public void scoreMultiplyBonus()
    {
        // The bonus adds the current total to itself and raises refreshScore; for example, 1200
        // becomes 2400.
        if (BoostController.boostIsBought(BoostInfo.Type.B_DOUBLE_SCORE))
            addScore(_score);
    }

    public int getScore()
    {
        return _score;
    }

    public static ScoreController runtime
    {
        get
        {
            if (_runtime == null)
                _runtime = new ScoreController();
            return _runtime;
        }
    }

}
