using System;

/// <summary>
/// Specifies a platform configuration flag.
/// </summary>
[Flags]
public enum CPlatform
{
	/// <summary>
	/// Targets Microsoft Windows
	/// </summary>
	Windows = 1,
	/// <summary>
	/// Targets Linux.
	/// </summary>
	Linux = 2,
	/// <summary>
	/// Targets Mac OSX.
	/// </summary>
	OSX = 4,
	/// <summary>
	/// Targets Windows Store Universal.
	/// </summary>
	WSA = 8,
	/// <summary>
	/// Targets Android.
	/// </summary>
	Android = 16,
	/// <summary>
	/// Targets iOS.
	/// </summary>
	IOS = 32,
	/// <summary>
	/// Targets Windows Phone 8.
	/// </summary>
	WP8 = 64,
	/// <summary>
	/// Targets Nintendo Wii.
	/// </summary>
	Wii = 128,
	/// <summary>
	/// Targets XBox 360.
	/// </summary>
	XBox360 = 256,
	/// <summary>
	/// Targets XBox One.
	/// </summary>
	XBoxOne = 512,
	/// <summary>
	/// Targets PlayStation 3.
	/// </summary>
	PS3 = 1024,
	/// <summary>
	/// Targets PlayStation 4.
	/// </summary>
	PS4 = 2048,
	/// <summary>
	/// Targets PlayStation Vita.
	/// </summary>
	PSP2 = 4096,
	/// <summary>
	/// Targets the WebGL platform.
	/// </summary>
	WebGL = 8192,
}

/// <summary>
/// Specifies what axis the control is on, currently limited to Thumbsticks, DPads, and Triggers.
/// </summary>
public enum CAxis
{
	/// <summary>
	/// Left Thumbstick X-Axis.
	/// </summary>
	LX,
	/// <summary>
	/// Left Thumbstick Y-Axis.
	/// </summary>
	LY,
	/// <summary>
	/// Right Thumbstick X-Axis.
	/// </summary>
	RX,
	/// <summary>
	/// Right Thumbstick Y-Axis.
	/// </summary>
	RY,
	/// <summary>
	/// Left Trigger Pressure Axis.
	/// </summary>
	LT,
	/// <summary>
	/// Right Trigger Pressure Axis.
	/// </summary>
	RT,
	/// <summary>
	/// DPad X-Axis.
	/// </summary>
	DX,
	/// <summary>
	/// DPad Y-Axis.
	/// </summary>
	DY
}

/// <summary>
/// Specifies the sticks of the XBox One controller.
/// </summary>
public enum CStick
{
	/// <summary>
	/// Left Thumbstick.
	/// </summary>
	Left,
	/// <summary>
	/// Right Thumbstick.
	/// </summary>
	Right,
	/// <summary>
	/// DPad.
	/// </summary>
	DPad
}

/// <summary>
/// Specifies the buttons of the XBox One controller.
/// </summary>
public enum CButton
{
	/// <summary>
	/// A Face Button.
	/// </summary>
	A,
	/// <summary>
	/// B Face Button.
	/// </summary>
	B,
	/// <summary>
	/// X Face Button.
	/// </summary>
	X,
	/// <summary>
	/// Y Face Button.
	/// </summary>
	Y,
	/// <summary>
	/// Back Button.
	/// </summary>
	Back,
	/// <summary>
	/// Start Button.
	/// </summary>
	Start,
	/// <summary>
	/// Left Bumper Button.
	/// </summary>
	LB,
	/// <summary>
	/// Right Bumper Button.
	/// </summary>
	RB,
	/// <summary>
	/// Left Thumbstick Button.
	/// </summary>
	LS,
	/// <summary>
	/// Right Thumbstick Button.
	/// </summary>
	RS
}

/// <summary>
/// Specifies the buttons of a PlayStation controller.
/// </summary>
public enum PSButton
{
	/// <summary>
	/// Cross.
	/// </summary>
	Cross,
	/// <summary>
	/// Circle.
	/// </summary>
	Circle,
	/// <summary>
	/// Square.
	/// </summary>
	Square,
	/// <summary>
	/// Triangle.
	/// </summary>
	Triangle,
	/// <summary>
	/// Select Button.
	/// </summary>
	Select,
	/// <summary>
	/// Start Button.
	/// </summary>
	Start,
	/// <summary>
	/// Left 1 Button.
	/// </summary>
	L1,
	/// <summary>
	/// Right 1 Button.
	/// </summary>
	R1,
	/// <summary>
	/// Left 3 Button.
	/// </summary>
	L3,
	/// <summary>
	/// Right 3 Button.
	/// </summary>
	R3
}

/// <summary>
/// Specifies additional player behaviours.
/// </summary>
public enum AnyBehaviour
{
	/// <summary>
	/// Uses the first mapping to evaluate controls.
	/// </summary>
	UseMappingOne,
	/// <summary>
	/// Uses the first controller index to evaluate controls.
	/// </summary>
	UseControllerOne,
	/// <summary>
	/// Checks controls using all mappings and indexes.
	/// </summary>
	CheckAll,
}

/// <summary>
/// Specifies what type of directional action is being performed.
/// </summary>
public enum ActDirs
{
	/// <summary>
	/// Single axis use in one direction only.
	/// </summary>
	Single,
	/// <summary>
	/// Four directions.
	/// </summary>
	FourDirs,
}
/// <summary>
/// Specifies a player index corresponding to a controller index.
/// </summary>
public enum PlayerIndex
{
	/// <summary>
	/// Checks for input on any controller.
	/// </summary>
	Any = 0,
	/// <summary>
	/// Controller one.
	/// </summary>
	One = 1,
	/// <summary>
	/// Controller two.
	/// </summary>
	Two = 2,
	/// <summary>
	/// Controller three.
	/// </summary>
	Three = 3,
	/// <summary>
	/// Controller four.
	/// </summary>
	Four = 4,
	/// <summary>
	/// Controller five.
	/// </summary>
	Five = 5,
	/// <summary>
	/// Controller six.
	/// </summary>
	Six = 6,
	/// <summary>
	/// Controller seven.
	/// </summary>
	Seven = 7,
	/// <summary>
	/// Controller eight.
	/// </summary>
	Eight = 8
}

/// <summary>
/// Specifies a direction.
/// </summary>
public enum Dirs
{
	/// <summary>
	/// Up Direction.
	/// </summary>
	Up,
	/// <summary>
	/// Down Direction.
	/// </summary>
	Down,
	/// <summary>
	/// Left Direction.
	/// </summary>
	Left,
	/// <summary>
	/// Right Direction.
	/// </summary>
	Right,
	/// <summary>
	/// Indicates no direction or null.
	/// </summary>
	None
}
