// Stand-in for NGUI's UICamera: marks the camera that sees the user interface. It does not read
// Input: the host delivers touches to objects through UICamera.Notify, as NGUI would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static List<UICamera> mList = new List<UICamera>();

    public bool useMouse = true;
    public bool useTouch = true;

    /// <summary>The Camera of the first live UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in mList)
                if (c != null) return c.GetComponent<Camera>();
            return null;
        }
    }

    /// <summary>False while every live UICamera has both touch and mouse switched off.</summary>
    public static bool inputEnabled
    {
        get
        {
            bool any = false;
            foreach (UICamera c in mList)
            {
                if (c == null) continue;
                any = true;
                if (c.useTouch || c.useMouse) return true;
            }
            return !any;
        }
    }

    /// <summary>Sends an input event (OnClick, OnPress(bool), OnDrag(Vector2)...) to an object.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    void Awake()
    {
        mList.Add(this);
    }

    void OnDestroy()
    {
        mList.Remove(this);
    }
}
