// Stand-in for the native Android dialog plug-in (DialogManager): a yes/no dialog that the host answers.
using System;
using UnityEngine;

public class DialogManager
{
    static DialogManager _instance;
    public static DialogManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DialogManager();
            }
            return _instance;
        }
    }

    // The dialog on screen (null when none) and the callback its answer goes to.
    public static string pendingMessage;
    static Action<bool> _pendingCallback;

    public static bool isShowing { get { return pendingMessage != null; } }

    public void ShowSelectDialog(string message, Action<bool> callback)
    {
        // A second dialog replaces the one showing, as only one native dialog is on screen.
        pendingMessage = message;
        _pendingCallback = callback;
        Debug.Log("[Dialog] " + message + " (yes/no)");
    }

    // The player's tap on yes or no (the host's `answer yes|no`) on the dialog showing.
    public static void Answer(bool yes)
    {
        Action<bool> callback = _pendingCallback;
        Debug.Log("[Dialog] answered " + (yes ? "yes" : "no") + ": " + pendingMessage);
        pendingMessage = null;
        _pendingCallback = null;
        callback(yes);
    }
}
