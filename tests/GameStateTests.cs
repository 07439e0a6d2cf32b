/*
 * Checks state that outlives a room or a session: save slots, new game and quit, per-room memory,
 * actors moved between rooms, cutscene skipping, camera limits, language and the prefs store. Room
 * queues a room change and waits until the scene, the queue and the player are all at rest.
 * Settings clicks through the settings menu to a dialog choice. Restart clears static state in the
 * game and Steamworks assemblies, so a second StartGame behaves like a fresh launch and only what
 * was written under dataDir carries over.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Q = ScriptCommands;

public class GameStateTests : GameTest
{
	static string Scene => SceneManager.GetActiveScene().name;

	static SpriteRenderer Lamp => GameObject.Find("Lamp").GetComponent<SpriteRenderer>();

	static Vector3 Cam => M.self.sCam.transform.position;

	static void Restart()
	{
		// Resetting the statics of both assemblies means the next StartGame begins with nothing in
		// memory.
		Engine.ResetStatics(typeof(M).Assembly, typeof(Steamworks.SteamUserStats).Assembly);
	}

	static void Room(string room, int point = 1)
	{
		M.QAdd(Q.roomchangepoint, room, point);
		// Waits up to 3000 frames for the target scene with an empty queue and a still player. It
		// then gives 20 more frames before the caller checks anything. point picks the entry point
		// and is 1 unless given.
		Play.Until(() => Scene == room && M.q.Count == 0 && !Player.isWalking, 3000);
		Play.Frames(20);
	}

	static void Settings(string button, int choice)
	{
		// Opens settings, presses the named button, then picks a choice by its index among the
		// choices shown.
		Play.Button("settings");
		Play.Button(button);
		Play.Choose(choice);
	}

	[Fact]
	public void SaveToASlotAndLoadItBackThroughTheSettings()
	{
		StartGame();
		Room("garden");
		// Every change made here, to the lamp, position, inventory, follower and two dialog flags,
		// is undone before the load, so each check afterwards proves the value came from the save.
		Run(Q.sprrendenabled, Lamp, false);
		Run(Q.pos, Player.transform, new Vector3(8f, -8f, 0f));
		Run(Q.addinvlast, "Item_Bottle1");
		Run(Q.FollowOne, GameObject.Find("Friend").transform);
		Dialog slot1 = DiagControl.self.dialogTrees[1].tree[0];
		Dialog slot3 = DiagControl.self.dialogTrees[2].tree[2];
		slot1.active = false;
		slot3.permaDisable = true;
		// With slot 1 hidden, the first choice shown is slot 2.
		Settings("savegame", 0);
		// The choice shown as Slot 2 writes the file whose name ends in s1.
		Assert.True(File.Exists(M.savename + "s1"));

		slot1.active = true;
		slot3.permaDisable = false;
		Run(Q.removeinv, "Item_Bottle1");
		Run(Q.FollowOne);
		Run(Q.sprrendenabled, Lamp, true);
		Room("hall");
		Settings("loadgame", 1);
		// The load switches to garden, and M.load has to drop to zero or below before the 30
		// settle frames and the checks.
		Play.Until(() => Scene == "garden" && M.load <= 0);
		Play.Frames(30);

		Assert.Equal(new Vector3(8f, -8f, 0f), Player.transform.position);
		Assert.False(Lamp.enabled);
		Assert.Equal(new[] { "Item_Bottle1" }, M.inventory);
		Assert.Equal("Friend", M.folchar1.name);
		Assert.False(slot1.active);
		Assert.True(slot3.permaDisable);
	}

	[Fact]
	public void NewGameRestartsFromTheInitSaveAndQuitNeedsTheFirstChoice()
	{
		StartGame();
		Run(Q.addinvlast, "Item_Bottle1");
		Room("garden");
		// A bare loadgame run here has to leave both the scene and the inventory untouched.
		Run(Q.loadgame);
		Assert.Equal("garden", Scene);
		Assert.Equal(new[] { "Item_Bottle1" }, M.inventory);

		Play.Button("settings");
		Play.Button("newgame");
		Play.Until(() => Scene == "hall" && M.load <= 0);
		Play.Frames(30);
		// A new game starts in hall at (-7, -7) with an empty inventory, even though an item was
		// added earlier.
		Assert.Equal(new Vector3(-7f, -7f, 0f), Player.transform.position);
		Assert.Empty(M.inventory);

		// Choice 1 on the exit tree must not quit within 10 frames. Choice 0 must request a quit
		// within 20.
		Settings("exitgame", 1);
		Play.Frames(10);
		Assert.False(Application.quitRequested);
		Settings("exitgame", 0);
		Assert.True(Play.Until(() => Application.quitRequested, 20));
	}

	[Fact]
	public void RoomChangeEntersAtThePointAndTheRoomRemembersItsObjects()
	{
		StartGame();
		Room("garden");
		// Entry point 1 of the garden puts the player at (6, -7), facing left.
		Assert.Equal(new Vector3(6f, -7f, 0f), Player.transform.position);
		Assert.Equal(Dirs.Left, Player.Anims.curDir);
		Hotspot tree = GameObject.Find("Tree").GetComponent<Hotspot>();
		Run(Q.sprrendenabled, Lamp, false);
		Run(Q.partstop, Lamp.GetComponent<ParticleSystem>());
		Run(Q.sethotspotname, tree, "Oak");
		tree.isEnabled = false;

		Run(Q.room, "hall");
		Play.Until(() => Scene == "hall", 100);
		Play.Frames(20);
		Room("garden");

		// Tree is fetched again after the round trip, and every change made before leaving has to
		// still hold on the objects found now.
		tree = GameObject.Find("Tree").GetComponent<Hotspot>();
		Assert.False(Lamp.enabled);
		Assert.False(Lamp.GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal("Oak", tree.descName);
		Assert.False(tree.isEnabled);
	}

	[Fact]
	public void RoomXYMovesAGlobalActorAndSetPlayerHandsOverTheInventory()
	{
		StartGame();
		Actor friend = M.TAct("Friend");
		// Moving an actor into another room with roomxy hides its sprite while the player is
		// elsewhere, and this still holds after visiting garden and coming back. Moving it into
		// the current room shows it at the given point.
		Run(Q.roomxy, friend.transform, "garden", 6f, 8f);
		Assert.False(friend.spr.enabled);
		Room("garden");
		Room("hall");
		friend = M.TAct("Friend");
		Assert.False(friend.spr.enabled);
		Run(Q.roomxy, friend.transform, "hall", 8f, 8f);
		Assert.True(friend.spr.enabled);
		Assert.Equal(new Vector3(8f, 8f, 0f), friend.transform.position);

		Run(Q.addinvlast, "Item_Bottle1");
		// Once Friend becomes the player, M.inventory has to be Friend's own empty list, not the
		// item just given to the old player.
		Actor.SetPlayer("Friend");
		Play.Frames(2);
		Assert.Same(friend, M.player);
		Assert.Empty(M.inventory);
	}

	[Fact]
	public void HoldingEscapeSkipsACutsceneOfThreeOrMoreItems()
	{
		StartGame();
		// Five queued waits of 100 make a cutscene of three or more items. Escape is held from the
		// second frame, and the skip has to start on the 70th held frame, not the 69th.
		for (int i = 0; i < 5; i++) M.QAdd(Q.wait, 100);
		Play.Frames(1);
		Input.SetKey(KeyCode.Escape, true);
		Play.Frames(69);
		Assert.False(M.skipCut);
		Play.Frames(1);
		Assert.True(M.skipCut);
		Assert.Equal(20f, Time.timeScale);
		Input.SetKey(KeyCode.Escape, false);
		// Once the queue drains, the skip ends and the time scale returns from 20 to 1.
		Play.Until(() => M.q.Count == 0 && !M.skipCut, 100);
		Assert.Equal(1f, Time.timeScale);

		// Two items are below the three-item threshold, so 100 frames of held Escape change
		// nothing.
		M.QAdd(Q.wait, 200);
		M.QAdd(Q.wait, 200);
		Input.SetKey(KeyCode.Escape, true);
		Play.Frames(100);
		Input.SetKey(KeyCode.Escape, false);
		Assert.False(M.skipCut);
		Assert.Equal(1f, Time.timeScale);

		// Holding Space alone doubles the time scale, and it drops back to 1 two frames after
		// release.
		Input.SetKey(KeyCode.Space, true);
		Play.Frames(2);
		Assert.Equal(2f, Time.timeScale);
		Input.SetKey(KeyCode.Space, false);
		Play.Frames(2);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void CameraStepsToThePlayersScreenAndStaysInTheScrollLimit()
	{
		StartGame();
		// The camera starts at (0, -8) with z -10.
		Assert.Equal(new Vector3(0f, -8f, -10f), Cam);
		Run(Q.pos, Player.transform, new Vector3(9f, 8f, 0f));
		Play.Frames(10);
		// Ten frames in, x lies between 0.5 and 15, so the camera moves over several frames rather
		// than jumping. It must reach (16, 10) within 500 frames.
		Assert.InRange(Cam.x, 0.5f, 15f);
		Assert.True(Play.Until(() => Cam == new Vector3(16f, 10f, -10f), 500));

		M.QAdd(Q.room, "garden");
		Play.Until(() => Scene == "garden", 100);
		Play.Frames(10);
		Assert.Equal(new Vector3(16f, 9f, -10f), Cam);
		// A player far outside the garden leaves the camera clamped at (-16, 9), the mirror of the
		// x it had on entry.
		Run(Q.pos, Player.transform, new Vector3(-30f, 30f, 0f));
		Play.Frames(600);
		Assert.Equal(new Vector3(-16f, 9f, -10f), Cam);
	}

	[Fact]
	public void GermanChosenInTheSettingsTranslatesAndSurvivesARestart()
	{
		StartGame();
		// With every language choice shown, choice 1 selects german.
		Settings("language", 1);
		Play.Frames(5);
		Assert.Equal("german", M.language);
		Assert.Equal("Tür", M.GetTrans("Door"));
		Assert.Equal("Tür", M.TActHot("Door").descName);
		// A one-letter German line is not used, so GetTrans falls back to the English text.
		M.trans.sets[0].lines[3].german = "J";
		Assert.Equal("Yes", M.GetTrans("Yes"));

		// The language choice has to survive Restart, and a new game has to keep the translated
		// hotspot names.
		Restart();
		StartGame();
		Assert.Equal("german", M.language);
		Assert.Equal("Tür", M.TActHot("Door").descName);
		Run(Q.newgame);
		Play.Until(() => M.load <= 0);
		Play.Frames(10);
		Assert.Equal("Tür", M.TActHot("Door").descName);
	}

	[Fact]
	public void TranslationsFindAndReplaceExactLinesOfTwoOrMoreCharacters()
	{
		StartGame();
		Translations tr = M.trans;
		// Replacing the lines array with a single Door entry and setting doFind runs a search on
		// the next frame, and the search logs what it finds.
		tr.lines = new[] { new Lines { english = "Door" } };
		tr.findLine = "Door";
		tr.doFind = true;
		Play.Frames(1);
		Assert.Contains("Lines: 0", log.ToString());
		Assert.Contains("Set: 0 Line: 0", log.ToString());

		// The search text is a German line. The replace writes findLineReplace into that line's
		// german field and logs the set and line.
		tr.findLine = "Hallo.";
		tr.findLineReplace = "Hi";
		tr.doReplace = true;
		Play.Frames(1);
		Assert.Equal("Hi", tr.sets[0].lines[2].german);
		Assert.Contains("Set: 0 Line: 2", log.ToString());

		// A one-character search is not carried out, so doFind is still set a frame later.
		tr.findLine = "J";
		tr.doFind = true;
		Play.Frames(1);
		Assert.True(tr.doFind);
	}

	[Fact]
	public void TheFirstStartInTheEditorDumpsTheTextInSetsOfAHundred()
	{
		// A Sequences.cs written under dataDir supplies the text. Quoted lines passed to QAdd and
		// InfoLog calls are collected, a string found twice is written once, and a literal outside
		// those calls is left out.
		string data = Path.Combine(dataDir, "Assets");
		Directory.CreateDirectory(Path.Combine(data, "Translations"));
		File.WriteAllLines(Path.Combine(data, "Sequences.cs"), new[] {
			"M.QAdd(Q.sayblocked, M.T(\"Player\"), \"Nice tree.\");",
			"M.InfoLog(\"Found it\"); M.InfoLog(\"Found it\");",
			"int n = \"unsaid\".Length;" });
		string en = Path.Combine(data, "Translations", "text_english_source.txt");
		string de = Path.Combine(data, "Translations", "text_german.txt");
		Application.dataPath = data;
		StartGame();
		// On the default platform, starting the game writes no English source file.
		Assert.False(File.Exists(en));

		Restart();
		// After Restart on an editor platform, the first start writes the English and German
		// files, each holding one set of exactly 100 lines.
		Application.platform = RuntimePlatform.LinuxEditor;
		Application.dataPath = data;
		StartGame();
		string[] lines = File.ReadAllLines(en);
		Assert.Equal(100, lines.Length);
		Assert.Equal(100, File.ReadAllLines(de).Length);
		foreach (string s in new[] { "Door", "Tree", "Look", "Slot 1", "Nice tree.", "Found it" }) Assert.Single(lines, s);
		Assert.DoesNotContain("unsaid", lines);
	}

	[Fact]
	public void PrefsAreWrittenAndReadBackByType()
	{
		PlayerPrefsWrapper.SetInt("volume", 7);
		PlayerPrefsWrapper.SetString("name", "Bob");
		PlayerPrefsWrapper.SetFloat("speed", 1.5f);
		// Each setter has to leave all three prefs files, with suffixes k, v and t, in dataDir.
		foreach (string f in new[] { "k", "v", "t" }) Assert.True(File.Exists(Path.Combine(dataDir, "prefs.s" + f)));

		Restart();
		PlayerPrefsWrapper.LoadPrefs();
		Assert.Equal(7, PlayerPrefsWrapper.GetInt("volume"));
		Assert.Equal("Bob", PlayerPrefsWrapper.GetString("name"));
		Assert.Equal(1.5f, PlayerPrefsWrapper.GetFloat("speed"));
		// Reading a key as the wrong type gives -1, an empty string or -1f instead of the stored
		// value.
		Assert.Equal(-1, PlayerPrefsWrapper.GetInt("name"));
		Assert.Equal(string.Empty, PlayerPrefsWrapper.GetString("volume"));
		Assert.Equal(-1f, PlayerPrefsWrapper.GetFloat("volume"));
	}
}
