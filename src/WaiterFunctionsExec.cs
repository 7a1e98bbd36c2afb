/*
 * Waits for a fixed number of string-named tasks and runs a final Action once every added task has
 * been removed again. Callers add the expected names first, then delete each as it finishes.
 * Misuse is only logged, and the add or delete still goes ahead.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WaiterFunctionsExec
{
    private const string TAG = "WaiterFunctionsExec: ";
    private List<String> functions = new List<String>();
    private Action _finalFunction;
    /// <summary>
    /// Adds still expected; each add lowers it, even below zero.
    /// </summary>
    private int _count;

    /// <summary>
    /// Refers to the object until completion, then null, so later calls log an error.
    /// </summary>
    private WaiterFunctionsExec _instance;

    public WaiterFunctionsExec(Action finalFunction, int count)
    {
        _finalFunction = finalFunction;
        _count = count;
        _instance = this;
    }

    public void addFunction(String newFunction)
    {
        if (_instance == null)
        {
            Debug.LogError(TAG + "ERROR instance");
        }

        if (_count == 0)
        {
            Debug.LogError(TAG + "Try Adding extra function");
        }
        _count--;
        functions.Add(newFunction);
    }

    public void deleteFunction(String remFunction)
    {
        if (_instance == null)
        {
            Debug.LogError(TAG + "ERROR instance");
        }

        if (_count != 0)
        {
            Debug.LogError(TAG + "Try Removing function, but not added all function now");
        }

        if (!functions.Contains(remFunction))
        {
            Debug.LogError(TAG + "Function not found");
        }
        functions.Remove(remFunction);

        // Completion depends only on the list being empty, not on _count.
        if (functions.Count == 0)
        {
            _instance = null;
            _finalFunction();
        }
    }
}
