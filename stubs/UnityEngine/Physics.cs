// Stand-in for Unity 4's engine API: plain trigger physics (sphere and box colliders overlap-tested each
// fixed step, OnTriggerEnter when one side has a Rigidbody; gravity moves bodies that are not kinematic),
// raycasts, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        /// <summary>
        /// isTrigger is never read: Step treats every collider as a trigger, while Unity sends
        /// OnTriggerEnter only when one collider of the pair is a trigger and otherwise resolves a
        /// solid collision.
        /// </summary>
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parentT)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (!IsNull(rb)) return rb;
                }
                return null;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!InPhysics) return false;
            return Shape.Cast(this, ray, maxDistance, ref hitInfo);
        }

        internal bool InPhysics { get { return !destroyed && enabledFlag && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    /// <summary>Unity's 2D box collider: the scripts only hold one; the 3D physics here ignores it.</summary>
    public class BoxCollider2D : Behaviour { }

    /// <summary>Marks an object as a body for trigger messages; the only dynamics is plain gravity.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        internal Vector3 velocity;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        internal Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        static HashSet<long> contacts = new HashSet<long>();

        internal static void Reset() { contacts = new HashSet<long>(); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (!c.InPhysics || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                var h = new RaycastHit();
                if (Shape.Cast(c, ray, distance, ref h) && (!any || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    any = true;
                }
            }
            return any;
        }

        /// <summary>One physics step: OnTriggerEnter(other) to both objects of each pair of colliders that
        /// begin to overlap, when at least one of them has a Rigidbody.</summary>
        internal static void Step()
        {
            // Gravity (Unity's default, 9.81 down) moves the bodies that fall: useGravity and not kinematic;
            // a kinematic body is at rest.
            foreach (GameObject go in Engine.AllObjects)
            {
                Rigidbody rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
                if (!Object.IsNull(rb) && rb.isKinematic) rb.velocity = Vector3.zero;
                if (Object.IsNull(rb) || !rb.useGravity || rb.isKinematic) continue;
                rb.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
                // Falling bodies pass through every collider here, as nothing stops them, while
                // Unity halts a body at non-trigger colliders; gravity is also fixed, with no
                // Physics.gravity to change.
                go.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            var live = new List<Shape>();
            foreach (Collider c in Engine.colliders.ToArray())
                if (c.InPhysics && (c is SphereCollider || c is BoxCollider)) live.Add(new Shape(c));
            var now = new HashSet<long>();
            var enters = new List<KeyValuePair<Shape, Shape>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = 0; j < live.Count; j++)
                {
                    Shape a = live[i], b = live[j];
                    // Only pairs that begin to overlap in this step are reported, so OnTriggerStay
                    // and OnTriggerExit, which Unity also sends, never arrive.
                    if (a.body == null || j == i || (b.body != null && j < i) || !Shape.Overlap(a, b)) continue;
                    long key = Math.Min(a.col.id, b.col.id) * (1L << 32) + Math.Max(a.col.id, b.col.id);
                    now.Add(key);
                    if (!contacts.Contains(key)) enters.Add(new KeyValuePair<Shape, Shape>(a, b));
                }
            contacts = now;
            foreach (var e in enters)
            {
                Notify(e.Key, e.Value.col);
                Notify(e.Value, e.Key.col);
            }
        }

        static void Notify(Shape s, Collider other)
        {
            if (!s.col.InPhysics || !other.InPhysics) return;
            Engine.SendToObject(s.col.gameObject, "OnTriggerEnter", other);
            if (s.body != null && s.body.gameObject != s.col.gameObject && s.body.gameObject.activeInHierarchy)
                Engine.SendToObject(s.body.gameObject, "OnTriggerEnter", other);
        }
    }

    /// <summary>A collider in world space: a sphere or an oriented box.</summary>
    internal class Shape
    {
        public Collider col;
        public Rigidbody body;
        public bool sphere;
        public Vector3 center, half;
        public float radius;
        public Vector3[] axes;

        public Shape(Collider c)
        {
            col = c;
            body = c.attachedRigidbody;
            Transform t = c.transform;
            Vector3 s = t.lossyScale;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            var sc = c as SphereCollider;
            if (sc != null)
            {
                sphere = true;
                center = t.TransformPoint(sc.center);
                radius = sc.radius * Math.Max(s.x, Math.Max(s.y, s.z));
            }
            else
            {
                var bc = (BoxCollider)c;
                center = t.TransformPoint(bc.center);
                half = Vector3.Scale(bc.size, s) * 0.5f;
                Quaternion r = t.rotation;
                axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            }
        }

        Vector3 ToLocal(Vector3 p)
        {
            Vector3 d = p - center;
            return new Vector3(Vector3.Dot(d, axes[0]), Vector3.Dot(d, axes[1]), Vector3.Dot(d, axes[2]));
        }

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.sphere && b.sphere) return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
            if (!a.sphere && !b.sphere) return BoxBox(a, b);
            Shape s = a.sphere ? a : b, box = a.sphere ? b : a;
            Vector3 p = box.ToLocal(s.center);
            Vector3 q = new Vector3(Mathf.Clamp(p.x, -box.half.x, box.half.x), Mathf.Clamp(p.y, -box.half.y, box.half.y), Mathf.Clamp(p.z, -box.half.z, box.half.z));
            return (p - q).sqrMagnitude <= s.radius * s.radius;
        }

        static bool BoxBox(Shape a, Shape b)
        {
            var tests = new List<Vector3>(a.axes);
            tests.AddRange(b.axes);
            foreach (Vector3 u in a.axes)
                foreach (Vector3 v in b.axes)
                {
                    Vector3 w = Vector3.Cross(u, v);
                    if (w.sqrMagnitude > 1e-10f) tests.Add(w);
                }
            Vector3 d = b.center - a.center;
            foreach (Vector3 axis in tests)
                if (Math.Abs(Vector3.Dot(d, axis)) > a.Extent(axis) + b.Extent(axis)) return false;
            return true;
        }

        float Extent(Vector3 axis)
        {
            return half.x * Math.Abs(Vector3.Dot(axes[0], axis)) + half.y * Math.Abs(Vector3.Dot(axes[1], axis)) + half.z * Math.Abs(Vector3.Dot(axes[2], axis));
        }

        /// <summary>Ray against one collider; a ray that starts inside it does not hit (like Unity).</summary>
        public static bool Cast(Collider c, Ray ray, float maxDistance, ref RaycastHit hit)
        {
            if (!(c is SphereCollider || c is BoxCollider)) return false;
            var s = new Shape(c);
            float dist;
            if (s.sphere)
            {
                Vector3 m = ray.origin - s.center;
                float bq = Vector3.Dot(m, ray.direction), cq = m.sqrMagnitude - s.radius * s.radius;
                float disc = bq * bq - cq;
                if (cq <= 0f || bq > 0f || disc < 0f) return false;
                dist = -bq - (float)Math.Sqrt(disc);
            }
            else
            {
                Vector3 o = s.ToLocal(ray.origin);
                Vector3 dir = new Vector3(Vector3.Dot(ray.direction, s.axes[0]), Vector3.Dot(ray.direction, s.axes[1]), Vector3.Dot(ray.direction, s.axes[2]));
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float oi = o[i], di = dir[i], h = s.half[i];
                    if (Math.Abs(di) < 1e-12f)
                    {
                        if (oi < -h || oi > h) return false;
                        continue;
                    }
                    float t1 = (-h - oi) / di, t2 = (h - oi) / di;
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return false;
                }
                if (axis < 0 || tmin < 0f) return false;
                dist = tmin;
            }
            if (dist > maxDistance) return false;
            hit.distance = dist;
            return true;
        }
    }

    /// <summary>The project's layers: Unity's built-in ones and the user layers from 8 on.</summary>
    public static class LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
            string[] user = { "Interface", "Bubble", "MovingBubble", "Roof", "Falling", "Walls", "FallingDestroyer", "Floor" };
            for (int i = 0; i < user.Length; i++) names[8 + i] = user[i];
        }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
