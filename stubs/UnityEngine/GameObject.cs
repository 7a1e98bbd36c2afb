// Stand-in for Unity 4's engine API: GameObject (components, activation, layer/tag, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isPrefab;
        internal bool keepOnLoad;
        readonly Transform trans;

        /// <summary>
        /// Any int is kept here, while Unity's layer setter refuses a value outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be assigned here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            trans = new Transform();
            Engine.Attach(this, trans);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return trans; } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trans; (object)t != null; t = t.parentT)
                {
                    GameObject g = t.gameObject;
                    if (!g.activeFlag || g.isPrefab || g.destroyed) return false;
                }
                return true;
            }
        }

        /// <summary>activeSelf of this object and all its parents (a prefab's own hierarchy counts too).</summary>
        bool ActiveChain
        {
            get
            {
                for (Transform t = trans; (object)t != null; t = t.parentT)
                    if (!t.gameObject.activeFlag || t.gameObject.destroyed) return false;
                return true;
            }
        }

        internal bool IsPrefabRoot { get { return isPrefab && (object)trans.parentT == null; } }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Attach(this, c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(trans, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject g = t.gameObject;
            if (!includeInactive && !g.ActiveChain) return;
            foreach (Component c in g.components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            foreach (Transform child in t.children.ToArray())
                if (!child.destroyed) CollectInChildren(child, includeInactive, list);
        }

        /// <summary>Unity 4 shortcut: the Animation component.</summary>
        public Animation animation { get { return GetComponent<Animation>(); } }

        // ---- messages ----

        /// <summary>Calls the method on every MonoBehaviour of this object (enabled or not, private too;
        /// none when the object is inactive).</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so no error is ever reported when no method takes
            // the message; Unity with RequireReceiver reports one.
            if (activeInHierarchy) Engine.SendToObject(this, methodName, value);
        }

        // ---- find ----

        /// <summary>An active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // A name containing "/" is compared whole here, while Unity's Find treats it as a path
            // through the hierarchy.
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
