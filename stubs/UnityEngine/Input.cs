// Stand-in for the Unity engine: Input, a simulated mouse, keyboard, pad and touch screen that the HOST sets.
//
// Host side: Input.mousePosition = ..., Input.SetMouseButton(0, true), Input.SetKey(KeyCode.Escape, true),
// Input.SetAxis("LX", 0.5f), Input.mouseScrollDelta = new Vector2(0, 1), Input.touches = new[] { new Touch { ... } },
// Input.mousePresent = false. Held buttons, keys, axes and touches stay as set until the host changes them;
// mouseScrollDelta is this frame's scroll and goes back to zero at the end of each frame.
// Game side: a button or key is "down" (GetMouseButtonDown, GetKeyDown) in the frame where it is held and was not
// held at the end of the previous frame; "up" the other way round. GetAxis("Mouse X"/"Mouse Y") is the mouse's
// movement since the end of the previous frame, "Mouse ScrollWheel" is mouseScrollDelta.y, any other name is the
// value the host set (0 if none). Pad buttons are keys: KeyCode.JoystickButton0 + n. GetKey(KeyCode.Mouse0..2)
// reads the mouse buttons.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 mousePositionValue = Vector3.zero;
        static Vector3 previousMousePosition = Vector3.zero;
        static HashSet<int> buttons = new HashSet<int>();
        static HashSet<int> previousButtons = new HashSet<int>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchesValue = new Touch[0];

        public static Vector3 mousePosition { get => mousePositionValue; set => mousePositionValue = value; }
        public static Vector2 mouseScrollDelta { get; set; } = Vector2.zero;
        public static bool mousePresent { get; set; } = true;
        public static Touch[] touches { get => touchesValue; set => touchesValue = value ?? new Touch[0]; }

        public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !previousButtons.Contains(button);

        static int MouseButtonOf(KeyCode key) => key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6 ? key - KeyCode.Mouse0 : -1;

        public static bool GetKey(KeyCode key) => MouseButtonOf(key) >= 0 ? GetMouseButton(MouseButtonOf(key)) : keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) =>
            MouseButtonOf(key) >= 0 ? GetMouseButtonDown(MouseButtonOf(key)) : keys.Contains(key) && !previousKeys.Contains(key);

        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return mousePositionValue.x - previousMousePosition.x;
            if (axisName == "Mouse Y") return mousePositionValue.y - previousMousePosition.y;
            if (axisName == "Mouse ScrollWheel") return mouseScrollDelta.y;
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        internal static void EndFrame()
        {
            previousButtons = new HashSet<int>(buttons);
            previousKeys = new HashSet<KeyCode>(keys);
            previousMousePosition = mousePositionValue;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19,
    }
}
