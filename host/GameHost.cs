/*
 * Runs the game headless as a command loop: Start resets the engine and every kept static, loads
 * the preloader and plays ten frames. Execute then parses a typed line, checks the quit and
 * native-dialog guards and hands the words to Perform, which fakes input through Input.SetPointer
 * and UICamera.Notify. The objects it acts on are found by name (FindTarget) or by a ray from the
 * event cameras (HitTest). After a few settle frames, two Snapshots taken before and after are
 * compared into a one-line summary of what changed. Show prints the whole screen as text from the
 * same Snapshot, the window stack and, in the game scene, the bubble field read by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does Unity's part for the game: builds the scenes, runs the frames, and turns typed commands
/// into what a player's touches and keys would be. Program.cs and the tests drive the game only
/// through Start and Execute.
/// </summary>
public static class GameHost
{
    /// <summary>Frames played after each command, so that what it started shows.</summary>
    public static int settleFrames = 5;

    /// <summary>Set by the `quit` command, or when the game has quit itself.</summary>
    public static bool quit;

    /// <summary>
    /// A fresh game on that data folder: the engine and the project's kept statics are reset, the
    /// scenes registered and "preloader" loaded and played for a few frames. With `levels` (a
    /// level server's base URL) the level update asks it, at the code's own paths.
    /// </summary>
    public static string Start(string dataDir, string levels = null)
    {
        // Cleared first, so a quit from the previous run does not block this run's commands.
        quit = false;
        Prefabs.Ensure();
        // The previous run's objects go first (their OnDestroy still sees its statics).
        Engine.Reset(dataDir);
        // Done before any scene loads, so every singleton a script sets in Awake belongs to the
        // new run.
        ResetStatics();
        Scenes.RegisterAll();
        Engine.LoadScene("preloader");
        if (levels != null)
        {
            // Read after the preloader has loaded, since the links it rewrites are the ones that
            // scene's GlobalDataKeeper holds.
            GlobalDataKeeper gdk = GlobalDataKeeper.runtime;
            // Each link is rebuilt against the given server base from the link's own absolute
            // path, so the update asks the given server at the paths the game already uses.
            gdk.versionLink = new Uri(new Uri(levels), new Uri(gdk.versionLink).AbsolutePath).ToString();
            gdk.updatesLink = new Uri(new Uri(levels), new Uri(gdk.updatesLink).AbsolutePath).ToString();
        }
        // Ten frames let the preloader's Awake, Start and first Updates run; Frames stops early if
        // the game asks to quit.
        Frames(10);
        return "started (data " + dataDir + "): " + Describe(Snap());
    }

    /// <summary>Performs one command line and returns what it prints.</summary>
    public static string Execute(string commandLine)
    {
        // Splits on spaces and tabs and drops empty words, so "  click  Play   btn " gives the
        // words click, Play and btn.
        string[] a = commandLine.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0)
        {
            return "";
        }
        // Only the command word is lowered; arguments keep their case, so "answer YES" gets the
        // usage text.
        string cmd = a[0].ToLowerInvariant();
        // After a quit only show still works, so the last screen can be inspected.
        if (quit && cmd != "show")
        {
            return "the game has quit";
        }
        if (cmd == "show")
        {
            return Show();
        }
        if (cmd == "help")
        {
            return Help;
        }
        if (cmd == "quit")
        {
            Application.Quit();
            quit = true;
            return "quit";
        }

        // Show, help and quit are handled above, so they pass even while a native dialog waits;
        // every other command except answer and wait is refused until it is answered.
        if (DialogManager.isShowing && cmd != "answer" && cmd != "wait")
        {
            return "a native dialog is showing (\"" + DialogManager.pendingMessage + "\"): answer yes|no";
        }
        // The snapshot and the exception count are taken before the action, so the change line and
        // the error count cover only this command and its settle frames.
        Snapshot before = Snap();
        int errors = Engine.exceptions.Count;
        string result;
        try
        {
            // Num throws FormatException on a bad number; it is caught here and turned into the
            // help text.
            result = Perform(cmd, a);
        }
        catch (FormatException)
        {
            return "bad arguments; " + Help;
        }
        if (result == null)
        {
            return "unknown command '" + a[0] + "'; " + Help;
        }
        // A leading "!" marks a refusal or usage text: it is returned without the "!" and without
        // settle frames or a change line.
        if (result.StartsWith("!"))
        {
            return result.Substring(1);
        }
        // The settle frames let what the command started take effect before the second snapshot.
        Frames(settleFrames);
        // A quit the game asked for during those frames is latched, so later commands are refused.
        if (Engine.quitRequested)
        {
            quit = true;
        }
        string changed = Changes(before, Snap());
        int newErrors = Engine.exceptions.Count - errors;
        if (newErrors > 0)
        {
            changed += "; " + newErrors + " script exception(s), see the log";
        }
        // For example "clicked Win/Play -> scene game; windows: (none)"; an empty result, which no
        // command here returns, gives just the change line.
        return (result.Length > 0 ? result + " -> " : "") + changed;
    }

    const string Help = "commands: click NAME | touch X Y | drag NAME DX DY | key escape | answer yes|no | wait SECONDS | pause | resume | show | quit";

    /// <summary>
    /// A command's action. Returns what it did (a leading "!" when nothing happened and no settle
    /// is needed), or null for an unknown command.
    /// </summary>
    static string Perform(string cmd, string[] a)
    {
        switch (cmd)
        {
            case "click":
                // The remaining words are joined back with single spaces, so names containing
                // spaces can be clicked.
                return a.Length < 2 ? "!usage: click NAME" : Click(string.Join(" ", a, 1, a.Length - 1));
            case "touch":
                return a.Length != 3 ? "!usage: touch X Y" : Touch(Num(a[1]), Num(a[2]));
            case "drag":
                return a.Length != 4 ? "!usage: drag NAME DX DY" : Drag(a[1], Num(a[2]), Num(a[3]));
            case "key":
                // "back" is taken as a synonym for escape, since both map to the same key here.
                if (a.Length != 2 || (a[1].ToLowerInvariant() != "escape" && a[1].ToLowerInvariant() != "back"))
                {
                    return "!usage: key escape";
                }
                // The key is pressed and one frame played so a script reading Input during that
                // frame sees it; the settle frames still follow.
                Input.PressKey(KeyCode.Escape);
                Frames(1);
                return "escape";
            case "answer":
                if (a.Length != 2 || (a[1] != "yes" && a[1] != "no"))
                {
                    return "!usage: answer yes|no";
                }
                if (!DialogManager.isShowing)
                {
                    return "!no dialog is showing";
                }
                // The answer goes to DialogManager; the answered dialog's callback runs there, and
                // the settle frames show its effect.
                DialogManager.Answer(a[1] == "yes");
                return "answered " + a[1];
            case "wait":
                if (a.Length != 2)
                {
                    return "!usage: wait SECONDS";
                }
                // The seconds go to Engine.Run; the usual settle frames are still played
                // afterwards.
                Engine.Run(Num(a[1]));
                return "waited " + a[1] + " s";
            case "pause":
            case "resume":
                // The app leaves or comes back to the screen: Unity tells every active script.
                bool pause = cmd == "pause";
                // The active objects are copied into a list first, because handlers may create or
                // destroy objects while the messages go out.
                foreach (GameObject go in Engine.AllObjects.Where(g => g.activeInHierarchy).ToList())
                {
                    // Pause sends OnApplicationPause(true) and OnApplicationFocus(false); resume
                    // sends the opposite pair. Objects without those handlers are skipped
                    // silently.
                    go.SendMessage("OnApplicationPause", pause, SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnApplicationFocus", !pause, SendMessageOptions.DontRequireReceiver);
                }
                // Gives "paused" or "resumed".
                return cmd + "d";
        }
        return null;
    }

    static float Num(string s)
    {
        // Invariant culture makes "0.5" parse the same under any locale; text that is not a number
        // throws FormatException, which Execute catches.
        return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    static void Frames(int n)
    {
        // Stops as soon as the engine records a quit request, so no frames run after the game has
        // quit.
        for (int i = 0; i < n && !Engine.quitRequested; i++)
        {
            Engine.Frame();
        }
    }

    // ================= input, as UICamera delivers it =================

    /// <summary>A tap on the active object of that name: NGUI's OnClick to it.</summary>
    static string Click(string name)
    {
        GameObject go = FindTarget(name);
        if (go == null)
        {
            return "!no active object named '" + name + "'";
        }
        Collider col = go.GetComponent<Collider>();
        // Only an enabled collider makes an object tappable, as NGUI would deliver taps only to
        // colliders.
        if (col == null || !col.enabled)
        {
            return "!'" + name + "' takes no taps (no collider switched on)";
        }
        if (!UICamera.inputEnabled)
        {
            return "!the interface takes no input now";
        }
        // The pointer is moved to the object's screen point, not held down, so a handler reading
        // the pointer position sees where the tap was.
        Input.SetPointer(ScreenPoint(go), false);
        // Unlike Touch, a click sends only OnClick, with no OnPress before it and no hit test.
        UICamera.Notify(go, "OnClick", null);
        return "clicked " + Path(go);
    }

    /// <summary>
    /// A touch at screen X,Y (pixels, 0,0 at the bottom left): the pointer is held down for a few
    /// frames and released. The object under it (the first collider the touch ray of a UICamera
    /// meets) gets OnPress(true), OnPress(false) and, released on it, OnClick.
    /// </summary>
    static string Touch(float x, float y)
    {
        if (!UICamera.inputEnabled)
        {
            return "!the interface takes no input now";
        }
        Vector3 pos = new Vector3(x, y, 0);
        // The target is chosen before the press, and is null when no collider lies under the
        // point; the press is still shown to Input.
        GameObject target = HitTest(pos);
        Input.SetPointer(pos, true);
        if (target != null)
        {
            UICamera.Notify(target, "OnPress", true);
        }
        // The pointer stays down four frames, so scripts polling Input see a held touch.
        Frames(4);
        Input.SetPointer(pos, false);
        if (target != null)
        {
            UICamera.Notify(target, "OnPress", false);
            // OnClick follows only if the same object is still under the point after release; a
            // press that closed or moved it gives no click.
            if (HitTest(pos) == target)
            {
                UICamera.Notify(target, "OnClick", null);
            }
        }
        return "touched " + (target != null ? Path(target) : "nothing");
    }

    /// <summary>A drag on the named object: OnPress(true), OnDrag(delta), OnPress(false).</summary>
    static string Drag(string name, float dx, float dy)
    {
        GameObject go = FindTarget(name);
        if (go == null)
        {
            return "!no active object named '" + name + "'";
        }
        if (!UICamera.inputEnabled)
        {
            return "!the interface takes no input now";
        }
        // The drag starts at the object's screen point; the whole delta is given in one OnDrag
        // between two frames.
        Vector3 start = ScreenPoint(go);
        Input.SetPointer(start, true);
        UICamera.Notify(go, "OnPress", true);
        Frames(1);
        Input.SetPointer(start + new Vector3(dx, dy, 0), true);
        UICamera.Notify(go, "OnDrag", new Vector2(dx, dy));
        Frames(1);
        Input.SetPointer(start + new Vector3(dx, dy, 0), false);
        UICamera.Notify(go, "OnPress", false);
        return "dragged " + Path(go);
    }

    /// <summary>
    /// The active object of that name (or "parent/name"); among several, the one in the topmost
    /// open window, else one with a collider switched on, else the newest.
    /// </summary>
    static GameObject FindTarget(string name)
    {
        // Every active object whose name and parent names end the given path, in Engine.AllObjects
        // order.
        List<GameObject> found = Engine.AllObjects.Where(g => g.activeInHierarchy && PathEndsWith(g, name)).ToList();
        if (found.Count <= 1)
        {
            return found.FirstOrDefault();
        }
        // OpenWindows runs bottom first, so reversing it asks the topmost window first; the last
        // match under it wins.
        foreach (Transform window in OpenWindows().AsEnumerable().Reverse())
        {
            GameObject inside = found.LastOrDefault(g => IsUnder(g.transform, window));
            if (inside != null)
            {
                return inside;
            }
        }
        GameObject clickable = found.LastOrDefault(g => g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled);
        // With none inside an open window, the last match with an enabled collider wins, else
        // simply the last match.
        return clickable ?? found.Last();
    }

    static bool PathEndsWith(GameObject go, string path)
    {
        // Compares from the last part upward: "Win/Play" needs an object Play whose parent is Win,
        // while ancestors above the path are not checked.
        string[] parts = path.Split('/');
        Transform t = go.transform;
        for (int i = parts.Length - 1; i >= 0; i--)
        {
            if (t == null || t.name != parts[i])
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    static bool IsUnder(Transform t, Transform ancestor)
    {
        for (; t != null; t = t.parent)
        {
            if (t == ancestor)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>UICameras, the interface's first (NGUI asks the camera drawn on top first).</summary>
    static List<Camera> EventCameras()
    {
        int ui = LayerMask.NameToLayer("Interface");
        // OrderBy is stable, so cameras in the Interface layer come first and the rest keep their
        // AllObjects order.
        return Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<UICamera>() != null)
            .Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled)
            .OrderBy(c => c.gameObject.layer == ui ? 0 : 1).ToList();
    }

    /// <summary>Layers of the field's physics, which take no touches.</summary>
    static int NotEventLayers()
    {
        int mask = 0;
        foreach (string l in new[] { "Bubble", "MovingBubble", "Roof", "Falling", "Walls", "FallingDestroyer", "Floor" })
        {
            mask |= 1 << LayerMask.NameToLayer(l);
        }
        return mask;
    }

    /// <summary>
    /// What a touch at that screen point hits: for each UICamera in turn, the nearest switched-on
    /// collider its touch ray meets (the newest among equally near ones).
    /// </summary>
    static GameObject HitTest(Vector3 screenPos)
    {
        // Objects on the field's physics layers are skipped, so a touch reaches the interface and
        // not the bubbles.
        int skip = NotEventLayers();
        foreach (Camera cam in EventCameras())
        {
            Ray ray = cam.ScreenPointToRay(screenPos);
            Collider best = null;
            float bestDist = float.MaxValue;
            foreach (GameObject go in Engine.AllObjects)
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & skip) != 0)
                {
                    continue;
                }
                Collider c = go.GetComponent<Collider>();
                RaycastHit hit;
                // Using "<= best + 1e-4" lets a later object at the same distance replace the
                // earlier one, while bestDist keeps the smaller value: hits at 10.00 then 10.00005
                // pick the second, and bestDist stays 10.00.
                if (c != null && c.enabled && c.Raycast(ray, out hit, Mathf.Infinity) && hit.distance <= bestDist + 1e-4f)
                {
                    best = c;
                    bestDist = Math.Min(bestDist, hit.distance);
                }
            }
            if (best != null)
            {
                // The first camera with any hit decides; cameras after it are not asked.
                return best.gameObject;
            }
        }
        return null;
    }

    /// <summary>Where the object is on the screen, by the camera nearest to it.</summary>
    static Vector3 ScreenPoint(GameObject go)
    {
        Vector3 p = go.transform.position;
        Camera best = null;
        foreach (Camera cam in EventCameras())
        {
            // Squared distances are compared, enough to find the nearest camera without a square
            // root.
            if (best == null || (cam.transform.position - p).sqrMagnitude < (best.transform.position - p).sqrMagnitude)
            {
                best = cam;
            }
        }
        if (best == null)
        {
            // With no event camera the point is the screen's bottom-left corner.
            return Vector3.zero;
        }
        Vector3 s = best.WorldToScreenPoint(p);
        // The depth is dropped, since the pointer is a 2D screen position.
        return new Vector3(s.x, s.y, 0);
    }

    static string Path(GameObject go)
    {
        // Only the parent and the object are named, which is also a path FindTarget accepts.
        return go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
    }

    // ================= state for the change line and show =================

    class Snapshot
    {
        public string scene, dialog;
        public List<string> windows;
        /// <summary>
        /// -1 means unknown: outside the game or before the levels are loaded; Changes and Show
        /// test for it.
        /// </summary>
        public int shots = -1, score = -1, bananas = -1, gems = -1, energy = -1, level = -1;
    }

    static Snapshot Snap()
    {
        Snapshot s = new Snapshot();
        s.scene = Application.loadedLevelName;
        s.windows = OpenWindows().Select(WindowName).ToList();
        s.dialog = DialogManager.pendingMessage;
        GlobalDataKeeper gdk = GlobalDataKeeper.runtime;
        // The player's counters are read only once GlobalDataKeeper exists and its levels are
        // loaded.
        if (gdk != null && gdk.levels != null)
        {
            s.bananas = gdk.bananas;
            s.gems = gdk.gems;
            s.energy = gdk.energy;
            s.level = gdk.selectedLevel != null ? gdk.selectedLevel.num : -1;
        }
        BirdController bird = Find<BirdController>();
        // Shots and score count only in the game scene, so a BirdController left elsewhere is
        // ignored.
        if (bird != null && s.scene == "game")
        {
            s.shots = bird.getCountAvailableBubble();
            s.score = ScoreController.runtime.getScore();
        }
        return s;
    }

    static string Describe(Snapshot s)
    {
        // An empty scene name, before any scene has loaded, is shown as "(none)".
        string text = "scene " + (s.scene == "" ? "(none)" : s.scene);
        if (s.scene == "game" && s.level > 0)
        {
            text += ", level " + s.level;
        }
        if (s.windows.Count > 0)
        {
            text += ", top window " + s.windows.Last();
        }
        if (s.dialog != null)
        {
            text += ", dialog \"" + s.dialog + "\"";
        }
        return text;
    }

    static string Changes(Snapshot a, Snapshot b)
    {
        List<string> parts = new List<string>();
        if (a.scene != b.scene)
        {
            parts.Add("scene " + b.scene);
        }
        // Any change in the stack, even an equal-length one with different windows, prints the
        // whole new stack bottom to top.
        if (!a.windows.SequenceEqual(b.windows))
        {
            parts.Add("windows: " + (b.windows.Count == 0 ? "(none)" : string.Join(" > ", b.windows)));
        }
        if (a.dialog != b.dialog)
        {
            parts.Add(b.dialog == null ? "dialog closed" : "dialog \"" + b.dialog + "\"");
        }
        // The level is reported only when it changes to a known level in the game scene.
        if (b.scene == "game" && a.level != b.level && b.level > 0)
        {
            parts.Add("level " + b.level);
        }
        Num(parts, "shots", a.shots, b.shots);
        Num(parts, "score", a.score, b.score);
        Num(parts, "bananas", a.bananas, b.bananas);
        Num(parts, "gems", a.gems, b.gems);
        Num(parts, "energy", a.energy, b.energy);
        // Reads the static quit flag, already updated by Execute before this comparison.
        if (quit)
        {
            parts.Add("the game quit");
        }
        return parts.Count == 0 ? "no visible change" : string.Join("; ", parts);
    }

    static void Num(List<string> parts, string name, int a, int b)
    {
        // Both known: "bananas 120->100". When the old value was unknown only the new one is
        // printed, "shots 5"; a value that becomes unknown is not reported.
        if (a != b && b >= 0 && a >= 0)
        {
            parts.Add(name + " " + a + "->" + b);
        }
        else if (a != b && b >= 0)
        {
            parts.Add(name + " " + b);
        }
    }

    /// <summary>MenuController's stack, bottom first (an entry of a window gone is "-").</summary>
    static List<Transform> OpenWindows()
    {
        MenuController menu = MenuController.runtime;
        if (menu == null)
        {
            return new List<Transform>();
        }
        // Copied before reversing, so MenuController's own collection is left untouched.
        List<Transform> list = menu.openedWindows.ToList();
        list.Reverse();
        return list;
    }

    static string WindowName(Transform t)
    {
        // A window gone from the scene shows as "-", and "(Clone)" is removed so instantiated
        // windows read like their prefab names.
        return t == null ? "-" : t.name.Replace("(Clone)", "");
    }

    static T Find<T>() where T : Object
    {
        // When several objects of the type exist, this returns just one of them.
        return (T)Object.FindObjectOfType(typeof(T));
    }

    // ================= show =================

    /// <summary>
    /// The screen as text: the scene, the window stack, the player's counters, the visible labels
    /// and sprites (grouped by open window, the rest under "screen"), and in the game the field row
    /// by row as bubble codes, the next bubbles, shots and score.
    /// </summary>
    static string Show()
    {
        StringBuilder sb = new StringBuilder();
        Snapshot s = Snap();
        sb.AppendLine("scene: " + (s.scene == "" ? "(none)" : s.scene));
        sb.AppendLine("windows: " + (s.windows.Count == 0 ? "(none)" : string.Join(" > ", s.windows)));
        if (s.bananas >= 0)
        {
            GlobalDataKeeper gdk = GlobalDataKeeper.runtime;
            sb.AppendLine(string.Format("player: bananas {0}, gems {1}, energy {2}, keys {3}, level to play {4}",
                gdk.bananas, gdk.gems, gdk.energy, gdk.availableKeys, gdk.levelToPlay != null ? gdk.levelToPlay.num : 0));
        }
        // Names of the clips now playing, each listed once however many sources play it.
        List<string> playing = Engine.AllObjects.Select(g => g.GetComponent<AudioSource>())
            .Where(a => a != null && a.isPlaying).Select(a => a.clip.name).Distinct().ToList();
        sb.AppendLine(string.Format("audio: sound {0}, music {1}, playing {2}", SoundController.SoundSwitch ? "on" : "off",
            SoundController.MusicSwitch ? "on" : "off", playing.Count == 0 ? "(nothing)" : string.Join(", ", playing)));
        if (s.dialog != null)
        {
            sb.AppendLine("dialog: \"" + s.dialog + "\" (answer yes|no)");
        }

        // Windows already destroyed are left out, so their widgets fall under their surviving
        // window or under "screen".
        List<Transform> windows = OpenWindows().Where(w => w != null).ToList();
        var groups = new Dictionary<string, List<string>[]>();
        List<string> order = new List<string>();
        foreach (GameObject go in Engine.AllObjects)
        {
            // Bubbles and particles are skipped here; AppendField prints the field as codes
            // instead.
            if (!go.activeInHierarchy || InBubble(go.transform))
            {
                continue;
            }
            UIWidget w = go.GetComponent<UIWidget>();
            if (w != null)
            {
                string entry = WidgetEntry(w);
                if (entry == null)
                {
                    continue;
                }
                // The list runs bottom first, so the last window containing the widget is the
                // topmost one.
                Transform window = windows.LastOrDefault(x => IsUnder(go.transform, x));
                string key = window != null ? WindowName(window) : "screen";
                if (!groups.ContainsKey(key))
                {
                    groups[key] = new[] { new List<string>(), new List<string>() };
                    order.Add(key);
                }
                // Slot 0 gathers labels, printed one per line, and slot 1 gathers sprites and
                // textures, printed wrapped.
                groups[key][w is UILabel ? 0 : 1].Add(entry);
            }
        }
        // "screen" sorts first with -1, then the windows from bottom to top by their place in the
        // stack.
        order = order.OrderBy(k => k == "screen" ? -1 : windows.FindIndex(x => WindowName(x) == k)).ToList();
        foreach (string key in order)
        {
            sb.AppendLine("[" + key + "]");
            foreach (string line in Collapse(groups[key][0]))
            {
                sb.AppendLine("  " + line);
            }
            if (groups[key][1].Count > 0)
            {
                AppendWrapped(sb, "  sprites: ", Collapse(groups[key][1]));
            }
        }

        if (s.scene == "game")
        {
            AppendField(sb);
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// "name: text" of a label, "name=sprite" of a sprite, "name=&lt;picture WxH&gt;" of a texture;
    /// null when not shown.
    /// </summary>
    static string WidgetEntry(UIWidget w)
    {
        // Disabled or invisible widgets are left out.
        if (!w.enabled || !w.isVisible)
        {
            return null;
        }
        // A button's own "sprite" and "label" children go by the button's name.
        string owner = (w.name == "sprite" || w.name == "label") && w.transform.parent != null ? w.transform.parent.name : w.name;
        UILabel label = w as UILabel;
        if (label != null)
        {
            // Line breaks become " / " so each label stays on one printed line; empty labels are
            // left out.
            return string.IsNullOrEmpty(label.text) ? null : owner + ": " + label.text.Replace("\n", " / ");
        }
        UISprite sprite = w as UISprite;
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            return owner + "=" + sprite.spriteName;
        }
        UITexture texture = w as UITexture;
        if (texture != null && texture.mainTexture != null)
        {
            return owner + "=<picture " + texture.mainTexture.width + "x" + texture.mainTexture.height + ">";
        }
        return null;
    }

    static IEnumerable<string> Collapse(List<string> items)
    {
        // Equal entries merge in order of first appearance, so three "star=star_on" entries give
        // "star=star_on (x3)".
        return items.GroupBy(x => x).Select(g => g.Count() > 1 ? g.Key + " (x" + g.Count() + ")" : g.Key);
    }

    static void AppendWrapped(StringBuilder sb, string head, IEnumerable<string> items)
    {
        StringBuilder line = new StringBuilder(head);
        foreach (string item in items)
        {
            // A line wraps before it would pass 110 characters, but its first item is always
            // added, however long; continuation lines are indented by the head's width.
            if (line.Length > head.Length && line.Length + item.Length > 110)
            {
                sb.AppendLine(line.ToString().TrimEnd(',', ' '));
                line = new StringBuilder(new string(' ', head.Length));
            }
            line.Append(item).Append(", ");
        }
        sb.AppendLine(line.ToString().TrimEnd(',', ' '));
    }

    static bool InBubble(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            // An object counts as part of a bubble or particle when it or any ancestor carries one
            // of those components.
            if (t.GetComponent<Bubble>() != null || t.GetComponent<ParticleItem>() != null)
            {
                return true;
            }
        }
        return false;
    }

    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    /// <summary>The field (BubblesGridController's rows, row 0 at the top), queue, shots, score.</summary>
    static void AppendField(StringBuilder sb)
    {
        BubblesGridController grid = Find<BubblesGridController>();
        // The grid keeps its rows in a private field, read here by reflection.
        var rows = grid != null ? (List<List<Bubble>>)typeof(BubblesGridController).GetField("_bubbles", Private).GetValue(grid) : null;
        if (rows == null)
        {
            sb.AppendLine("field: (not built yet)");
        }
        else
        {
            sb.AppendLine("field (" + rows.Count + " rows, row 0 at the top; bubble codes, . empty):");
            for (int i = 0; i < rows.Count; i++)
            {
                // The row number is right-aligned in two places.
                StringBuilder line = new StringBuilder(string.Format("  {0,2}: ", i));
                // Odd rows sit half a bubble to the right.
                if (i % 2 == 1)
                {
                    line.Append("  ");
                }
                foreach (Bubble b in rows[i])
                {
                    // Each cell is four characters wide: a bubble shows its type as a number, for
                    // example "   3", and an empty place "   .". The two-space shift above is half
                    // a cell.
                    line.Append(b == null ? "   ." : string.Format("{0,4}", (int)b.getType()));
                }
                sb.AppendLine(line.ToString());
            }
        }

        GameMainController main = Find<GameMainController>();
        // The queue and its list are private fields, read by reflection like the grid.
        QueueBubbles queue = main != null ? (QueueBubbles)typeof(GameMainController).GetField("_queueBubbles", Private).GetValue(main) : null;
        if (queue != null)
        {
            var q = (List<Bubble>)typeof(QueueBubbles).GetField("_queue", Private).GetValue(queue);
            string[] places = { "lemur", "bird", "box" };
            List<string> next = new List<string>();
            for (int i = 0; i < q.Count; i++)
            {
                // The first three slots are called lemur, bird and box, later ones "#3" and on; an
                // empty slot shows "-".
                next.Add((i < places.Length ? places[i] : "#" + i) + " " + (q[i] != null ? ((int)q[i].getType()).ToString() : "-"));
            }
            sb.AppendLine("next: " + (next.Count == 0 ? "(none)" : string.Join(", ", next)));
        }
        BirdController bird = Find<BirdController>();
        if (bird != null)
        {
            sb.AppendLine("shots: " + bird.getCountAvailableBubble());
        }
        // The score is printed even when the field is not built yet.
        sb.AppendLine("score: " + ScoreController.runtime.getScore());
    }

    // ================= statics kept between runs in one process =================

    const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    static void Static(Type type, string field, object value)
    {
        // The field is looked up whether public or not and set on the type itself, as it is
        // static.
        type.GetField(field, AnyStatic).SetValue(null, value);
    }

    /// <summary>
    /// What the project keeps in statics (singletons set in Awake or made on first use, the flags
    /// carried between scenes, static events), back to a fresh process's values.
    /// </summary>
    static void ResetStatics()
    {
        foreach (Type t in new[]
        {
            typeof(GlobalDataKeeper), typeof(SoundController), typeof(MenuController), typeof(WinMap), typeof(WinGoals),
            typeof(WinRateIt), typeof(WinShop), typeof(WinLevelSelect), typeof(WinVCBank), typeof(IngameBoostPopup),
            typeof(GameObjectStorages), typeof(ParticleStorage), typeof(AtlasesStorage), typeof(PrefabsStorage),
        })
        {
            // The singletons each type keeps in "runtime" are nulled, so the new scenes set their
            // own.
            Static(t, "runtime", null);
        }
        // WinOutOf.runtime is a collection and is emptied in place rather than nulled.
        WinOutOf.runtime.Clear();
        foreach (Type t in new[]
        {
            typeof(ScoreController), typeof(GoalsController), typeof(ParticleCreator), typeof(BabyCreator),
            typeof(ArrowCreator), typeof(ScoreCreator),
        })
        {
            Static(t, "_runtime", null);
        }
        // Pools, the instance and the static events are nulled, so no object or handler from the
        // previous run is reused or called.
        Static(typeof(ParticleCreator), "_particlePool", null);
        Static(typeof(BabyCreator), "_babyPool", null);
        Static(typeof(ScoreCreator), "_scorePool", null);
        Static(typeof(FacebookUtilities), "_instance", null);
        Static(typeof(LemurController), "winActive", null);
        Static(typeof(LemurController), "loseActive", null);
        Static(typeof(LemurController), "loseDeactive", null);
        Static(typeof(BabyCreator), "releasePrisonEvent", null);
        Static(typeof(BoostController), "boostsRefreshed", null);

        // Flags carried between scenes go back to their defaults, so the new run starts as a fresh
        // launch.
        GlobalDataKeeper.selectedIsland = 0;
        GlobalDataKeeper.fromLevel = false;
        GlobalDataKeeper.fromRestart = false;
        GlobalDataKeeper.newLevelOpened = false;
        Static(typeof(pauseButton), "isActive", false);
        WinPause.goalsPlate = null;
        WinMessageLose.curReason = WinMessageLose.reason.doom;
        Static(typeof(WinWin), "_gainedStar", 1);
        Static(typeof(WinWin), "_isLoose", false);
        Static(typeof(WinWin), "_score", 0);
        Static(typeof(WinExtraAmun), "_birdController", null);
        Static(typeof(WinExtraAmun), "_onDone", null);
        WinOutOf.outOfType = WinOutOf.OutOfType.bananas;
        WinOutOf.buyBanannas = null;
        WinOutOf.buyGems = null;
        WinOutOf.offer_count_bananas = 0;
        WinOutOf.offer_count_gems = 0;
        WinOutOf.offer_price_bananas = 0;
        WinOutOf.offer_price_gems = 0;
        WinVCBank.bankType = WinVCBank.BankType.bananas;
        WinGoals.mode = WinGoals.VisualMode.GoalsList;
        UIRootScale.isPopUp = false;
        LastTutorial.curStep = 0;
        Static(typeof(LocalNotificationHandler), "Instance", null);
        Static(typeof(LocalNotificationHandler), "_instancePluginAndroid", null);
        Static(typeof(LocalNotificationHandler), "_lastEnergyGain", -1);
        // A dialog left showing by the previous run is gone with it (without answering it).
        DialogManager.pendingMessage = null;
        // The pending callback is dropped with the message, so a later answer cannot reach the
        // previous run.
        Static(typeof(DialogManager), "_pendingCallback", null);
    }
}
