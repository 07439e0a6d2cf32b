/*
 * Registers the hall and garden scenes with Engine.SetBuildScenes and builds each room from code
 * when it is needed. Each room builder first calls BuildSystem, then BuildMap, then adds the
 * room's own objects. BuildSystem creates the System object that holds M and the other managers,
 * and sets M's fields to the camera, canvas, UI icons, audio and dialog data it makes. BuildMap
 * adds the walkable PolyNav area. The room's own objects are hotspots, enter points and props.
 * Small helpers (UI, Icon, Drag, Holder, Blank, Square, Clip) make the single objects and
 * components. They give blank sprites, one-second mono clips and sized UI graphics that the
 * builders put together.
 */
using PolyNav;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The build's scenes, each room built in code with what the scripts expect to find in a loaded
/// scene. Missing art is a blank sprite of the right size.
/// </summary>
public static class Rooms
{
	public static void Register()
	{
		// Each scene name goes with its builder method; "hall" is also the currentRoom that
		// BuildActor gives both global actors.
		Engine.SetBuildScenes(("hall", BuildHall), ("garden", BuildGarden));
	}

	public static void BuildHall()
	{
		BuildSystem();
		BuildMap();
		// The global actors go along to the other rooms.
		BuildActor("Player", new Vector3(-7f, -7f, 0f));
		BuildActor("Friend", new Vector3(-8f, -6f, 0f));
		// Only the hall's door gets a walk-to point, at (7, 6), one unit below it, and an arrival
		// direction.
		Hotspot door = BuildHotspot("Door", new Vector3(7f, 7f, 0f), new Vector3(7f, 6f, 0f));
		door.arrivalLook = Dirs.Up;
		// The hall's enter point 1 is in the top-left corner (-7, 7) with walkabit one unit down.
		// The garden's enter point 1 is in the bottom-right corner (7, -7) with walkabit one unit
		// left.
		BuildEnterPoint(1, new Vector3(-7f, 7f, 0f), Dirs.Down, new Vector3(0f, -1f, 0f));
	}

	public static void BuildGarden()
	{
		BuildSystem();
		BuildMap();
		// Passing null makes BuildHotspot skip the WalkTo child, so the tree keeps walkTo unset.
		BuildHotspot("Tree", new Vector3(-7f, 7f, 0f), null);
		BuildEnterPoint(1, new Vector3(7f, -7f, 0f), Dirs.Left, new Vector3(-1f, 0f, 0f));
		GameObject lamp = new GameObject("Lamp");
		lamp.AddComponent<SpriteRenderer>().sprite = Blank(16, 16);
		// SaveMe goes on the lamp, both actors and every hotspot, the objects whose state is meant
		// to persist.
		lamp.AddComponent<SaveMe>();
		// Its glow plays as the room loads, as on awake.
		lamp.AddComponent<ParticleSystem>().Play();
		GameObject area = new GameObject("ShowIcons");
		// Square(-10, -10, 0, 10) gives the rectangle from x -10 to 0 and y -10 to 10, 10 wide and
		// 20 high, as the AffectArea's shape.
		area.AddComponent<PolygonCollider2D>().points = Square(-10f, -10f, 0f, 10f);
		area.AddComponent<AffectArea>();
		GameObject icon = new GameObject("MapIcon");
		icon.transform.position = new Vector3(0f, 8f, 0f);
		icon.AddComponent<MapIcons>().activeFromStart = true;
		GameObject limit = new GameObject("ScrollLimit");
		// The 64 by 36 box is twice the camera's 32 by 18 view in each direction (orthographicSize
		// 9 at 16:9).
		limit.tag = "ScrollLimit";
		limit.AddComponent<BoxCollider2D>().size = new Vector2(64f, 36f);
	}

	public static Sprite Blank(int width, int height)
	{
		// Sprite.Create is given no pixels-per-unit here, so Unity's default of 100 applies: a 16
		// by 32 texture gives a sprite 0.16 by 0.32 units, pivoted at its centre.
		return Sprite.Create(new Texture2D(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
	}

	static Vector2[] Square(float x0, float y0, float x1, float y1)
	{
		// The corners go (x0,y0), (x1,y0), (x1,y1), (x0,y1), which runs counter-clockwise when x0
		// < x1 and y0 < y1.
		return new[] { new Vector2(x0, y0), new Vector2(x1, y0), new Vector2(x1, y1), new Vector2(x0, y1) };
	}

	/// <summary>
	/// The walkable map: CustomMapProvider's 20 by 20 square with its 10 by 10 hole.
	/// </summary>
	static void BuildMap()
	{
		GameObject nav = new GameObject("PolyNav");
		nav.AddComponent<PolyNav2D>();
		nav.AddComponent<CustomMapProvider>();
	}

	static void BuildActor(string name, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		SpriteRenderer spr = go.AddComponent<SpriteRenderer>();
		go.AddComponent<PolyNavAgent>().maxSpeed = 6f;
		go.AddComponent<SaveMe>();
		Actor act = go.AddComponent<Actor>();
		act.spr = spr;
		// Both actors are marked global and placed in "hall", the room where they are built.
		act.globalActor = true;
		act.currentRoom = "hall";
		// Three animations: stopped, walking and talking, with 1, 4 and 2 frames per direction.
		act.Anims = new Animations { Sprites = new[] { Anim("stopped", 1), Anim("walking", 4), Anim("talking", 2) } };
	}

	static AnimHolder Anim(string name, int frames)
	{
		Sprite[] right = new Sprite[frames];
		Sprite[] up = new Sprite[frames];
		Sprite[] down = new Sprite[frames];
		// Every frame is its own new 16 by 32 blank sprite, so no two frames share a texture.
		for (int i = 0; i < frames; i++) { right[i] = Blank(16, 32); up[i] = Blank(16, 32); down[i] = Blank(16, 32); }
		// Left is mirrored from right, so the left list holds right's frames.
		return new AnimHolder { animName = name, right = right, left = right, up = up, down = down };
	}

	static Hotspot BuildHotspot(string name, Vector3 pos, Vector3? walkToPos)
	{
		GameObject go = new GameObject(name);
		go.tag = "Hotspot";
		go.transform.position = pos;
		PolygonCollider2D poly = go.AddComponent<PolygonCollider2D>();
		poly.points = Square(-1f, -1f, 1f, 1f);
		go.AddComponent<SaveMe>();
		Hotspot hs = go.AddComponent<Hotspot>();
		hs.poly = poly;
		// The English description and the display name are both the object name, and codeName is
		// its lower case, so "Door" gives "door".
		hs.englDesc = name;
		hs.descName = name;
		hs.codeName = name.ToLower();
		if (walkToPos != null)
		{
			GameObject point = new GameObject(name + "WalkTo");
			// position is a world value, so setting it after SetParent still puts the point
			// exactly at walkToPos, whatever the hotspot's transform.
			point.transform.SetParent(go.transform);
			point.transform.position = walkToPos.Value;
			hs.walkTo = true;
			hs.walkToPoint = point.transform;
		}
		return hs;
	}

	static void BuildEnterPoint(int id, Vector3 pos, Dirs dir, Vector3 walkabit)
	{
		GameObject go = new GameObject("Enter" + id);
		go.tag = "EnterPoint";
		go.transform.position = pos;
		EnterPoint ep = go.AddComponent<EnterPoint>();
		ep.enterID = id;
		ep.enterdir = dir;
		ep.walkabit = walkabit;
	}

	/// <summary>
	/// A UI element under parent, placed in the parent's units.
	/// </summary>
	static T UI<T>(string name, Transform parent, float x, float y, float w, float h) where T : Graphic
	{
		GameObject go = new GameObject(name);
		T graphic = go.AddComponent<T>();
		// localPosition and localScale are set after parenting so they are in the parent's units.
		// SetParent keeps world scale, so under the canvas's scale of 3 a new child would
		// otherwise get a local scale of 1/3.
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localScale = Vector3.one;
		graphic.rectTransform.sizeDelta = new Vector2(w, h);
		return graphic;
	}

	static Image Icon(string name, Transform parent, float x, float y, float size = 24f)
	{
		Image image = UI<Image>(name, parent, x, y, size, size);
		// The cast truncates: size 24 gives a 24 by 24 texture, and a fractional size loses its
		// fraction.
		image.sprite = Blank((int)size, (int)size);
		return image;
	}

	static Dragable Drag(string name, Transform parent, float x, float y, string action, string codename, string desc)
	{
		Image image = Icon(name, parent, x, y);
		Dragable drag = image.gameObject.AddComponent<Dragable>();
		drag.image = image;
		drag.action = action;
		drag.codename = codename;
		drag.englDescription = desc;
		// An empty codename makes a draggable icon (the verbs and items); any other codename makes
		// a button. So exactly one of isButton and isDraggable is true after Drag.
		drag.isButton = codename != string.Empty;
		drag.isDraggable = codename == string.Empty;
		return drag;
	}

	static Transform Holder(string name, Transform parent, float x, float y)
	{
		// Made with a RectTransform so it can sit among the canvas's UI elements. Like UI, it
		// resets localScale to one after parenting.
		Transform holder = new GameObject(name, typeof(RectTransform)).transform;
		holder.SetParent(parent);
		holder.localPosition = new Vector3(x, y, 0f);
		holder.localScale = Vector3.one;
		return holder;
	}

	static AudioClip Clip(string name)
	{
		// 44100 samples at 44100 Hz in one channel make a one-second clip; false means it is not
		// streamed.
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}

	/// <summary>
	/// The system object that M.Start wires up; the first one survives room changes, the copies in
	/// later rooms destroy themselves.
	/// </summary>
	static void BuildSystem()
	{
		GameObject sys = new GameObject("System");
		M m = sys.AddComponent<M>();
		sys.AddComponent<SceneChanger>();
		sys.AddComponent<Sequences>();
		sys.AddComponent<SteamStuff>();
		Translations trans = sys.AddComponent<Translations>();
		// German() returns a new array on each call, so the main lines and the single translation
		// set hold equal but separate arrays.
		trans.lines = German();
		trans.sets = new[] { new TranslationSets { lines = German() } };
		DiagControl diag = sys.AddComponent<DiagControl>();
		// Four trees: language with two choices, save and load with three slots each, and quit
		// with Yes and No.
		diag.dialogTrees = new[] {
			Tree("language", "English", "Deutsch"),
			Tree("save", "Slot 1", "Slot 2", "Slot 3"),
			Tree("load", "Slot 1", "Slot 2", "Slot 3"),
			Tree("quit", "Yes", "No") };
		m.sysActor = new GameObject("SysActor").transform;
		m.sysActor.SetParent(sys.transform);
		m.musPlay = sys.AddComponent<AudioSource>();
		m.music = new[] { Clip("music0"), Clip("music1") };
		m.sfx = new[] { Clip("sfx0") };
		GameObject sound = new GameObject("SoundPlay");
		sound.transform.SetParent(sys.transform);
		// SoundPlay is a child with its own AudioSource, separate from the musPlay source on
		// System itself.
		sound.AddComponent<AudioSource>().playOnAwake = true;
		m.soundPlayObj = sound.transform;
		m.rendyMat = new Material();
		m.displaySprites = new[] { Blank(64, 64) };

		GameObject camObj = new GameObject("Main Camera");
		camObj.tag = "MainCamera";
		camObj.transform.SetParent(sys.transform);
		// At z -10 the camera is in front of the sprites at z 0, and y 1 raises the view one unit
		// above the map's centre.
		camObj.transform.position = new Vector3(0f, 1f, -10f);
		m.sCam = camObj.AddComponent<Camera>();
		m.sCam.orthographic = true;
		// orthographicSize 9 makes the view 18 units high, so 32 units wide on a 16:9 screen.
		m.sCam.orthographicSize = 9f;
		m.colCor = camObj.AddComponent<ColorCorrectionCurves>();
		m.screenOverlay = camObj.AddComponent<ScreenOverlay>();
		m.alias = camObj.AddComponent<Antialiasing>();
		m.contrast = camObj.AddComponent<ContrastEnhance>();
		m.twirl = camObj.AddComponent<Twirl>();

		// A 320 by 180 canvas scaled to the 960 by 540 screen, centred on it.
		GameObject canvasObj = new GameObject("Canvas");
		m.canvas = canvasObj.AddComponent<Canvas>();
		canvasObj.transform.SetParent(sys.transform);
		// This position is in screen pixels, but the children below are placed in canvas units of
		// 3 pixels each. Canvas point (0, 0) is the screen centre, and the edges lie at x ±160 and
		// y ±90.
		canvasObj.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		canvasObj.transform.localScale = new Vector3(3f, 3f, 1f);
		Transform canvas = canvasObj.transform;

		// With the edges at y ±90, y -80 puts the hot text near the bottom.
		m.hotText = UI<Text>("HotText", canvas, 0f, -80f, 200f, 12f);
		m.textHolder = Holder("TextHolder", canvas, 0f, 0f);
		m.diagText = UI<Text>("DiagText", m.textHolder, 0f, 0f, 200f, 24f);
		// The three verb icons run along the bottom left, 28 units apart at x -140, -112 and -84.
		// Their images are also stored as M's Look, Use and Talk.
		m.eye = Drag("Look", canvas, -140f, -75f, "look", string.Empty, "Look");
		m.hand = Drag("Use", canvas, -112f, -75f, "use", string.Empty, "Use");
		m.mouth = Drag("Talk", canvas, -84f, -75f, "talk", string.Empty, "Talk");
		m.Look = m.eye.image;
		m.Use = m.hand.image;
		m.Talk = m.mouth.image;
		// Settings and Menu1 have non-empty codenames, so Drag makes them buttons; their Dragables
		// are not kept anywhere.
		Drag("Settings", canvas, 140f, 75f, "settings", "settings", "Settings");
		Drag("Menu1", canvas, 140f, 45f, "menu1", "menu1", "Inventory");

		// At y 140 the inventory window starts above the canvas's top edge at 90.
		m.invWindow = Holder("InvWindow", canvas, 0f, 140f);
		m.invPos = Holder("InvPos", m.invWindow, -110f, 20f);
		// The window's panel is solid: clicks on it don't reach the room behind.
		Dragable panel = Drag("InvPanel", m.invWindow, 0f, -30f, string.Empty, string.Empty, string.Empty);
		panel.image.rectTransform.sizeDelta = new Vector2(240f, 70f);
		panel.isDraggable = false;
		panel.isSolid = true;
		foreach (string item in new[] { "Item_Bottle1", "Item_Bottle2" })
		{
			// Both bottles start at y 2000, far outside the 180-high canvas, with action "item"
			// and an empty codename, so they are draggable.
			Drag(item, m.invWindow, 0f, 2000f, "item", string.Empty, "Bottle");
		}
		m.menuHolder = Holder("MenuHolder", canvas, 0f, 0f);

		m.setWindow = Holder("SetWindow", canvas, -310f, -10f);
		string[] buttons = { "fullscreen", "language", "newgame", "loadgame", "savegame", "exitgame", "closeset" };
		// i % 2 picks the column, x -15 or 15, and i / 2 the row, y 50, 24, -2, -28, going down 26
		// each. So fullscreen is at (-15, 50), language at (15, 50) and closeset at (-15, -28).
		// Each name serves as action, codename and description, so all seven are buttons.
		for (int i = 0; i < buttons.Length; i++) { Drag(buttons[i], m.setWindow, (i % 2) * 30f - 15f, 50f - (i / 2) * 26f, buttons[i], buttons[i], buttons[i]); }

		m.dChoices = new DiagChoice[4];
		for (int i = 0; i < m.dChoices.Length; i++)
		{
			// Four choice lines sit 14 units apart from y -20 down to -62. Each is a Text with a
			// DiagChoice added to it.
			m.dChoices[i] = UI<Text>("Choice" + i, canvas, 0f, -20f - i * 14f, 200f, 12f).gameObject.AddComponent<DiagChoice>();
		}
		m.infoLog = Holder("InfoLog", canvas, -400f, 45f);
		m.infoLogText = UI<Text>("InfoLogText", m.infoLog, 0f, 0f, 100f, 12f);
		m.dispImage = Icon("DispImage", canvas, 0f, 0f, 64f);
		// Alpha 0 leaves the display image invisible at first.
		m.dispImage.color = new Color(1f, 1f, 1f, 0f);
		m.rClick = Icon("RClick", canvas, 0f, 0f, 12f);
		m.rClick2 = Icon("RClick2", canvas, 0f, 0f, 12f);
		m.mouseCur = Icon("MouseCur", canvas, 0f, 0f, 8f);
		m.mouseCurWait = Icon("MouseCurWait", canvas, 0f, 0f, 8f);
		m.fader = UI<Image>("Fader", canvas, 0f, 0f, 320f, 180f);
		// The fader covers the whole 320 by 180 canvas in opaque black.
		m.fader.color = new Color(0f, 0f, 0f, 1f);
	}

	static Lines[] German()
	{
		// Each entry pairs an English line with its German one; the same table goes to both fields
		// of Translations.
		return new[] {
			new Lines { english = "Door", german = "Tür" },
			new Lines { english = "Look", german = "Ansehen" },
			new Lines { english = "Hello there.", german = "Hallo." },
			new Lines { english = "Yes", german = "Ja" } };
	}

	static DialogTree Tree(string name, params string[] lines)
	{
		Dialog[] tree = new Dialog[lines.Length];
		// One Dialog per option, kept in the order given after the tree name.
		for (int i = 0; i < lines.Length; i++) { tree[i] = new Dialog { line = lines[i] }; }
		return new DialogTree { treeName = name, tree = tree };
	}
}
