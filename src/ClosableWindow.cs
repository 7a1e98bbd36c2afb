using UnityEngine;

/// <summary>
/// A window that its close button and the back key (while it is on top) close.
/// </summary>
public class ClosableWindow : BaseWindow
{
    protected void close()
    {
        MenuController.runtime.openedWindows.Pop();
        Destroy(gameObject);
    }

    protected virtual void btnCloseClick(BaseButton btn)
    {
        close();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && MenuController.runtime.openedWindows.Peek() == transform)
        {
            btnCloseClick(null);
        }
    }
}
