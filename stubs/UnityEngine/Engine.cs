// Stand-in for the Unity 4 player loop: the host's handle on the engine (frames, scenes, prefabs) and
// the engine's own bookkeeping (lifecycle messages, coroutines, Invoke, Destroy, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame advances time by exactly this much, and Time.deltaTime is set to it, unlike
        /// Unity, where frame length follows real elapsed time.
        /// </summary>
        public static float frameTime = 1f / 30f;
        public static bool quitRequested;
        public static TextWriter log = Console.Error;
        /// <summary>Exceptions thrown by scripts (logged like Unity does, and kept for tests).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static string pendingLevel;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static bool quitPending, inFrame;
        internal static int frameCount;
        internal static double time, fixedTime;

        class Invocation { public MonoBehaviour owner; public string method; public double due; public bool cancelled; }

        // ================= host API =================

        public static IEnumerable<GameObject> AllObjects
        {
            get { return objects.FindAll(o => !o.destroyed && !o.isPrefab); }
        }

        public static void Reset(string persistentDataPath)
        {
            PlayerPrefs.Flush();
            DestroyAll();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingOps.Clear();
            pendingLevel = null;
            quitPending = quitRequested = false;
            frameCount = 0;
            time = fixedTime = 0;
            Time.deltaTime = frameTime;
            Input.Reset();
            Physics.Reset();
            Random.Reseed();
            Application.openedURLs.Clear();
            exceptions.Clear();
            Application.persistentDataPath = persistentDataPath;
            Application.loadedLevelName = "";
            PlayerPrefs.Reload();
        }

        static void DestroyAll()
        {
            // OnDestroy may make new objects (a singleton's Instance): those go too
            for (int pass = 0; pass < 10 && objects.Exists(o => !o.destroyed && !o.isPrefab); pass++)
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && !go.isPrefab && (object)go.transform.parentT == null) DoDestroy(go);
            Sweep();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Makes the object (and its children) a prefab: kept out of the scene, never awake or
        /// updated; Instantiate of it gives live active copies. Resources.Load(path) returns it.</summary>
        public static void RegisterPrefab(string path, Object prefab)
        {
            GameObject go = prefab as GameObject;
            if ((object)go == null && prefab is Component) go = ((Component)prefab).gameObject;
            if ((object)go != null && !go.isPrefab)
            {
                bool was = go.activeInHierarchy;
                go.isPrefab = true;
                if (was) ActiveChanged(go, false);
                go.activeFlag = true;
                RemoveTree(go.transform);
            }
            prefabs[path] = prefab;
        }

        static void RemoveTree(Transform t)
        {
            objects.Remove(t.gameObject);
            foreach (Transform c in t.children) RemoveTree(c);
        }

        /// <summary>Same as Application.LoadLevel; called between frames it loads at once.</summary>
        public static void LoadScene(string name)
        {
            if (inFrame) Application.LoadLevel(name);
            else PerformLoad(name);
        }

        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            Input.BeginFrame();
            time += frameTime;
            RunStarts();
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-7)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Physics.Step();
                Time.inFixedStep = false;
            }
            Time.deltaTime = frameTime;
            RunStarts();
            ForEachBehaviour("Update");
            RunCoroutines();
            RunInvokes();
            ForEachBehaviour("LateUpdate");
            EndOfFrame();
            inFrame = false;
        }

        public static void Run(float seconds)
        {
            double start = time;
            while (time - start < seconds - 1e-6) Frame();
        }

        // ================= lifecycle =================

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            if (c is Collider) colliders.Add((Collider)c);
        }

        /// <summary>Awake (and OnEnable) of a component whose object is active in the hierarchy.</summary>
        internal static void Awaken(Component c)
        {
            var b = c as MonoBehaviour;
            if ((object)b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledFlag && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                Awaken(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag && !child.destroyed && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if ((object)b == null || b.destroyed) continue;
                StopCoroutines(b);
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag && !child.destroyed) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour c)
        {
            var b = c as MonoBehaviour;
            if ((object)b == null || !b.awoken || b.destroyed || !b.go.activeInHierarchy) return;
            if (b.enabledFlag && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabledFlag && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable");
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || b.destroyed || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started || b.destroyed || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                Call(b, message);
            }
        }

        // ================= destroy =================

        internal static void QueueDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        internal static void DoDestroy(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject) DestroyObject((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component) DestroyComponent((Component)obj);
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            MarkDestroyed(go);
            Transform t = go.transform;
            if ((object)t.parentT != null) t.parentT.children.Remove(t);
        }

        static void MarkDestroyed(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if ((object)b != null && b.awoken && !b.destroyed) Call(b, "OnDestroy");
            }
            go.destroyed = true;
            foreach (Component c in go.components.ToArray()) ForgetComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            var b = c as MonoBehaviour;
            if ((object)b != null)
            {
                StopCoroutines(b);
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
            }
            ForgetComponent(c);
            c.go.components.Remove(c);
        }

        static void ForgetComponent(Component c)
        {
            c.destroyed = true;
            var b = c as MonoBehaviour;
            if ((object)b == null) return;
            StopCoroutines(b);
            CancelInvokes(b, null);
        }

        static void EndOfFrame()
        {
            while (true)
            {
                var due = pendingDestroy.FindAll(p => p.Value <= time + 1e-7);
                if (due.Count == 0) break;
                pendingDestroy.RemoveAll(p => p.Value <= time + 1e-7);
                foreach (var p in due) DoDestroy(p.Key);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                PerformLoad(level);
            }
            if (quitPending)
            {
                quitPending = false;
                Quit();
            }
            Sweep();
        }

        static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed || b.go.isPrefab);
            colliders.RemoveAll(c => c.destroyed || c.go.isPrefab);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.cancelled);
        }

        // ================= levels and quit =================

        internal static AsyncOperation RequestLevel(string name)
        {
            var op = new AsyncOperation();
            pendingLevel = name;
            pendingOps.Add(op);
            return op;
        }

        static void PerformLoad(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && (object)go.transform.parentT == null && !go.keepOnLoad) DoDestroy(go);
            Application.loadedLevelName = name;
            Action build;
            if (scenes.TryGetValue(name, out build)) Guard(build);
            else Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            foreach (AsyncOperation op in pendingOps) op.done = true;
            pendingOps.Clear();
        }

        internal static void RequestQuit()
        {
            // Frame never checks quitRequested, so the host can keep calling Frame after a quit,
            // unlike a built player, which exits.
            quitRequested = true;
            if (inFrame) quitPending = true;
            else Quit();
        }

        /// <summary>As Unity quits: OnApplicationQuit to every script, then every object is destroyed
        /// (OnDisable, OnDestroy) and PlayerPrefs are written.</summary>
        static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.awoken) Call(b, "OnApplicationQuit");
            DestroyAll();
            PlayerPrefs.Flush();
        }

        // ================= messages by reflection =================

        /// <summary>The methods of one name on a type: with no parameter and with one (public or not, most derived first).</summary>
        class Message { public MethodInfo none, one; public Type oneType; }

        static readonly Dictionary<(Type, string), Message> methodCache = new Dictionary<(Type, string), Message>();

        static Message Methods(Type type, string name)
        {
            Message found;
            if (methodCache.TryGetValue((type, name), out found)) return found;
            found = new Message();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && found.none == null) found.none = m;
                    if (ps.Length == 1 && found.one == null) { found.one = m; found.oneType = ps[0].ParameterType; }
                }
            methodCache[(type, name)] = found;
            return found;
        }

        internal static MethodInfo FindMessage(Type type, string name, bool hasArg, object arg)
        {
            Message ms = Methods(type, name);
            if (ms.one != null && hasArg && (arg == null ? !ms.oneType.IsValueType : ms.oneType.IsInstanceOfType(arg))) return ms.one;
            if (ms.none != null) return ms.none;
            if (ms.one != null && !hasArg && !ms.oneType.IsValueType) return ms.one;
            return null;
        }

        /// <summary>Calls a message method if the behaviour has it; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMessage(b.GetType(), name, hasArg, arg);
            if (m == null)
            {
                if (Methods(b.GetType(), name).one != null)
                    Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": wrong parameters.");
                return false;
            }
            object result;
            try
            {
                result = m.Invoke(b, m == Methods(b.GetType(), name).one ? new[] { arg } : null);
            }
            catch (Exception e)
            {
                Report(e);
                return true;
            }
            // Any message that returns an IEnumerator becomes a coroutine here, Update included;
            // Unity allows this only for some messages, such as Start, and rejects it for others,
            // such as Update.
            if (result is IEnumerator && !b.destroyed) b.StartCoroutine((IEnumerator)result);
            return true;
        }

        /// <summary>SendMessage to every MonoBehaviour of an object (enabled or not); true if one had the method.</summary>
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                var b = c as MonoBehaviour;
                if ((object)b != null && !b.destroyed) any |= Call(b, name, arg, arg != null);
            }
            return any;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            exceptions.Add(e);
            log.WriteLine("Exception: " + e);
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y);
            if (y is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)y).seconds;
            c.waitFor = y;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (w is WaitForSeconds) return time + 1e-7 >= c.resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            // Any other yielded value counts as ready, so the coroutine resumes on the next frame
            // after Update; Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at other points
            // in the frame.
            return true;
        }

        static void RunCoroutines()
        {
            bool stepped = true;
            while (stepped)
            {
                stepped = false;
                foreach (Coroutine c in coroutines.ToArray())
                {
                    if (c.done || c.lastFrame >= frameCount || !Ready(c)) continue;
                    Step(c);
                    stepped = true;
                }
            }
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if ((object)c.owner == owner) c.done = true;
        }

        // ================= Invoke =================

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
                if ((object)i.owner == owner && (method == null || i.method == method)) i.cancelled = true;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled || i.due > time + 1e-7) continue;
                if (i.owner.destroyed) { i.cancelled = true; continue; }
                i.cancelled = true;
                if (FindMessage(i.owner.GetType(), i.method, false, null) == null)
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, i.method);
            }
        }
    }
}
