// Stand-in for Unity 4's engine API: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        /// <summary>World scale (the product of the local scales, rotation not taken into account).</summary>
        public Vector3 lossyScale { get { return (object)parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
            return (object)parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if ((object)parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }

        // ---- hierarchy ----

        /// <summary>Setting the parent keeps the world position, rotation and scale (Unity 4).</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Transform p = IsNull(value) ? null : value;
                if ((object)p == parentT) return;
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                bool was = gameObject.activeInHierarchy;
                if ((object)parentT != null) parentT.children.Remove(this);
                parentT = p;
                if ((object)p != null) p.children.Add(this);
                position = wp;
                rotation = wr;
                if ((object)p != null)
                {
                    Vector3 ps = p.lossyScale;
                    ws = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
                localScl = ws;
                bool now = gameObject.activeInHierarchy;
                if (was != now) Engine.ActiveChanged(gameObject, now);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentT != null) t = t.parentT;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child of that name (inactive ones too).</summary>
        public Transform FindChild(string name)
        {
            // Only direct children's names match here. Unity's Transform also accepts a path such
            // as "arm/hand".
            foreach (Transform c in children)
                if (!c.destroyed && c.name == name) return c;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
