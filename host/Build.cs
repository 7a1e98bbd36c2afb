using UnityEngine;

/// <summary>
/// Short helpers for the scene builders: objects, widgets, buttons and colliders. A root made here
/// starts inactive, so that nothing wakes before the builder has set the inspector fields; the
/// builder activates it at the end (Unity wakes a loaded scene after it is complete).
/// </summary>
public static class Build
{
    public static int Layer(string name)
    {
        return LayerMask.NameToLayer(name);
    }

    /// <summary>An empty object; without a parent it is an inactive root.</summary>
    public static GameObject Obj(string name, Transform parent, Vector3 localPos = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
        }
        else
        {
            go.transform.parent = parent;
            go.layer = parent.gameObject.layer;
        }
        go.transform.localPosition = localPos;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>A child object carrying one component, returned.</summary>
    public static T Add<T>(string name, Transform parent, Vector3 localPos = default(Vector3)) where T : Component
    {
        return Obj(name, parent, localPos).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, string text = "", Vector3 localPos = default(Vector3))
    {
        UILabel label = Add<UILabel>(name, parent, localPos);
        label.text = text;
        label.transform.localScale = new Vector3(30, 30, 1);
        return label;
    }

    public static UISprite Sprite(string name, Transform parent, string spriteName, Vector3 localPos = default(Vector3), float w = 0, float h = 0)
    {
        UISprite sprite = Add<UISprite>(name, parent, localPos);
        sprite.spriteName = spriteName;
        if (w > 0 && h > 0)
        {
            sprite.transform.localScale = new Vector3(w, h, 1);
        }
        return sprite;
    }

    public static UITexture Texture(string name, Transform parent, Texture texture, Vector3 localPos = default(Vector3))
    {
        UITexture t = Add<UITexture>(name, parent, localPos);
        t.mainTexture = texture;
        return t;
    }

    /// <summary>A box collider of that size (in the object's local units).</summary>
    public static BoxCollider Box(GameObject go, Vector3 size, bool enabled = true)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        box.enabled = enabled;
        return box;
    }

    /// <summary>
    /// A BaseButton (which a BaseWindow above it dispatches as "&lt;name before _&gt;Click"): its
    /// sprite first, then a label when it has a caption, and a collider to take the taps.
    /// </summary>
    public static BaseButton Button(string name, Transform parent, string spriteName, string caption = null, Vector3 localPos = default(Vector3), float w = 120, float h = 60)
    {
        GameObject go = Obj(name, parent, localPos);
        UISprite sprite = Sprite("sprite", go.transform, spriteName, Vector3.zero, w, h);
        UILabel label = caption != null ? Label("label", go.transform, caption) : null;
        Box(go, new Vector3(w, h, 1));
        BaseButton btn = go.AddComponent<BaseButton>();
        btn.enabledSpriteName = spriteName;
        btn.pressedSpriteName = spriteName;
        btn.disabledSpriteName = spriteName;
        btn.sprite = sprite;
        btn.label = label;
        return btn;
    }

    /// <summary>
    /// A button whose tap NGUI's UIButtonMessage turns into target.SendMessage(functionName): how
    /// the scene reached the handlers that no BaseWindow name reaches.
    /// </summary>
    public static UIButtonMessage MsgButton(string name, Transform parent, GameObject target, string functionName, string spriteName, Vector3 localPos = default(Vector3), float w = 120, float h = 60)
    {
        GameObject go = Obj(name, parent, localPos);
        Sprite("sprite", go.transform, spriteName, Vector3.zero, w, h);
        Box(go, new Vector3(w, h, 1));
        UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
        msg.target = target;
        msg.functionName = functionName;
        return msg;
    }

    /// <summary>Sets a field the inspector would set that the script keeps private.</summary>
    public static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }

    /// <summary>Turns an inactive root built here into a prefab (kept out of the scene).</summary>
    public static GameObject Prefab(GameObject root, string path = null)
    {
        Engine.RegisterPrefab(path ?? ("Host/" + root.name), root);
        return root;
    }
}
