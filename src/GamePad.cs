using UnityEngine;

/// <summary>
/// The pad as M and Actor read it, over the engine's pad input. There is one pad, so the index
/// isn't used.
/// </summary>
public static class GamePad {

	// Axes go by the CAxis name: "DX" and "DY" are the D-pad (up is +y), "LX", "RY" the sticks.
	public static float GetAxis(CAxis axis, PlayerIndex index) { return Input.GetAxis(axis.ToString()); }

	// PSButton n is joystick button n (Cross is JoystickButton0).
	public static bool GetButton(PSButton button, PlayerIndex index) { return Input.GetKey(KeyCode.JoystickButton0 + (int)button); }
}
