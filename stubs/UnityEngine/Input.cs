// Stand-in for the Unity engine (UnityEngine.dll), which does not run here: Input and IMGUI's
// Event, fed by the start program's commands (key, hold, release, mouse, button, axis) instead of
// a keyboard and mouse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps held, down and up key sets and three mouse-button flags. Press, Release and SetButton
    /// change them and queue Events, and FrameEvents hands that queue over once. EndFrame clears
    /// the one-frame sets, then releases tapped keys, which queues their KeyUp for the next frame.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Event> pending = new List<Event>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>The mouse in GUI coordinates (origin top left), as IMGUI's events carry it.</summary>
        internal static Vector2 GuiMouse => new Vector2(mousePosition.x, Screen.height - mousePosition.y);

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); releaseNext.Clear(); axes.Clear(); pending.Clear();
            for (int i = 0; i < 3; i++) buttons[i] = buttonsDown[i] = buttonsUp[i] = false;
        }

        /// <summary>The key goes down this frame and up the next.</summary>
        public static void Tap(KeyCode k) { Press(k); releaseNext.Add(k); }
        public static void Press(KeyCode k)
        {
            if (held.Add(k)) down.Add(k);
            pending.Add(new Event { type = EventType.KeyDown, keyCode = k, character = KeyChar(k) });
        }
        public static void Release(KeyCode k)
        {
            if (held.Remove(k)) up.Add(k);
            pending.Add(new Event { type = EventType.KeyUp, keyCode = k });
        }
        public static void SetMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void SetButton(int n, bool pressed)
        {
            if (buttons[n] == pressed) return;
            buttons[n] = pressed;
            if (pressed) buttonsDown[n] = true; else buttonsUp[n] = true;
            pending.Add(new Event { type = pressed ? EventType.MouseDown : EventType.MouseUp, button = n, mousePosition = GuiMouse });
        }
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static List<Event> FrameEvents()
        {
            var events = pending.ToList();
            pending.Clear();
            return events;
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) buttonsDown[i] = buttonsUp[i] = false;
            foreach (KeyCode k in releaseNext.ToList()) { releaseNext.Remove(k); Release(k); }
        }

        static char KeyChar(KeyCode k)
        {
            int v = (int)k;
            return v >= 32 && v < 127 ? (char)v : '\0';
        }

        public static KeyCode ParseKey(string name)
        {
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && !char.IsLetter(name[0])) return (KeyCode)name[0];
            switch (name.ToLowerInvariant())
            {
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "enter": case "return": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetKey(string k) => GetKey(ParseKey(k));
        public static bool GetKeyDown(string k) => GetKeyDown(ParseKey(k));
        public static bool GetKeyUp(string k) => GetKeyUp(ParseKey(k));
        public static bool anyKey => held.Count > 0 || buttons.Any(b => b);
        public static bool anyKeyDown => down.Count > 0 || buttonsDown.Any(b => b);
        public static bool GetMouseButton(int n) => buttons[n];
        public static bool GetMouseButtonDown(int n) => buttonsDown[n];
        public static bool GetMouseButtonUp(int n) => buttonsUp[n];
        /// <summary>
        /// An axis is the value the player set, or -1/+1 while its negative/positive key is held, as the
        /// project's ProjectSettings/InputManager.txt names them (a line: axis, negative key, positive key).
        /// </summary>
        public static float GetAxis(string name)
        {
            keyAxes = keyAxes ?? (File.Exists("ProjectSettings/InputManager.txt") ? File.ReadAllLines("ProjectSettings/InputManager.txt") : new string[0])
                .Select(l => l.Split(' ')).Where(w => w.Length == 3 && !w[0].StartsWith("#")).ToDictionary(w => w[0], w => new[] { ParseKey(w[1]), ParseKey(w[2]) });
            float k = keyAxes.TryGetValue(name, out KeyCode[] pair) ? (GetKey(pair[1]) ? 1 : 0) - (GetKey(pair[0]) ? 1 : 0) : 0;
            // An axis named nowhere gives 0 here, whereas Unity throws. The value also jumps
            // straight to -1 or +1, without Unity's smoothing.
            return k != 0 ? k : axes.TryGetValue(name, out float v) ? v : 0;
        }
        static Dictionary<string, KeyCode[]> keyAxes;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetButton(string name) => GetAxis(name) != 0;
        /// <summary>
        /// True on every frame the axis is nonzero, whereas Unity's GetButtonDown answers only in
        /// the frame the button goes down.
        /// </summary>
        public static bool GetButtonDown(string name) => GetAxis(name) != 0;
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int button { get; set; }
        public Vector2 mousePosition { get; set; }
        public EventModifiers modifiers { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag;
        /// <summary>
        /// Read from held keys rather than from modifiers, which Unity's shift and control derive
        /// from.
        /// </summary>
        public bool shift => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        public bool control => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        public void Use() { type = EventType.Used; }
    }
}
