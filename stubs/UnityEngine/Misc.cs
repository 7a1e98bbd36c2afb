// Stand-in for Unity 4's engine API: attributes, small enums and the immediate-mode GUI (the engine never
// calls OnGUI, so no button is ever drawn or pressed).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum SendMessageOptions
    {
        DontRequireReceiver = 1,
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5,
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    public sealed class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
    }

    public sealed class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin();
        public static GUISkin skin { get { return defaultSkin; } }
    }

    public static class GUILayout
    {
        /// <summary>True when the button was clicked this GUI pass: never, as nothing is drawn.</summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
