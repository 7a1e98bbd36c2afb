// Stand-in for Unity 4's engine API: Input (pointer and keys set by the host), KeyCode and Time.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        static Vector3 pointer;
        static bool pointerPressed, down;
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static bool simulateMouseWithTouches = true;
        public static bool multiTouchEnabled = true;

        /// <summary>Host: where the pointer is and whether it is pressed; read by the next frames.</summary>
        public static void SetPointer(Vector3 screenPos, bool pressed)
        {
            pointer = screenPos;
            pointerPressed = pressed;
        }

        /// <summary>Host: a key press, seen by GetKeyDown during the next frame only.</summary>
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        internal static void BeginFrame()
        {
            down = pointerPressed;
            keysDown = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            pointer = Vector3.zero;
            pointerPressed = down = false;
            pendingKeys = new HashSet<KeyCode>();
            keysDown = new HashSet<KeyCode>();
            simulateMouseWithTouches = multiTouchEnabled = true;
        }

        public static Vector3 mousePosition { get { return pointer; } }

        public static bool GetMouseButton(int button) { return button == 0 && down; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Time
    {
        internal static bool inFixedStep;

        /// <summary>Game seconds since the start (the fixed-step time inside FixedUpdate).</summary>
        public static float time { get { return (float)(inFixedStep ? Engine.fixedTime : Engine.time); } }

        /// <summary>Engine.frameTime, or fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; } = 1f / 30f;

        public static float fixedDeltaTime = 0.02f;
    }
}
