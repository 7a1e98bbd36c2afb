using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the Floor object: keeps the babies that landed there. Undo sends the babies landed after the
/// remembered move back to their pool, as their prisons come back on the field.
/// </summary>
public class BabiesController : MonoBehaviour, IUndo
{
    private List<Baby> _babies = new List<Baby>();
    private Stack<int> _states = new Stack<int>();

    public void addBaby(Baby baby)
    {
        _babies.Add(baby);
    }

    public void saveState()
    {
        _states.Push(_babies.Count);
    }

    public void revertState()
    {
        int count = _states.Pop();
        for (int i = _babies.Count - 1; i >= count; i--)
        {
            _babies[i].destroy();
            _babies.RemoveAt(i);
        }
    }
}
