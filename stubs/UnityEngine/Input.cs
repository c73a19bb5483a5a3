// Stand-in for the Unity engine: Input (keys set by the host), KeyCode, Touch, and immediate-mode GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27,
        Mouse0 = 323
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && s_held.Add(key)) s_down.Add(key);
            if (!down && s_held.Remove(key)) s_up.Add(key);
        }
        internal static void EndFrame() { s_down.Clear(); s_up.Clear(); }
        internal static void Reset() { s_held.Clear(); EndFrame(); }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static void ResetInputAxes() { Reset(); }
    }

    // OnGUI controls: Button answers true once for the label the host pressed with EngineHost.PressGuiButton.
    public static class GUI
    {
        internal static bool Pressed(string label)
        {
            if (!EngineHost.InGui || label == null || label != EngineHost.PressedGuiButton) return false;
            EngineHost.PressGuiButton(null);
            return true;
        }
        public static bool Button(Rect position, string text) { return Pressed(text); }
        public static void Box(Rect position, string text) { }
        public static string TextField(Rect position, string text, int maxLength) { return text; }
    }
}
