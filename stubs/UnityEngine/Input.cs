// Stand-in for the Unity engine: Input, a simulated mouse, keyboard, pad and touch screen that the HOST sets.
//
// Host side: Input.mousePosition = ..., Input.SetMouseButton(0, true), Input.SetKey(KeyCode.Escape, true),
// Input.SetAxis("LX", 0.5f), Input.mouseScrollDelta = new Vector2(0, 1), Input.touches = new[] { new Touch { ... } },
// Input.mousePresent = false. Held buttons, keys, axes and touches stay as set until the host changes them;
// mouseScrollDelta is this frame's scroll and goes back to zero at the end of each frame.
// Game side: a key is "down" (GetKeyDown) in the frame where it is held and was not held at the end of the previous
// frame. GetAxis("Mouse X"/"Mouse Y") is the mouse's movement since the end of the
// previous frame, any other name is the value the host set (0 if none). Pad buttons are keys:
// KeyCode.JoystickButton0 + n.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 mousePositionValue = Vector3.zero;
        static Vector3 previousMousePosition = Vector3.zero;
        static HashSet<int> buttons = new HashSet<int>();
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

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !previousKeys.Contains(key);

        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X") return mousePositionValue.x - previousMousePosition.x;
            if (axisName == "Mouse Y") return mousePositionValue.y - previousMousePosition.y;
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        internal static void EndFrame()
        {
            previousKeys = new HashSet<KeyCode>(keys);
            previousMousePosition = mousePositionValue;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    // The keys the game reads, with Unity's numbers.
    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51,
        L = 108, T = 116, U = 117,
        F5 = 286, F6 = 287, F7 = 288,
        JoystickButton0 = 330,
    }
}
