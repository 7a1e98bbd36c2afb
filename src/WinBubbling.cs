using UnityEngine;

/// <summary>
/// The bubbles cover shown while a level or the map loads after a result or pause button. It stays
/// on top of the window stack until the scene goes, so no window below it takes the back key.
/// </summary>
public class WinBubbling : BaseWindow
{
}
