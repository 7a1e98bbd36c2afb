/*
 * Holds one tutorial step: its message, the height for the message, whether it waits for a shot or
 * a timer, and a queue of arrow descriptions. Arrows come out in the order they were pushed, and
 * each is taken only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialStep {

    public enum Type { shoot, delay };

    private string _message;
    private float _heightMessage;
    private Type _type;
    private List<ArrowInfo> _arrows = new List<ArrowInfo>();

    public TutorialStep(string message, Type type, float heightMessage)
    {
        _message = message;
        _type = type;
        _heightMessage = heightMessage;
    }

    public void pushArrow(Vector3 position, Vector3 rotation, float indent, float delta)
    {
        var arrow = new ArrowInfo();
        arrow.position = position;
        arrow.rotation = rotation;
        arrow.indent = indent;
        arrow.delta = delta;
        _arrows.Add(arrow);
    }

    public ArrowInfo popArrow()
    {
        // An empty queue returns null, which ends the caller's pop loop.
        if (_arrows.Count == 0)
            return null;
        var arrow = _arrows[0];
        _arrows.RemoveAt(0);
        return arrow;
    }

    public string getMessage()
    {
        return _message;
    }

    public float getHeightMessage()
    {
        return _heightMessage;
    }

    public Type getType()
    {
        return _type;
    }
}

/// <summary>
/// Plain data for one arrow, handed to the arrow creator when the step runs.
/// </summary>
public class ArrowInfo : object
{
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;

    public float indent;
    public float delta;
}
