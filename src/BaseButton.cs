using System;
using UnityEngine;

/// <summary>
/// Every button of the interface: NGUI's OnClick raises event_buttonClick (BaseWindow turns it into
/// a "&lt;name before _&gt;Click" call) while the button is enabled, and the sprite follows the
/// enabled, pressed and disabled sprite names.
/// </summary>
public class BaseButton : MonoBehaviour
{
    public event Action<BaseButton> event_buttonClick;

    public string enabledSpriteName;
    public string pressedSpriteName;
    public string disabledSpriteName;

    /// <summary>
    /// Left empty in the inspector, they are the first label and sprite on the button or its
    /// children.
    /// </summary>
    public UILabel label;
    public UISprite sprite;

    void Awake()
    {
        if (label == null)
            label = GetComponentInChildren<UILabel>();
        if (sprite == null)
            sprite = GetComponentInChildren<UISprite>();
    }

    /// <summary>
    /// A disabled button shows its disabled sprite when it has one, else the enabled one; an empty
    /// name leaves the sprite as it is.
    /// </summary>
    public void ApplySprite()
    {
        string shown = enabled || string.IsNullOrEmpty(disabledSpriteName) ? enabledSpriteName : disabledSpriteName;
        if (!string.IsNullOrEmpty(shown))
            sprite.spriteName = shown;
    }

    public void setSprite(string spriteName)
    {
        enabledSpriteName = spriteName;
        pressedSpriteName = spriteName;
        disabledSpriteName = spriteName;
        ApplySprite();
    }

    void OnPress(bool isDown)
    {
        if (!enabled)
            return;
        if (isDown && !string.IsNullOrEmpty(pressedSpriteName))
            sprite.spriteName = pressedSpriteName;
        else
            ApplySprite();
    }

    void OnClick()
    {
        // The engine delivers messages to disabled components too, and a switched-off collider
        // takes no touches.
        if (!enabled || (collider != null && !collider.enabled))
            return;
        SoundController.SoundPlay("menu_button");
        if (event_buttonClick != null)
            event_buttonClick(this);
    }
}
