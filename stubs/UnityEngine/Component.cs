// Stand-in for Unity 4's engine API: Component and Behaviour (the parts of an object, shortcuts, messages).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }

        public override string name { get { return go.name; } set { go.name = value; } }
        /// <summary>
        /// Read-only in this stub; Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return go.tag; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

        // Unity 4 shortcut properties
        public Camera camera { get { return go.GetComponent<Camera>(); } }
        public Collider collider { get { return go.GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
        public Animation animation { get { return go.GetComponent<Animation>(); } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }
    }
}
