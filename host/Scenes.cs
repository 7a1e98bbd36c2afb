using UnityEngine;
using static Build;

/// <summary>
/// What every scene has: a camera with NGUI's UICamera, and an interface root (UIRoot, its panel
/// and the project's UIRootScale) that shows 1024 interface pixels over the screen's height.
/// </summary>
public static class Scenes
{
    /// <summary>Interface pixels in one world unit.</summary>
    public const float PixelsPerUnit = 64f;

    /// <summary>
    /// An orthographic camera with its UICamera. It sits on the plane of the interface (the aiming
    /// rays start there) and sees from 30 units before it (NGUI cameras have a negative near plane), so that its touch rays start in front
    /// of every collider.
    /// </summary>
    public static Camera MakeCamera(string name, Vector3 worldPos, int layer)
    {
        GameObject go = Obj(name, null, worldPos);
        go.layer = layer;
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = Screen.height / 2f / PixelsPerUnit;
        cam.nearClipPlane = -30f;
        go.AddComponent<UICamera>();
        return cam;
    }

    /// <summary>An interface root at that world position (pixels scaled to world units).</summary>
    public static Transform MakeRoot(string name, Vector3 worldPos, int layer)
    {
        GameObject go = Obj(name, null, worldPos);
        go.layer = layer;
        go.transform.localScale = Vector3.one / PixelsPerUnit;
        go.AddComponent<UIRoot>();
        go.AddComponent<UIPanel>();
        go.AddComponent<UIRootScale>();
        return go.transform;
    }

    /// <summary>The particle prefabs (ParticleStorage wakes the particle pool with them).</summary>
    public static ParticleStorage Particles(Transform parent)
    {
        GameObject go = Obj("ParticleStorage", parent);
        ParticleStorage s = go.AddComponent<ParticleStorage>();
        s.DestroyBubble = Prefabs.DestroyBubble;
        s.DestroyIce = Prefabs.DestroyIce;
        s.DestroyTnt = Prefabs.DestroyTnt;
        s.DestroyLightning = Prefabs.DestroyLightning;
        s.DestroyStoneBreaker = Prefabs.DestroyStoneBreaker;
        s.IdleIce = Prefabs.IdleIce;
        s.IdleBats = Prefabs.IdleBats;
        s.IdlePrison = Prefabs.IdlePrison;
        s.IdleDoom = Prefabs.IdleDoom;
        s.Hit = Prefabs.Hit;
        return s;
    }

    /// <summary>MenuController with every window prefab; windows open under its object.</summary>
    public static MenuController Menu(Transform parent, Vector3 localPos, BaseWindow baseWindow)
    {
        GameObject go = Obj("Windows", parent, localPos);
        MenuController menu = go.AddComponent<MenuController>();
        foreach (var kv in WindowPrefabs.All)
        {
            typeof(MenuController).GetField("prefab_" + kv.Key).SetValue(menu, kv.Value);
        }
        menu.windowsParent = go.transform;
        menu.baseWindow = baseWindow;
        return menu;
    }

    /// <summary>Wakes the built roots in order, as a loaded scene wakes.</summary>
    public static void Activate(params Component[] roots)
    {
        foreach (Component r in roots)
        {
            r.gameObject.SetActive(true);
        }
    }

    public static void RegisterAll()
    {
        Engine.RegisterScene("preloader", PreloaderScene.Make);
        Engine.RegisterScene("interface", InterfaceScene.Make);
        Engine.RegisterScene("game", GameScene.Make);
    }
}

/// <summary>
/// "preloader": the kept GlobalDataKeeper and SoundController (with the game's clips), the local
/// notifications, the particles (ParticleReferantial reads them when GlobalDataKeeper moves on), a
/// UICamera and the "Anchor" the loading panel goes under.
/// </summary>
public static class PreloaderScene
{
    public static void Make()
    {
        int layer = Layer("Interface");
        Camera cam = Scenes.MakeCamera("Camera", Vector3.zero, layer);
        Transform root = Scenes.MakeRoot("UI Root", Vector3.zero, layer);
        Obj("Anchor", root);
        Sprite("splash", root, "splash", new Vector3(0, 0, 10), 768, 1024);
        Scenes.Particles(root);

        GameObject sound = Obj("SoundController", null);
        SoundController sc = sound.AddComponent<SoundController>();
        sc.music = Prefabs.Music;
        sc.sound = Prefabs.Sounds;

        GameObject notifications = Obj("LocalNotificationHandler", null);
        notifications.AddComponent<PushNotificationsAndroid>();
        notifications.AddComponent<LocalNotificationHandler>();

        GameObject keeper = Obj("GlobalDataKeeper", null);
        GlobalDataKeeper gdk = keeper.AddComponent<GlobalDataKeeper>();
        gdk.panel_loading = Prefabs.LoadingPanel;

        Scenes.Activate(cam, root, sound.transform, notifications.transform, keeper.transform);
    }
}
