using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the host's part for a short session and prints what happened.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Play.StartGame();
		Console.WriteLine("== first start done: initialized " + M.initialized + ", in " + SceneManager.GetActiveScene().name);

		Play.Click(Play.ScreenOf(new Vector3(-8f, 5f, 0f)));
		Play.Until(() => !M.player.isWalking);
		Console.WriteLine("== walked to " + M.player.transform.position);

		Play.Click(Play.ScreenOf(new Vector3(7f, 7f, 0f)));
		Play.Until(() => M.clickedAction == "walkto" && !M.player.isWalking && M.triggerTimer <= -2);
		Console.WriteLine("== clicked the door: " + M.clickedAction + " at " + M.player.transform.position);

		Play.Drag(Play.ScreenOf(M.self.eye), Play.ScreenOf(new Vector3(7f, 7f, 0f)));
		Play.Frames(10);
		Console.WriteLine("== dropped a verb on the door: " + M.clickedAction);

		// A room's script, as it would queue it.
		M.QAdd("sayblocked", M.player.transform, "Hello there.", null, null);
		M.QAdd(ScriptCommands.walktoblocked, M.player.transform, new Vector3(7f, -7f, 0f));
		M.QAdd(ScriptCommands.addinvlast, "Item_Bottle1", null);
		M.QAdd(ScriptCommands.roomchangepoint, "garden", 1);
		Play.Until(() => M.q.Count == 0 && SceneManager.GetActiveScene().name == "garden", 3000);
		Play.Frames(60);
		Console.WriteLine("== in " + SceneManager.GetActiveScene().name + " at " + M.player.transform.position);

		Play.Button("settings");
		Play.Button("savegame");
		Play.Choose(0);
		Console.WriteLine("== saved: " + File.Exists(M.savename + "s0"));

		M.QAdd(ScriptCommands.room, "hall");
		Play.Until(() => SceneManager.GetActiveScene().name == "hall" && M.q.Count == 0);
		Play.Frames(30);
		Play.Button("settings");
		Play.Button("loadgame");
		Play.Choose(0);
		Play.Until(() => SceneManager.GetActiveScene().name == "garden" && M.load <= 0);
		Play.Frames(30);
		Console.WriteLine("== loaded: in " + SceneManager.GetActiveScene().name);

		Play.Button("settings");
		Play.Button("exitgame");
		Play.Choose(0);
		Play.Until(() => Application.quitRequested);

		Console.WriteLine("== the game quit: " + Application.quitRequested);
		Console.WriteLine("room: " + SceneManager.GetActiveScene().name + ", player at " + M.player.transform.position);
		Console.WriteLine("inventory: " + string.Join(", ", M.inventory));
		Console.WriteLine("save file: " + M.savename + "s0" + (File.Exists(M.savename + "s0") ? " (written)" : " (missing)"));
	}
}

/// <summary>
/// Runs frames through the stand-in's player loop and feeds the simulated mouse and keys, as the
/// host does.
/// </summary>
public static class Play
{
	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	/// <summary>
	/// Runs frames until done holds, at most max of them.
	/// </summary>
	public static bool Until(Func<bool> done, int max = 1000)
	{
		for (int i = 0; i < max && !done(); i++) Engine.Frame();
		return done();
	}

	/// <summary>
	/// The first start: every room is visited, then the start room is loaded and settles.
	/// </summary>
	public static void StartGame()
	{
		Rooms.Register();
		SceneManager.LoadScene(0);
		Until(() => M.initialized);
		Frames(30);
	}

	public static Vector3 ScreenOf(Vector3 world)
	{
		return M.self.sCam.WorldToScreenPoint(world);
	}

	public static Vector3 ScreenOf(Component ui)
	{
		return ui.transform.position;
	}

	/// <summary>
	/// The cursor follows the mouse only in a frame the mouse moved in.
	/// </summary>
	public static void MoveTo(Vector3 screen)
	{
		Input.mousePosition = screen + new Vector3(1f, 1f, 0f);
		Engine.Frame();
		Input.mousePosition = screen;
		Engine.Frame();
	}

	public static void Click(Vector3 screen)
	{
		MoveTo(screen);
		Input.SetMouseButton(0, true);
		Frames(3);
		Input.SetMouseButton(0, false);
		Frames(5);
	}

	public static void Drag(Vector3 from, Vector3 to)
	{
		MoveTo(from);
		Input.SetMouseButton(0, true);
		Frames(3);
		MoveTo(to);
		Frames(2);
		Input.SetMouseButton(0, false);
		Frames(3);
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Engine.Frame();
	}

	/// <summary>
	/// Clicks the button with that codename once the settings window has slid in.
	/// </summary>
	public static void Button(string codename)
	{
		Dragable button = Array.Find(Dragable.dragables, d => d.codename == codename);
		Click(ScreenOf(button));
		Frames(30);
	}

	public static void Choose(int index)
	{
		Click(ScreenOf(M.self.dChoices[index]));
		Frames(10);
	}
}
