// Stand-in for Unity 4's engine API: UnityEngine.Object (Instantiate, Destroy, DontDestroyOnLoad, Find, "null" when destroyed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return id; }

        // ---- Instantiate: copies the whole object tree; references inside the tree point into the copy ----

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            // An Object that is neither a GameObject nor a Component fails this cast with an
            // InvalidCastException here, while Unity also clones assets such as textures.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            if (source.IsPrefabRoot) copy.activeFlag = true;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = placed ? position : source.transform.position;
            copy.transform.rotation = placed ? rotation : source.transform.rotation;

            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.activeFlag = src.activeFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            if ((object)parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(go, nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.children.ToArray())
                if (!child.destroyed) CopyTree(child.gameObject, t, map, pairs);
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>Member-wise copy of a component's fields; references into the copied tree (also in
        /// arrays and List fields) are remapped to the copy. Private fields of other reference types
        /// and delegates keep the copy's own initial value, as Unity does not serialize them.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
            for (Type t = from.GetType(); t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(from);
                    Type ft = f.FieldType;
                    if (ft.IsValueType || ft == typeof(string)) f.SetValue(to, v);
                    else if (v is Object) f.SetValue(to, Remap((Object)v, map));
                    else if (v is Array)
                    {
                        var a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object) a.SetValue(Remap((Object)a.GetValue(i), map), i);
                        f.SetValue(to, a);
                    }
                    else if (v != null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        foreach (object e in (IList)v) list.Add(e is Object ? Remap((Object)e, map) : e);
                        f.SetValue(to, list);
                    }
                    else if (v == null || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) f.SetValue(to, v);
                }
            }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object c;
            return map.TryGetValue(o, out c) ? c : o;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Engine.DoDestroy(obj);
        }

        /// <summary>
        /// A Component argument fails the cast to GameObject here, while Unity applies the call to
        /// that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).transform.root.gameObject.keepOnLoad = true;
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
