using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's window stack. OpenWindow instantiates a window's prefab under windowsParent and
/// pushes its Transform on openedWindows; windows pop themselves when they close. In "interface"
/// the map (baseWindow, a scene object) is the bottom of the stack.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController runtime;

    public enum Window
    {
        WinVCBank, WinOutOf, WinGoals, winSettings, winLevelSelect, winShop, WinTutorial,
        WinBoostInfo, WinRateIt, WinBubbling, winWin, winPause, WinLoseMessage, WinExtraAmun
    }

    /// <summary>
    /// One prefab per window, found by name as "prefab_" + the Window value; a scene fills only
    /// the windows it opens.
    /// </summary>
    public GameObject prefab_WinVCBank, prefab_WinOutOf, prefab_WinGoals, prefab_winSettings,
        prefab_winLevelSelect, prefab_winShop, prefab_WinTutorial, prefab_WinBoostInfo,
        prefab_WinRateIt, prefab_WinBubbling, prefab_winWin, prefab_winPause,
        prefab_WinLoseMessage, prefab_WinExtraAmun;

    /// <summary>
    /// Where windows are made (this object when empty), and the scene's own bottom window.
    /// </summary>
    public Transform windowsParent;
    public BaseWindow baseWindow;

    public Stack<Transform> openedWindows = new Stack<Transform>();

    void Awake()
    {
        runtime = this;
    }

    /// <summary>
    /// The base window goes on the stack before the first Update of the scene, where the map's
    /// back-key check first peeks at it.
    /// </summary>
    void Start()
    {
        if (baseWindow != null && !openedWindows.Contains(baseWindow.transform))
            openedWindows.Push(baseWindow.transform);
    }

    /// <summary>
    /// isPopUp is handed to UIRootScale before the window wakes, so its root scales as a pop-up
    /// (the map's windows) or as a full screen (the game's). closeOpened first closes every window
    /// on the stack, as the level result windows replace whatever is shown.
    /// </summary>
    public void OpenWindow(Window window, bool isPopUp = false, bool closeOpened = false)
    {
        GameObject prefab = (GameObject)typeof(MenuController).GetField("prefab_" + window).GetValue(this);
        if (closeOpened)
            closeOpenedWindows();

        UIRootScale.isPopUp = isPopUp;
        GameObject go = NGUITools.AddChild((windowsParent != null ? windowsParent : transform).gameObject, prefab);
        go.name = prefab.name;
        openedWindows.Push(go.transform);
    }

    /// <summary>
    /// True when the window is the top of the stack; a null or destroyed window never is.
    /// </summary>
    public bool isPeek(BaseWindow window)
    {
        return window != null && openedWindows.Count > 0 && openedWindows.Peek() == window.transform;
    }

    /// <summary>
    /// Closes every window on the stack and the wheel's boost pop-up, when the game ends or the
    /// field scrolls for a sneak peek.
    /// </summary>
    public void CloseAllGameScenePopUp()
    {
        closeOpenedWindows();
        if (IngameBoostPopup.runtime != null)
            IngameBoostPopup.runtime.ClosePopUp();
    }

    private void closeOpenedWindows()
    {
        // The scene's base window stays.
        while (openedWindows.Count > 0 && (baseWindow == null || openedWindows.Peek() != baseWindow.transform))
        {
            Transform window = openedWindows.Pop();
            // Entries of windows that destroyed themselves without popping are dropped too.
            if (window != null)
                Destroy(window.gameObject);
        }
    }
}
