/*
 * Opens the pause window on click or on Escape, but only while the shared static flag set by
 * setActive is true.
 */
using UnityEngine;

public class pauseButton :MonoBehaviour
{
    static bool isActive = false;
	void OnClick()
	{
        if (isActive)
        {
            SoundController.SoundPlay("menu_button");
            MenuController.runtime.OpenWindow(MenuController.Window.winPause);
        }
	}

    void OnDestroy()
    {
        // Clears the shared flag, so after this button is destroyed, pausing stays off until
        // setActive(true) is called again.
        isActive = false;
    }

    protected void Update()
    {
        if (isActive && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape pauses only when no window is open or the top of the open windows is null.
            if (MenuController.runtime.openedWindows.Count == 0 || MenuController.runtime.openedWindows.Peek() == null)
            {
                OnClick();
            }
        }
    }

    public static void setActive(bool newActive)
    {
        isActive = newActive;
    }
}
