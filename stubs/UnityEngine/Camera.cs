// Stand-in for Unity 4's engine API: an orthographic Camera for screen <-> world, and Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Always orthographic: orthographicSize is half the screen height in world units, the view
    /// centred on the camera's position and looking along its forward (+z unrotated).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        /// <summary>The layers the camera sees (bit per layer).</summary>
        public int cullingMask = -1;

        /// <summary>Enabled cameras on active objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera && !c.destroyed && ((Camera)c).enabled) list.Add((Camera)c);
                return list.ToArray();
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            float k = UnitsPerPixel;
            return t.position + r * new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float k = UnitsPerPixel;
            return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
        }

        /// <summary>A ray from the near plane at that screen point, along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }

    public static class Screen
    {
        public static int width { get { return 768; } }
        public static int height { get { return 1024; } }
    }
}
