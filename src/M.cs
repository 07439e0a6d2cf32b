using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using System.Linq;
using Q = ScriptCommands;

public class M : MonoBehaviour {

	public static int debug = 1; //dev debug level
	public static bool noInitDebug = false;
	public static string language = "english"; //for localization
	public static bool runAt320x180 = false; //runs the game at low-res fullscreen, which makes pixels bigger
	public static bool useCharSpecificInventory = true; //basically, having this on (set as default) will make it so that, if the player switches to another character, they will have to pick up the object again

	public static Hotspot overHot; //which hotspot the cursor is over
	public static Hotspot clickedHot; //which hotspot you just clicked on
	public static Dragable overButton; //which button the cursor is over
	public static Dragable clickedButton; //which button you just clicked on
	public static Vector3 clickedPos; //where on the screen you just clicked on
	public static Dragable dragged; //which of the draggables you are currently draggin'
	public static Dragable overDrag; //which draggable the cursor is over
	public static Dragable draggedOverDrag1; //which draggables are overlapping
	public static Dragable draggedOverDrag2;
	public static Dragable draggedOverHot; //<--this is, in case of overlap, which hotspot the dragged draggable is over
	public Text hotText; //this displays what hotspot, draggable or button you're over
	public Text diagText; //dialog text
	public static Actor player; //the current player Actor - you'll see "M.player" in a lot of places
	public Transform textHolder; //holder for text
	public static M self; // self-explanatory
	public Camera sCam; // the scene camera
	public Transform sysActor; // this is the 'system' actor
	public Canvas canvas; // UI canvas
	public Transform menuHolder; // this is the parent for dragged inventory items
	public Transform invWindow;  // this is the inventory window
	public Transform invPos; // this is the origin the inventory items are laid out from
	public static Vector3 invOpos; //<---and this is the closed position of the inventory window
	public Transform setWindow; // this is the settings window panel
	public Image dispImage; // this is the "photo" dialog-image
	public bool displayDispImage; //whether the "photo" dialog-image is shown
	Dragable[] drags; //<--refreshed on start to get draggables in a scene
	public DiagChoice[] dChoices; //<--list of dialog choice objects
	public static List<Dragable> items = new List<Dragable>(); //<--list of draggables with their "action" as "item"
	public Image mouseCur; //default mouse cursor
	public Image mouseCurWait; //a "wait" mouse-cursor
	bool firstWin = true; //<--for initializing a windowed display at startup
	public static string savename; //<--the base path for the game save-files
	public Image fader; //<-the screenfade image
	public static bool fadeout = false; // screenfade control
	public int initTimer; //<--how many frames init stays on each scene
	int sceneCount; //<--how many levels there are
	int currentScene; //<--what the current level is
	public AudioClip[] music; //<--music clips
	public AudioClip[] sfx; //<--sfx clips
	public Transform soundPlayObj; //Audio source that the game uses to play sounds
	public AudioSource musPlay; //music player
	public static Vector3 cursorPos; //where the mouse-curser is in-game
	public Dragable eye; //direct link to the dragable the player is using as their "eye"
	public Dragable hand; //direct link to the dragable the player is using as their "hand"
	public Dragable mouth; //direct link to the dragable the player is using as their "mouth"
	public static Actor folchar1; //character that follows the player, if they have one...
	public static Actor folchar2; //...and this is the 2nd one
	public static EnterPoint lastEnterPoint; //this is the enter point the player last spawned at
	public static bool cursorInScreen; //this is whether the cursur is in the screen, allowing it to do stuff
	public static int qInsID = 0; //this is the insert position for appended queue items, used by QIns
	public static int load = 0; //this stops a screenfade from happening while something else is loading
	public Material rendyMat; //blitted rendertexture material
	public UnityStandardAssets.ImageEffects.ColorCorrectionCurves colCor; // these are the camera effects in the game...
	public UnityStandardAssets.ImageEffects.ScreenOverlay screenOverlay;
	public UnityStandardAssets.ImageEffects.Antialiasing alias;
	public UnityStandardAssets.ImageEffects.ContrastEnhance contrast;
	public UnityStandardAssets.ImageEffects.Twirl twirl;
	public Sprite[] displaySprites; // this is a list of sprites that are kinda specific to puzzles
	public Transform infoLog; // this is the "infolog" that pops up whenever you do something specific
	public Text infoLogText; // this is the text for it
	public static string infoText = string.Empty; // and this is the text that comes out, for as long as...
	public static int infoTimer = 0; // <---this
	public static Translations trans; // translation data
	public static int shakeScreen = 0; // screenshake frames left
	public Image rClick; //cursor icon for right-click selection UI
	public Image rClick2; //outline for the right-click icon
	public int rclickID; // which right-click entry is selected
	public float rclickTimer; // timer for rclick widget
	public Image Look; // right click widget icons
	public Image Use;
	public Image Talk;
	public static Dragable rclickOverDrag; // which draggable the cursor is over for right click
	public List<Dragable> rclickDrag = new List<Dragable>(); // the selectable right-click entries: verbs, then inventory items
	public static bool overSolid; // this checks if the cursor is over a solid UI element, so you can't click through it
	int holdTimer; // how long the mouse has been held down
	int waitPadInv; // wait for the L3 inventory toggle
	int st1; // camera step alternator
	int t1; // camera step timer
	[NonSerialized]
	public bool uiInit;
	int waitScroll; // wait for mouse scroll selection
	int waitClick; // wait for right-click selection
	public Vector3 scrollTo = Vector3.zero; // forced camera target
	public static string goScene = "intro"; // the scene the game should be in
	public static bool rClickControl = true;
	public static int enterID = -1;
	public static bool doEnter = false;
	public static int qtimer = 0; // how long the queue should wait
	public static int md = 0; // mouse down
	public static int mdd = 0; // how long the mouse has been down
	public static int pause = 0;
	public static string clickedAction = string.Empty;
	public static string usedInv = string.Empty;
	public static int triggerTimer = 0;
	public static int clickedTimer = 0;
	public static int clickedUITimer = 0;
	public static Dictionary<string, string> data = new Dictionary<string, string>(); // save data
	public static bool invOpen = false;
	public static ArrayList q = new ArrayList(); // the queue
	public static ArrayList q1 = new ArrayList();
	public static ArrayList q2 = new ArrayList();
	public static ArrayList q3 = new ArrayList();
	public static ArrayList q4 = new ArrayList();
	public static ArrayList q5 = new ArrayList();
	public static ArrayList q6 = new ArrayList();
	public static ArrayList q7 = new ArrayList();
	public static ArrayList q8 = new ArrayList();
	public static bool skipCut = false;
	public static bool noskipCut = false;
	public static float lerpfloat = 0f;
	public static string saveslot = "0";
	public static List<string> inventory = new List<string>();
	public static bool initialized = false;
	public static int gomusic = 1;
	public static int forcemusic = -1;
	public static int ismusic = -1;
	public static float vol = 0f;
	public static float musvol = 0.75f;
	public static float sfxvol = 0.9f;
	public static int skiptimer = 0;
	public static float lXaxis = 0f;
	public static float lYaxis = 0f;
	public static float rXaxis = 0f;
	public static float rYaxis = 0f;
	public static bool showSettings = false;
	public static float goTwirl = 0f;
	public static float twirlIs = 0f;

	void Start() { 
		if (Application.platform != RuntimePlatform.WindowsEditor) { Application.targetFrameRate = 60; } // framerate controlling outside the editor
		if (Application.platform != RuntimePlatform.WindowsEditor) { debug = 0; } // dev stuff is only active in the editor
		// Only the first instance survives scene loads; copies in later scenes destroy themselves
		// before touching any shared state.
		if (self != null && self != this) { Destroy(gameObject); return; } if (self == null) { self = this; DontDestroyOnLoad(gameObject); } // destroy doubles
		trans  = transform.GetComponent<Translations>();
		PlayerPrefsWrapper.LoadPrefs(); // prefs are, well, preferences
		if (noInitDebug && debug >= 1) { initialized = true; } //if you really don't like initializing, you can do this
		goScene = SceneManager.GetActiveScene().name; // this is the "GoScene", the scene the game Should be in
		savename = Application.persistentDataPath + "/save"; //note this is OS-specific
		// The fader starts opaque and FixedUpdate fades it away 0.05 of alpha per loop, which
		// takes 20 loops.
		fader.enabled = true; //this should ALWAYS be enabled, so you don't see the scene being set up
		SetString("test","hey"); //this is just a string-getter-check type of deal.
		Cursor.visible = false;
		drags = FindObjectsOfType<Dragable>();
		foreach (Dragable drag in drags) { if (drag.action == "item") { items.Add(drag); } } //getting draggables for after
		// Items are sorted by object name, and this order sets their inventory slots in
		// SortInventory.
		items = items.OrderBy(x => x.gameObject.name).ToList();
		invOpos = invWindow.localPosition; //original SET position for the inventory
		if (player == null && GameObject.Find("Player") != null) { player = GameObject.Find("Player").GetComponent<Actor>(); } // this means that you have to have an object named 'Player' in the scene
		sceneCount = SceneManager.sceneCountInBuildSettings; // method of getting how many levels there are
		// currentScene starts at 0, so init begins with the first scene in the build.
		if (!initialized) { SceneManager.LoadScene(currentScene); } // <--on init you go through every scene and then back
		if (Application.platform == RuntimePlatform.WebGLPlayer) { Actor.playerGamePadWalk = false; }
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) { rClickControl = false; }
		// A mouse turns the right-click verb control back on even on mobile.
		if (Input.mousePresent) { rClickControl = true; }
		if (PlayerPrefsWrapper.HasKey("language")) { language = PlayerPrefsWrapper.GetString("language"); } //manual overwrite for languages
	} // end of start

	void Update() {
		if (Application.platform != RuntimePlatform.WebGLPlayer) {
			if (firstWin && !Screen.fullScreen) { Screen.SetResolution(960, 540, false); firstWin = false; } // this is just a windowed default resolution
			if (Screen.fullScreen && !runAt320x180) {
				if (Screen.currentResolution.width != Display.main.systemWidth || Screen.currentResolution.height != Display.main.systemHeight) { Screen.SetResolution (Display.main.systemWidth, Display.main.systemHeight, true); }
			}
			if (Screen.fullScreen && runAt320x180) { if (Screen.currentResolution.width != 320 || Screen.currentResolution.height != 180) { Screen.SetResolution (320, 180, true); } }
		} // end of resolution stuff
		if (Cursor.visible) { Cursor.visible = false; }
		if (player == null && GameObject.Find("Player") != null) { player = GameObject.Find("Player").GetComponent<Actor>(); }
		// At first start every scene in the build is loaded in turn for 3 frames each to dump text
		// and save room data; afterwards the init state is saved and goScene is loaded.
		if (!initialized) {
			initTimer++; //this is how many loops it stays on a scene during init
			if (initTimer >= 3) {
				Debug.Log("initialized scene " + SceneManager.GetActiveScene().name);
				TextDumper.DumpRoom();
				SceneChanger.SaveRoomData();
				// last point.. this is what checks and initializes the level change if initialization is turned on
				initTimer = 0;
				currentScene++;
				if (currentScene < sceneCount) { SceneManager.LoadScene(currentScene); }
				if (currentScene >= sceneCount) { SaveGame(true); TextDumper.DumpSystem(); TextDumper.WriteFiles(); SceneManager.LoadScene(goScene); initialized = true; } 
			} //these are the things that happen in init
			// Holding qtimer at 3 keeps queue items from running in scenes that are only loaded
			// for init.
			qtimer = 3; //this keeps queue items from running during init
		}
		if (!initialized) { return; }
		// gamepad axis dead zone of 0.2f
		rXaxis = GamePad.GetAxis(CAxis.RX, PlayerIndex.Any);
		lXaxis = GamePad.GetAxis(CAxis.LX, PlayerIndex.Any);
		rYaxis = GamePad.GetAxis(CAxis.RY, PlayerIndex.Any);
		lYaxis = GamePad.GetAxis(CAxis.LY, PlayerIndex.Any);
		// Each stick axis loses a 0.2 dead zone and is moved so it starts from zero, for example
		// 0.5 becomes 0.3 and -0.7 becomes -0.5; values of exactly ±0.2 are left as they are.
		if (rXaxis > 0f && rXaxis < 0.2f) { rXaxis = 0f; }
		if (rXaxis > 0f && rXaxis > 0.2f) { rXaxis = rXaxis - 0.2f; }
		if (rXaxis < 0f && rXaxis > -0.2f) { rXaxis = 0f; }
		if (rXaxis < 0f && rXaxis < -0.2f) { rXaxis = rXaxis + 0.2f; }
		if (lXaxis > 0f && lXaxis < 0.2f) { lXaxis = 0f; }
		if (lXaxis > 0f && lXaxis > 0.2f) { lXaxis = lXaxis - 0.2f; }
		if (lXaxis < 0f && lXaxis > -0.2f) { lXaxis = 0f; }
		if (lXaxis < 0f && lXaxis < -0.2f) { lXaxis = lXaxis + 0.2f; }
		if (rYaxis > 0f && rYaxis < 0.2f) { rYaxis = 0f; }
		if (rYaxis > 0f && rYaxis > 0.2f) { rYaxis = rYaxis - 0.2f; }
		if (rYaxis < 0f && rYaxis > -0.2f) { rYaxis = 0f; }
		if (rYaxis < 0f && rYaxis < -0.2f) { rYaxis = rYaxis + 0.2f; }
		if (lYaxis > 0f && lYaxis < 0.2f) { lYaxis = 0f; }
		if (lYaxis > 0f && lYaxis > 0.2f) { lYaxis = lYaxis - 0.2f; }
		if (lYaxis < 0f && lYaxis > -0.2f) { lYaxis = 0f; }
		if (lYaxis < 0f && lYaxis < -0.2f) { lYaxis = lYaxis + 0.2f; }
		// end of axis dead zones
		if (Input.GetMouseButton (0) || GamePad.GetButton (PSButton.Cross, PlayerIndex.Any) || GamePad.GetButton (PSButton.Square, PlayerIndex.Any) || GamePad.GetButton (PSButton.Triangle, PlayerIndex.Any) || GamePad.GetButton (PSButton.Circle, PlayerIndex.Any)) { md = 1; } else { md = 0; } // md is 'mouse down'
		foreach (Touch touch in Input.touches) { md = 1; } // touch input counts as mouse down
		// Verb hotkeys only work when the queue is idle (qtimer at -2 or lower) and nothing is
		// being held; mdd 500 goes past the 26-frame click window, so releasing drops the verb
		// instead of clicking.
		if (qtimer <= -2) { //only when the queue isn't running
			if (GamePad.GetButton (PSButton.Square, PlayerIndex.Any) || Input.GetKeyDown (KeyCode.Alpha1) || Input.GetKeyDown (KeyCode.L)) { if (dragged == null) { dragged = eye; mdd = 500; } } // dragged = selected, mdd = 'your mouse button has been down Awhile'
			if (GamePad.GetButton (PSButton.Triangle, PlayerIndex.Any) || Input.GetKeyDown (KeyCode.Alpha2) || Input.GetKeyDown (KeyCode.U)) { if (dragged == null) { dragged = hand; mdd = 500; } }
				if (GamePad.GetButton (PSButton.Circle, PlayerIndex.Any) || Input.GetKeyDown (KeyCode.Alpha3) || Input.GetKeyDown (KeyCode.T)) { if (dragged == null) { dragged = mouth; mdd = 500; } }
			} 
		if (debug == 1 && Input.GetKeyDown(KeyCode.F5)) { SaveGame (false); } // debug save
		if (debug == 1 && Input.GetKeyDown(KeyCode.F6)) { LoadGame (false); } // debug load
		if (debug == 1 && Input.GetKeyDown(KeyCode.F7)) { AddInventory("Item_Bottle1"); AddInventory("Item_Bottle2"); } // debug items
	} // end of update

	void FixedUpdate() {
		if (!initialized) { return; }
		// The fade waits 0.3 seconds after a level load and while load is positive, so a scene
		// being set up is not shown.
		if (load <= 0 && Time.timeSinceLevelLoad > 0.3f) { if (fader.color.a > 0f && !fadeout) { fader.color = fader.color - new Color(0f, 0f, 0f, 0.05f); } if (fader.color.a < 1f && fadeout) { fader.color = fader.color + new Color(0f, 0f, 0f, 0.05f); } } //sceneset fade in/out
		// Twirl moves 4 degrees per loop toward goTwirl; a target not a multiple of 4 away makes
		// it jitter around the target.
		if (twirlIs < goTwirl) { twirlIs = twirlIs + 4f; } if (twirlIs > goTwirl) { twirlIs = twirlIs - 4f; } if (twirlIs < 0f) { twirlIs = 0f; } // twirl turn
		if (twirlIs != 0f) { twirl.enabled = true; } twirl.angle = twirlIs; if (twirlIs == 0f) { twirl.enabled = false; } // twirl enabled and angle
		if (shakeScreen > 0) { 
			// Shake resets the zoom to a random value between 8.5 and 9 whenever it has eased back
			// to near 9, and sets it to exactly 9 on the last frame.
			if (sCam.orthographicSize >= 8.9f) { sCam.orthographicSize = UnityEngine.Random.Range(8.5f, 9f); } 
			sCam.orthographicSize = Mathf.Lerp (sCam.orthographicSize, 9f, 0.3f); 
			shakeScreen--; 
			if (shakeScreen <= 0) { sCam.orthographicSize = 9f; } 
		} // screenshake
		if (forcemusic >= 0) { gomusic = forcemusic; } // forcing music with sequences
		// The clip is only swapped once volume has faded to zero; fades take 40 loops each way at
		// 0.025 per loop.
		if (gomusic != ismusic && vol <= 0f) { ismusic = gomusic; musPlay.Stop (); musPlay.clip = music [ismusic]; musPlay.loop = true; musPlay.Play (); } // music control (smooth)
		if (gomusic == ismusic && vol < 1f) { vol = vol + 0.025f; } if (gomusic != ismusic && vol > 0f) { vol = vol - 0.025f; }
		musPlay.volume = vol * musvol; // music volume
		if (clickedTimer > 0) { clickedTimer--; }
		// A release after 1 to 25 held loops counts as a click; mdd is set to 26 so the same press
		// can't count twice.
		if (md == 0 && mdd >= 1 && mdd < 26 && triggerTimer <= -1) {
				clickedTimer = 3;
				clickedAction = string.Empty;
				clickedPos = cursorPos;
				clickedHot = overHot;
				mdd = 26;
				Debug.Log ("clicked! " + cursorPos.ToString ());
			}
		// Clicks are thrown away during the first 10 room ticks so input from before the load
		// can't act in the new room.
		if (md == 1) { mdd++; } else { mdd = 0; } if (Sequences.roomtimer < 10) { clickedTimer = 0; clickedUITimer = 0; }
		cursorInScreen = false; 
		if (Actor.cam.ScreenToViewportPoint (cursorPos).x <= 1.01f && Actor.cam.ScreenToViewportPoint (cursorPos).x >= -0.01f && Actor.cam.ScreenToViewportPoint (cursorPos).y >= -0.01f && Actor.cam.ScreenToViewportPoint (cursorPos).y <= 1.01f) { cursorInScreen = true; } // this lets it do stuff if the cursor is in the screen
		overHot = null;
		GameObject[] hots = GameObject.FindGameObjectsWithTag ("Hotspot");
		// Hotspots are checked from highest y to lowest and the last match wins, so the lowest
		// hotspot on screen takes the cursor when they overlap.
		hots = hots.OrderByDescending (o => o.transform.position.y).ToArray ();
		foreach (GameObject ob in hots) // basically, gets all hotspots
			{
				var obie = ob.GetComponent<Hotspot> ();
				if (obie != null && cursorInScreen && obie.isEnabled && !overSolid && overButton == null && obie.poly != null && obie.poly.OverlapPoint (Actor.cam.ScreenToWorldPoint (cursorPos))) { overHot = obie; }
			} //<---goes through them checking if the cursor is in there and if it's enabled, if it's not over something solid, and the like
		if (DiagControl.showSelector) { overHot = null; }
		hotText.text = string.Empty;
		if (overHot != null) { hotText.text = overHot.descName; } //hover over ui text
		if (overDrag != null) { hotText.text = overDrag.description; }
		if (overButton != null) { hotText.text = overButton.description; }
		// Hover text is hidden while the queue runs (qtimer -1 or higher) or dialog choices are
		// shown.
		if (DiagControl.showSelector || qtimer >= -1) { hotText.text = string.Empty; }
		if (md >= 1) { holdTimer++; } // how long you've held it down for
		if (md <= 0 || DiagControl.showSelector) { holdTimer = 0; } // non-held-down time
		if (noskipCut && qtimer <= -2) { noskipCut = false; }
		if (Input.GetKey (KeyCode.Escape) || holdTimer >= 20 || Input.GetKey (KeyCode.Return) || GamePad.GetButton (PSButton.Start, PlayerIndex.Any)) { // skip enable function
			// Skipping needs a running queue with at least 3 items; holding for 70 loops turns it
			// on, and a dot is added every 10 loops.
			if (!skipCut && qtimer >= 0 && q.Count >= 3 && noskipCut == false) {
				skiptimer++;
				string dots = "."; int del = 0; for (int i = 0; i < skiptimer; i++) { del++; if (del >= 10) { del = 0; dots = dots + "."; } } hotText.text = dots + ">>" + dots; // basic animation of dots
				if (skiptimer >= 70) { skipCut = true; } // time based skip
			}} else { skiptimer = 0; }
		if (noskipCut || DiagControl.showSelector) { skipCut = false; }
		// Skip runs time 20 times faster behind a black fader until the queue is empty and the
		// room has settled.
		if (skipCut) { Time.timeScale = 20f; fader.color = new Color(0f, 0f, 0f, 1f); } // skipper control
		// Ending the skip also needs 0.5 seconds since level load and a roomtimer of 5 or more, so
		// a room change during a skip doesn't show half set up.
		if (skipCut && Time.timeScale > 1f && qtimer <= -2 && q.Count <= 0 && Time.timeSinceLevelLoad > 0.5f && Sequences.roomtimer >= 5) { skipCut = false; Time.timeScale = 1f; }
		if (!skipCut && Time.timeScale > 1f) { Time.timeScale = 1f; } // script-block skipping
		if (!skipCut) { 
			if (Input.GetKey (KeyCode.Space) || Input.GetMouseButton (2) || GamePad.GetButton (PSButton.L1, PlayerIndex.Any) || GamePad.GetButton (PSButton.R1, PlayerIndex.Any)) { Time.timeScale = 2f; } // double time!
		}
		if (infoTimer <= 0) { infoLog.transform.localPosition = RoundV3 (Vector3.Lerp (infoLog.transform.localPosition, new Vector3(-400f,45f, 0f), 0.1f), 1f); } // infolog hidey
		if (infoTimer > 0) { infoTimer--; infoLogText.text = infoText; infoLog.transform.localPosition = RoundV3 (Vector3.Lerp (infoLog.transform.localPosition, new Vector3(-108f,45f, 0f), 0.2f), 1f); } // infolog showy

		overDrag = null; //so they're negative when they aren't overlapping
		overButton = null; //<--same as above, but for buttons
		overSolid = false; //<--you aren't over stuff
		rclickOverDrag = null;
		// mdd 1 means the first loop of a press, so a drag starts only on a fresh press over a
		// draggable and never while the right-click prompt is showing.
		foreach (Dragable drag in drags) { //for every draggable in the scene, do this:
			Vector2 localPos = drag.image.rectTransform.InverseTransformPoint (cursorPos);
			if (cursorInScreen) {
				if (drag.image.rectTransform.rect.Contains(localPos)) { //if the cursor is within the draggable, do:
					if (drag.isDraggable && dragged == null && mdd == 1 && qtimer <= -2 && rclickTimer <= 0.5f) { dragged = drag; mdd = 100; draggedOverHot = null; } //if it's 'draggable' and you're not dragging anything and you just clicked and you're not rclicking: you're now dragging it
					if (dragged != drag && drag.isDraggable && MouseInRectangle(drag.image.rectTransform)) { overHot = null; overDrag = drag; rclickOverDrag = drag; }
					if (drag.isButton && MouseInRectangle(drag.image.rectTransform)) { overButton = drag; }
				}
			} 
		}
		foreach (Dragable drag in drags) { //same as above
			Vector2 localPos = drag.image.rectTransform.InverseTransformPoint (cursorPos);
			if (cursorInScreen) { 
				// A solid draggable under the cursor clears the pending click and sets overSolid,
				// which keeps hotspots from taking clicks through UI.
				if (drag.image.rectTransform.rect.Contains(localPos) && drag.isSolid && overButton == null) { if (MouseInRectangle (drag.image.rectTransform)) { clickedTimer = 0; overSolid = true; } } 
			} // a solid draggable under the cursor blocks clicks through it
		}

		// clickedUITimer counts down to -3; clickedButton stays set for 3 loops after a click,
		// then is cleared when the timer reaches -1.
		if (clickedUITimer >= -2) { clickedUITimer--; if (clickedUITimer == -1) { clickedButton = null; } }
		if (overButton != null && clickedTimer > 0) { overButton.transform.localScale = overButton.transform.localScale * 1.5f; clickedTimer = 0; clickedButton = overButton; clickedUITimer = 3; Debug.Log("clicked button " + clickedButton.gameObject.name); } // clicking on buttons
		if (invOpen && clickedTimer > 0 && overButton == null) { invOpen = false; clickedTimer = 0; } //clickclose invWindow
		if (DiagControl.showSelector && clickedTimer > 0) { clickedTimer = 0; }


		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "settings") { clickedUITimer = 0; showSettings = true; } // settings
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "closeset") { clickedUITimer = 0; showSettings = false; } // close settings
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "fullscreen") { clickedUITimer = 0; if (Screen.fullScreen) { Screen.SetResolution (960, 540, false); Debug.Log ("windowed"); } else { Screen.SetResolution (Display.main.systemWidth, Display.main.systemHeight, true); Debug.Log ("fullscreen"); } } // fullscreen toggle
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "language") { clickedUITimer = 0; QAdd (Q.dialogtree, "language"); } //<--this is the language-chosen thing
		if (qtimer >= -1) { showSettings = false; } // hide to buttons
		if (Time.timeSinceLevelLoad < 0.2f) { showSettings = false; setWindow.localPosition = Vector3.Lerp (setWindow.localPosition, new Vector3(-310f,-10f, 0f), 1f); } //<--this is the setting placement override on level load
		if (showSettings) { setWindow.localPosition = Vector3.Lerp (setWindow.localPosition, new Vector3(-108f,-10f, 0f), 0.2f); } //show settings
		if (!showSettings) { setWindow.localPosition = Vector3.Lerp (setWindow.localPosition, new Vector3(-310f,-10f, 0f), 0.2f); } //hide settings
		setWindow.localPosition = new Vector3(Mathf.Floor(setWindow.localPosition.x), Mathf.Floor(setWindow.localPosition.y), 0f); // smooth pixels
		if (clickedTimer >= 3 || triggerTimer > 0) { //if you clicked on a puzzle thing, don't have any settings on the screen
			if (showSettings) { clickedTimer = 0; showSettings = false; }
		}
		if (qtimer >= 0) { invOpen = false; }
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "menu1") { clickedUITimer = 0; //ui toggle inventory
			if (!invOpen) { invOpen = true; } else { invOpen = false; } 
		}
		//this is inventory stuff (the "menu1"), which involves a custom UI button, but a manual click function
		if (!GamePad.GetButton (PSButton.L3, PlayerIndex.Any) && waitPadInv > 0) { waitPadInv--; }
		if (GamePad.GetButton (PSButton.L3, PlayerIndex.Any) && waitPadInv <= 0) { //<-- L3 toggles the inventory on gamepad
			if (!invOpen) { invOpen = true; } else { invOpen = false; }
		}
		if (GamePad.GetButton (PSButton.L3, PlayerIndex.Any)) { waitPadInv = 2; } //<--L3 button request
		if (DiagControl.showSelector) { invOpen = false; } //<--dialog choices retract the inventory
		if (!invOpen) { invWindow.localPosition = Vector3.Lerp (invWindow.localPosition, invOpos, 0.2f); } // close inv
		if (invOpen) { invWindow.localPosition = Vector3.Lerp (invWindow.localPosition, invOpos - new Vector3 (0f, 140f, 0f), 0.2f); } // open inv
		// y is rounded up so the panel settles exactly on its target; rounding down would leave it
		// one pixel off while the lerp approaches from above.
		invWindow.localPosition = new Vector3(Mathf.Floor(invWindow.localPosition.x), Mathf.Ceil(invWindow.localPosition.y), Mathf.Floor(invWindow.localPosition.z)); // NOTE: ".ceil" (CEILING) is needed for this
		if (dragged != null) { 
			// While dragging, the inventory only opens or closes once the panel is within 6 units
			// of a rest position, which stops it flipping back and forth mid-slide.
			if (Vector3.Distance (invWindow.localPosition, invOpos) < 6 || Vector3.Distance (invWindow.localPosition, invOpos - new Vector3 (0f, 140f, 0f)) < 6) { if (invOpen && !overSolid && overDrag == null && overButton == null) { invOpen = false; } if (!invOpen && overButton != null && overButton.codename == "menu1") { invOpen = true; } }
			} // inventory handling while dragging stuff
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "newgame") { clickedUITimer = 0; invOpen = false; NewGame (); return; } // new game button
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "exitgame") { clickedUITimer = 0; invOpen = false; if (player.currentRoom == SceneManager.GetActiveScene().name) { Actor.WalkStop (player.transform); } QAdd (Q.dialogtree, "quit"); } // quit game button
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "loadgame") { clickedUITimer = 0; invOpen = false; if (player.currentRoom == SceneManager.GetActiveScene().name) { Actor.WalkStop (player.transform); } QAdd (Q.dialogtree, "load"); } // load game button
		if (clickedButton != null && clickedUITimer > 0 && clickedButton.codename == "savegame") { clickedUITimer = 0; invOpen = false; if (player.currentRoom == SceneManager.GetActiveScene().name) { Actor.WalkStop (player.transform); } QAdd (Q.dialogtree, "save"); } // save game button
		if (rClickControl) { //this is rclick action stuff
			if (overHot != null || rclickOverDrag != null) { 
				// A click while the right-click prompt is shown (timer above 0.5) uses the
				// selected verb or item as if it had been dragged onto the target.
				if (rclickTimer > 0.5f && mdd == 1) { // clicking while the rclick selection is shown uses the selected entry
					mdd = 2000; clickedTimer = 0; clickedUITimer = 0;
					clickedAction = rclickDrag [rclickID].action; clickedHot = overHot; draggedOverHot = rclickDrag [rclickID]; dragged = rclickDrag [rclickID]; overDrag = rclickOverDrag;
					if (overHot != null && overDrag == null) {
						clickedAction = dragged.action; clickedHot = overHot; draggedOverHot = dragged;
						if (clickedHot != null && clickedHot.walkTo) { if (dragged.action == "item") { usedInv = dragged.gameObject.name; } Actor.WalkTo (player.transform, clickedHot.walkToPoint.position, false); if (Vector2.Distance (new Vector2 (player.transform.position.x, player.transform.position.y), new Vector2 (clickedHot.walkToPoint.position.x, clickedHot.walkToPoint.position.y)) <= 0.15f) { Actor.WalkStop (player.transform); } clickedTimer = 0; }
						if (clickedHot != null && !clickedHot.walkTo) { clickedTimer = 0; triggerTimer = 4; if (clickedHot.stopOnAction) { Actor.WalkStop (player.transform); } if (clickedHot.arrivalLook != Dirs.None) { player.Anims.curDir = clickedHot.arrivalLook; } if (dragged.action == "item") { usedInv = dragged.gameObject.name; } }
					}
					if (overDrag != null) {
						if (overDrag.action == "look" || overDrag.action == "use" || overDrag.action == "talk") { draggedOverDrag1 = overDrag; draggedOverDrag2 = dragged; clickedAction = overDrag.action; triggerTimer = 4; }
						else { draggedOverDrag1 = dragged; draggedOverDrag2 = overDrag; clickedAction = dragged.action; triggerTimer = 4; }
						// A verb dropped on another verb does nothing: triggerTimer goes back to
						// 0, so the action never fires.
						if (draggedOverDrag1.action == "look" || draggedOverDrag1.action == "use" || draggedOverDrag1.action == "talk") { if (draggedOverDrag2.action == "look" || draggedOverDrag2.action == "use" || draggedOverDrag2.action == "talk") { triggerTimer = 0; } } // two verbs do nothing
					}
					dragged = null;
				}
			}
		}
		if (DiagControl.showSelector) { dragged = null; }
		// mdd reaches 0 when the button is let go, so this is the drop.
		if (dragged != null && mdd <= 0) { // dropping the dragged draggable
			if (overHot != null && overDrag == null) { // onto a hotspot
				clickedAction = dragged.action; clickedHot = overHot; draggedOverHot = dragged;
				if (clickedHot != null && clickedHot.walkTo) { if (dragged.action == "item") { usedInv = dragged.gameObject.name; } Actor.WalkTo (player.transform, clickedHot.walkToPoint.position, false); if (Vector2.Distance (new Vector2 (player.transform.position.x, player.transform.position.y), new Vector2 (clickedHot.walkToPoint.position.x, clickedHot.walkToPoint.position.y)) <= 0.15f) { Actor.WalkStop (player.transform); } clickedTimer = 0; }
				if (clickedHot != null && !clickedHot.walkTo) { clickedTimer = 0; triggerTimer = 4; if (clickedHot.stopOnAction) { Actor.WalkStop (player.transform); } if (clickedHot.arrivalLook != Dirs.None) { player.Anims.curDir = clickedHot.arrivalLook; } if (dragged.action == "item") { usedInv = dragged.gameObject.name; } }
			}
			if (overDrag != null) { // onto another draggable
				// When a verb is dropped on an item, or an item on a verb, the verb is put in
				// draggedOverDrag1 and gives the action.
				if (overDrag.action == "look" || overDrag.action == "use" || overDrag.action == "talk") { draggedOverDrag1 = overDrag; draggedOverDrag2 = dragged; clickedAction = overDrag.action; triggerTimer = 4; }
				else { draggedOverDrag1 = dragged; draggedOverDrag2 = overDrag; clickedAction = dragged.action; triggerTimer = 4; }
				if (draggedOverDrag1.action == "look" || draggedOverDrag1.action == "use" || draggedOverDrag1.action == "talk") { if (draggedOverDrag2.action == "look" || draggedOverDrag2.action == "use" || draggedOverDrag2.action == "talk") { triggerTimer = 0; } } // two verbs do nothing
			}
			dragged = null;
		}
		if (qtimer <= -2) { //if you're not doing scripted stuff
			// clickedTimer goes from 3 down to 1 before a plain click acts, which leaves two loops
			// for buttons and drops to claim it first.
			if (clickedTimer == 1 && clickedHot != null && !clickedHot.onlyDragables && clickedHot.walkTo) { clickedAction = "walkto"; Actor.WalkTo(player.transform, clickedHot.walkToPoint.position, false); if (Vector2.Distance (new Vector2 (player.transform.position.x, player.transform.position.y), new Vector2 (clickedHot.walkToPoint.position.x, clickedHot.walkToPoint.position.y)) <= 0.15f) { Actor.WalkStop (player.transform); } clickedTimer = 0; }
			if (clickedTimer == 1 && clickedHot != null && !clickedHot.onlyDragables && !clickedHot.walkTo) { clickedAction = "walkto"; if (clickedHot.stopOnAction) { Actor.WalkStop (player.transform); } clickedTimer = 0; triggerTimer = 4; if (clickedHot.arrivalLook != Dirs.None) { player.Anims.curDir = clickedHot.arrivalLook; } }
			// For walk-to hotspots the action fires only once the player has stopped within 0.2 of
			// the walk point, and the player is snapped onto it.
			if (clickedAction != string.Empty && triggerTimer <= -2 && clickedHot != null && clickedHot.walkTo && !player.isWalking) { if (Vector2.Distance (new Vector2 (player.transform.position.x, player.transform.position.y), new Vector2 (clickedHot.walkToPoint.position.x, clickedHot.walkToPoint.position.y)) < 0.2f) { Debug.Log("arrived at " + clickedHot.descName); player.transform.position = clickedHot.walkToPoint.position; triggerTimer = 4; if (clickedHot.arrivalLook != Dirs.None) { player.Anims.curDir = clickedHot.arrivalLook; } } }
			// A click that no hotspot has taken walks the player to the clicked screen point.
			if (clickedTimer == 1) { clickedAction = string.Empty; clickedHot = null; Actor.WalkToScreenPos (player.transform, clickedPos, false); clickedTimer = 0; } 
		}
		if (triggerTimer > -2) {
			triggerTimer--;
			}
		// triggerTimer runs from 4 down to -2; the action state is cleared at -1, leaving the
		// loops in between for scripts to react to it.
		if (triggerTimer == -1) {
			clickedHot = null;
			draggedOverDrag1 = null;
			draggedOverDrag2 = null;
		}
		// Counts down by 2 per loop while above -3, then by 1 down to -5; -2 or lower means the
		// queue is idle, -3 or lower lets the normal cursor show.
		if (qtimer > -3) { qtimer--; }
			int dc = 0;
			int dd;
		if (qtimer > -5) { qtimer--; }
		// While idle, QIns without a position starts again from the front of the queue.
		if (qtimer <= -2) { qInsID = 0; }
		// The last enter point is only kept for the first half second after a load.
		if (Time.timeSinceLevelLoad >= 0.5f && Time.timeSinceLevelLoad <= 1) { lastEnterPoint = null; }
		// The queue runs only once qtimer has counted down to 0 or below and nothing is paused;
		// items keep running in the same frame until one sets qtimer above 0 or the queue empties.
		while (q.Count > 0 && qtimer <= 0 && pause == 0) { //q is 'queue', qtimer is 'how long the queue should wait'
			// dd marks that the front item was handled this pass, so only one branch runs per item
			// even after QRem moves the next item to index 0.
			dd = 0;
			if (dd == 0 && (string)q[0] == "wait")
				{ 
					// The wait length is counted in FixedUpdate loops; qtimer goes down by 2 each
					// loop while it is above -3.
					qtimer = (int)q1[0];
					QRem(); dd = 1; Debug.Log("waited for " + qtimer.ToString() + " loops!");
				} //wait queueitem
			if (dd == 0 && (string)q[0] == Q.newgame)                   { NewGame(); QRem(); dd = 1; Debug.Log("new game");                                }
			if (dd == 0 && (string)q[0] == Q.loadgame)                  { LoadGame(); QRem(); dd = 1; Debug.Log("load game");                              }
			if (dd == 0 && (string)q[0] == Q.quitgame)                  { Application.Quit(); QRem(); dd = 1; Debug.Log("quit game");                      }
			if (dd == 0 && (string)q[0] == Q.achieve)                   { SteamStuff.UnlockAchievement((string)q1[0]); Debug.Log("achievement " + q1[0]); QRem(); dd = 1; } // steam achievement
			if (dd == 0 && (string)q[0] == Q.addinvfirst)               { AddInventory((string)q1[0],(Transform)q2[0], true); QRem(); dd = 1; Debug.Log("add inv first"); } // etc see add inventory function
			// Queue arguments are cast without checks, so unused optional slots must hold null and
			// used ones the exact type, or the cast throws.
			if (dd == 0 && (string)q[0] == Q.addinvlast)                { AddInventory((string)q1[0],(Transform)q2[0]); QRem(); dd = 1; Debug.Log("add inv last"); } // ***NOTE*** make sure you put (null) if optional variables are not used
			if (dd == 0 && (string)q[0] == Q.removeinv)                 { RemoveInventory((string)q1[0],(Transform)q2[0]); QRem(); dd = 1; Debug.Log("remove inv"); }
			if (dd == 0 && (string)q[0] == Q.playsfx)                   { if (!skipCut) { PlaySFX((int)q1[0],(Vector3)q2[0]); } QRem(); dd = 1; Debug.Log("play sfx");  } // playing sfx logic
			// qtimer of 3 and a reset qInsID give the dialog choices time to appear before later
			// items run.
			if (dd == 0 && (string)q[0] == Q.dialogtree)                { DiagControl.showSelector = true; DiagControl.SetDialogTree((string)q1[0]); qtimer = 3; qInsID = 0; QRem(); dd = 1; Debug.Log("dialog tree"); } // this causes dialog choices to exist
			if (dd == 0 && (string)q[0] == Q.lookatpos)                 { ((Transform)q1[0]).GetComponent<Actor>().lookPosition = (Vector3)q2[0]; QRem(); dd = 1; Debug.Log ("lookatpos"); } // this looks at the queue position
			// Optional arguments are chosen by which of q3 and q4 are null; q4 set with q3 null
			// calls nothing, yet the item is still removed.
			if (dd == 0 && (string)q[0] == "sayblocked")                { if (q3[0] == null && q4[0] == null) { Actor.Say((Transform)q1[0],(string)q2[0], true); } if (q3[0] != null && q4[0] == null) { Actor.Say((Transform)q1[0],(string)q2[0], true, (string)q3[0]); } if (q3[0] != null && q4[0] != null) { Actor.Say((Transform)q1[0],(string)q2[0], true, (string)q3[0], (string)q4[0]); } QRem(); dd = 1; Debug.Log("say blocked!");
			} // this is the Actor.Say - the last variables are optional
			if (dd == 0 && (string)q[0] == "saybg")                     { if (q3[0] == null && q4[0] == null) { Actor.Say((Transform)q1[0],(string)q2[0], false); } if (q3[0] != null && q4[0] == null) { Actor.Say((Transform)q1[0],(string)q2[0], false, (string)q3[0]); } if (q3[0] != null && q4[0] != null) { Actor.Say((Transform)q1[0],(string)q2[0], false, (string)q3[0], (string)q4[0]); } QRem(); dd = 1; Debug.Log("say bg!");  }
			// Blocked walks hold the queue for 5 loops; the waiting until arrival happens
			// elsewhere.
			if (dd == 0 && (string)q[0] == "walktoblocked")             { Actor.WalkTo((Transform)q1[0], (Vector3)q2[0], true); ((Transform)q1[0]).GetComponent<Actor>().safeWalk = false; ((Transform)q1[0]).GetComponent<Actor>().isFolWalking = false; qtimer = 5; QRem(); dd = 1; Debug.Log("walk blocked!");            } //basic walk
			if (dd == 0 && (string)q[0] == "walkto")                    { Actor.WalkTo((Transform)q1[0], (Vector3)q2[0], false); ((Transform)q1[0]).GetComponent<Actor>().safeWalk = false; QRem(); dd = 1; Debug.Log("walk bg!");                                                             } //basic walk bg
			if (dd == 0 && (string)q[0] == Q.safewalkblocked)           { Actor.WalkTo((Transform)q1[0], (Vector3)q2[0], true); ((Transform)q1[0]).GetComponent<Actor>().safeWalk = true; qtimer = 5; QRem(); dd = 1; Debug.Log("safewalk blocked!");           } //basic safewalk
			if (dd == 0 && (string)q[0] == Q.safewalk)                  { Actor.WalkTo((Transform)q1[0], (Vector3)q2[0], false); ((Transform)q1[0]).GetComponent<Actor>().safeWalk = true; QRem(); dd = 1; Debug.Log("safewalk bg!");                                                      } //basic safewalk bg
			if (dd == 0 && (string)q[0] == "walkstop")                  { Actor.WalkStop((Transform)q1[0]); QRem(); dd = 1; Debug.Log("walk stop!"); }
			if (dd == 0 && (string)q[0] == Q.showdispsprite)            { displayDispImage = (bool)q1[0]; QRem(); dd = 1; Debug.Log("show disp sprite UI"); } // these are all dialog-image things
			if (dd == 0 && (string)q[0] == Q.setdispsprite)             { dispImage.sprite = (Sprite)q1[0]; QRem(); dd = 1; Debug.Log("set disp sprite UI"); }
			if (dd == 0 && (string)q[0] == Q.fadeout)                   { fadeout = (bool)q1[0]; QRem(); dd = 1; Debug.Log("fadeout"); } //this is darkness which closes over the screen
			if (dd == 0 && (string)q[0] == Q.infolog)                   { InfoLog((string)q1[0]); QRem(); dd = 1; Debug.Log("infolog"); } //this shows the info-text
			if (dd == 0 && (string)q[0] == Q.sprrendenabled)            { ((SpriteRenderer)q1[0]).enabled = (bool)q2[0]; QRem(); dd = 1; Debug.Log("sprrendenabled"); } //this enables or disables spriterenderers that are not associated with actors
			if (dd == 0 && (string)q[0] == Q.spralpha)                  { if ((SpriteRenderer)q1[0] != null) { ((SpriteRenderer)q1[0]).color = new Color(((SpriteRenderer)q1[0]).color.r,((SpriteRenderer)q1[0]).color.g,((SpriteRenderer)q1[0]).color.b, (float)q2[0]); } QRem(); dd = 1; Debug.Log("spralpha"); } //these are also not tied to a specific object
			if (dd == 0 && (string)q[0] == Q.enablecharshadow)          { if (((Transform)q1[0]).GetComponent<Actor>().shadowSprite != null) { ((Transform)q1[0]).GetComponent<Actor>().shadowSprite.enabled = (bool)q2[0]; } QRem(); dd = 1; Debug.Log("set charshadow"); } // actor shadows
			// If the target room isn't loaded yet this sets qtimer to 1 and leaves the item at the
			// front, so it is tried again next loop until the scene matches goScene.
			if (dd == 0 && (string)q[0] == Q.roomchangepoint)              { if (q1[0] != null) { goScene = (string)q1[0]; } if (q2[0] != null) { enterID = (int)q2[0]; } 
				// The commands queued here go to the back of the queue, after anything already
				// waiting in it.
				player.currentRoom = goScene; if (SceneManager.GetActiveScene().name == goScene) { GameObject[] enters = GameObject.FindGameObjectsWithTag ("EnterPoint"); foreach (GameObject en in enters) { EnterPoint eon = en.GetComponent<EnterPoint> (); if (eon.enterID == enterID) { lastEnterPoint = eon; player.transform.position = new Vector3 (eon.transform.position.x, eon.transform.position.y, player.transform.position.z); if (eon.enterdir != Dirs.None) { player.Anims.curDir = eon.enterdir; } QAdd (Q.wait, 2); if (eon.enterdir != Dirs.None) { QAdd (Q.dir, player.transform, eon.enterdir); } QAdd (Q.pos, player.transform, player.transform.position); QAdd (Q.wait, 2); if (eon.walkabit.magnitude > 0.5f) { QAdd (Q.walkto, player.transform, eon.transform.position + eon.walkabit); } } }  QRem ();  dd = 1; Debug.Log("room change to point!"); enterID = -1; } else { qtimer = 1; }	 dd = 1; } //waits until the target room is loaded, then places the player at the enter point with the matching id
			if (dd == 0 && (string)q[0] == Q.dir)                       { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.Anims.curDir = (Dirs)q2[0]; chercha.walkTurn = 20; if (chercha.Anims.curDir == Dirs.Left) { chercha.spr.sprite = chercha.Anims.currentSprite.left[chercha.Anims.currentSprite.currentFrame]; } if (chercha.Anims.curDir == Dirs.Right) { chercha.spr.sprite = chercha.Anims.currentSprite.right[chercha.Anims.currentSprite.currentFrame]; } if (chercha.Anims.curDir == Dirs.Up) { chercha.spr.sprite = chercha.Anims.currentSprite.up[chercha.Anims.currentSprite.currentFrame]; } if (chercha.Anims.curDir == Dirs.Down) { chercha.spr.sprite = chercha.Anims.currentSprite.down[chercha.Anims.currentSprite.currentFrame]; } chercha.spr.flipX = false; if (chercha.Anims.currentSprite.leftIsRightInverted && chercha.Anims.curDir == Dirs.Left) { chercha.spr.flipX = true; } QRem(); dd = 1; Debug.Log("dir"); }
			if (dd == 0 && (string)q[0] == "forcedir")                  { ((Transform)q1[0]).GetComponent<Actor>().forceDir = (Dirs)q2[0]; QRem(); dd = 1; Debug.Log("forcedir"); } //this will force direction
			if (dd == 0 && (string)q[0] == Q.sethotspotname)            { SetHotspotName((Hotspot)q1[0], (string)q2[0]); QRem(); dd = 1; Debug.Log("hotspotname"); } //this sets the hotspot name
			if (dd == 0 && (string)q[0] == Q.gomusic)                   { gomusic = (int)q1[0]; QRem(); dd = 1; Debug.Log("gomusic"); } //this switches the music
			if (dd == 0 && (string)q[0] == "roomxy")                    { Actor.GlobalActorRoomXY((Transform)q1[0],(string)q2[0],(float)q3[0],(float)q4[0]); QRem(); dd = 1; Debug.Log("roomxy"); } // actor room teleport function
			if (dd == 0 && (string)q[0] == Q.room)                      { goScene = (string)q1[0]; QRem(); dd = 1; Debug.Log("room"); } // room change
			if (dd == 0 && (string)q[0] == Q.partplay)                  { ((ParticleSystem)q1[0]).Play(); QRem(); dd = 1; Debug.Log("partplay"); } //playing partsys
			if (dd == 0 && (string)q[0] == Q.partstop)                  { ((ParticleSystem)q1[0]).Stop(); QRem(); dd = 1; Debug.Log("partstop"); } //stopping partsys
			if (dd == 0 && (string)q[0] == "noskip")                    { noskipCut = true; QRem(); dd = 1; Debug.Log("noskip"); }
			if (dd == 0 && (string)q[0] == "stopskip")                  { skipCut = false; skiptimer = 0; Time.timeScale = 1f; QRem(); dd = 1; Debug.Log("stopskip"); } //stops skipping
			if (dd == 0 && (string)q[0] == Q.forcemusic)                { forcemusic = (int)q1[0]; QRem(); dd = 1; Debug.Log("forcemusic"); }
			if (dd == 0 && (string)q[0] == Q.dothing)                   { Sequences.doThing = (int)q1[0]; QRem(); dd = 1; Debug.Log("dothing " + Sequences.doThing.ToString()); } // sets a global puzzle variable
			if (dd == 0 && (string)q[0] == Q.actoralpha)                { ((Transform)q1[0]).GetComponent<Actor>().spriteAlpha = (float)q2[0]; QRem(); dd = 1; Debug.Log("actoralpha"); } // actor sprite transparency
			if (dd == 0 && (string)q[0] == Q.forceani)                    { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.forceAni = (string)q2[0]; if (chercha.forceAni.Length > 0) { Actor.SetAnimation (chercha.transform, chercha.forceAni, -1, -1, false); } QRem (); dd = 1; Debug.Log("forceani"); } //forcing animation on/off
			if (dd == 0 && (string)q[0] == Q.forceanionceblocked)           { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.forceAni = (string)q2[0]; if (chercha.forceAni.Length > 0) { Actor.SetAnimation (chercha.transform, chercha.forceAni, -1, -1, true); } qtimer = 2; QRem (); dd = 1; Debug.Log("forceanionceblocked"); } //forcing animation once and waiting for it to finish
			if (dd == 0 && (string)q[0] == Q.setaniframe)                  { Actor.SetAnimFrame (((Transform)q1[0]), (int)q2[0]); QRem (); dd = 1; Debug.Log("aniframe"); } // forcing frames to control animation if needed
			if (dd == 0 && (string)q[0] == Q.setanispeed)                 { ((Transform)q1[0]).GetComponent<Actor>().Anims.currentSprite.aniSpeed = (int)q2[0]; QRem (); dd = 1; Debug.Log("anispeed"); } // changing ani speed
			// Actor.FixedUpdate is called straight away so the new animation name takes effect
			// before the next physics step.
			if (dd == 0 && (string)q[0] == Q.setidle1)                    { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.idleAni1 = (string)q2[0]; chercha.FixedUpdate(); QRem (); dd = 1; Debug.Log("idle1"); } // to respectively set idle anims as required
			if (dd == 0 && (string)q[0] == Q.setidle2)                    { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.idleAni2 = (string)q2[0]; chercha.FixedUpdate(); QRem (); dd = 1; Debug.Log("idle2"); } // to respectively set idle anims as required (again)
			if (dd == 0 && (string)q[0] == Q.setwalking)                  { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.walkingAni = (string)q2[0]; chercha.FixedUpdate(); QRem (); dd = 1; Debug.Log("ani walking"); } // walking
			if (dd == 0 && (string)q[0] == Q.settalking)                  { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.talkingAni = (string)q2[0]; chercha.FixedUpdate(); QRem (); dd = 1; Debug.Log("ani talking"); } // talking
			if (dd == 0 && (string)q[0] == Q.setstopped)                  { Actor chercha = ((Transform)q1[0]).GetComponent<Actor>(); chercha.stoppedAni = (string)q2[0]; chercha.FixedUpdate(); QRem (); dd = 1; Debug.Log("ani stopped"); } // stopped
			if (dd == 0 && (string)q[0] == "pos")                         { ((Transform)q1[0]).position = (Vector3)q2[0]; QRem(); dd = 1; Debug.Log("pos"); } // changing pos
			if (dd == 0 && (string)q[0] == "pos2d")                       { ((Transform)q1[0]).position = new Vector3(((Vector3)q2[0]).x, ((Vector3)q2[0]).y, ((Transform)q1[0]).position.z); QRem(); dd = 1; Debug.Log("pos"); } // changing pos, keeping z
			if (dd == 0 && (string)q[0] == Q.FollowOne)                   { folchar1 = null; if (q1[0] != null) { folchar1 = ((Transform)q1[0]).GetComponent<Actor>(); } QRem (); dd = 1; Debug.Log("fol1"); } // following actor
			if (dd == 0 && (string)q[0] == Q.FollowTwo)                   { folchar2 = null; if (q1[0] != null) { folchar2 = ((Transform)q1[0]).GetComponent<Actor>(); } QRem (); dd = 1; Debug.Log("fol2"); } // following actor (fol2)
			if (dd == 0 && (string)q[0] == "rot")                         { ((Transform)q1[0]).eulerAngles = (Vector3)q2[0]; QRem(); dd = 1; Debug.Log("rot"); } // setting rotation
			if (dd == 0 && (string)q[0] == Q.screenshake)                 { shakeScreen = (int)q1[0]; QRem(); dd = 1; Debug.Log("screenshake"); } // screenshake
			if (dd == 0 && (string)q[0] == Q.Twirl)                       { goTwirl = (float)q1[0]; QRem(); dd = 1; Debug.Log("twirl"); } // twirl
			// Lerp items set qtimer to 1 and stay at the front until within the distance, so they
			// run one step per loop and hold the queue until done.
			if (dd == 0 && (string)q[0] == "poslerp")                     { qtimer = 1; ((Transform)q1[0]).position = Vector3.Lerp (((Transform)q1[0]).position, (Vector3)q2[0], (float)q3[0]); if (Vector3.Distance (((Transform)q1[0]).position, (Vector3)q2[0]) < 0.2f) { QRem (); } dd = 1; } // lerp to pos
			// lerpfloat is one shared static, so two eased lerps must never overlap; it is reset
			// to 0 only when the item finishes.
			if (dd == 0 && (string)q[0] == "poslerp2")                    { qtimer = 1; lerpfloat = Mathf.Lerp(lerpfloat, 1f, (float)q3[0]); ((Transform)q1[0]).position = Vector3.Lerp (((Transform)q1[0]).position, (Vector3)q2[0], (float)q3[0] * lerpfloat); if (Vector3.Distance (((Transform)q1[0]).position, (Vector3)q2[0]) < 0.2f) { lerpfloat = 0f; QRem (); } dd = 1; } // eased lerp to pos
			// The >= 0 test always holds; the item ends once the scale is within 0.005 of the
			// target.
			if (dd == 0 && (string)q[0] == "scalelerp")                   { qtimer = 1; lerpfloat = Mathf.Lerp(lerpfloat, 1f, (float)q3[0]); ((Transform)q1[0]).localScale = Vector3.Lerp (((Transform)q1[0]).localScale, (Vector3)q2[0], (float)q3[0] * lerpfloat); if (Vector3.Distance (((Transform)q1[0]).localScale, (Vector3)q2[0]) >= 0f && Vector3.Distance (((Transform)q1[0]).localScale, (Vector3)q2[0]) < 0.005f) { lerpfloat = 0f; QRem (); } dd = 1; } // eased lerp to scale
			// With a rate of 0.4 the ease factor grows by 0.01 of what is left each loop, so this
			// starts far slower than "poslerp2".
			if (dd == 0 && (string)q[0] == "poslerp3")                    { qtimer = 1; lerpfloat = Mathf.Lerp(lerpfloat, 1f, (float)q3[0] * 0.025f); ((Transform)q1[0]).position = Vector3.Lerp (((Transform)q1[0]).position, (Vector3)q2[0], (float)q3[0] * lerpfloat); if (Vector3.Distance (((Transform)q1[0]).position, (Vector3)q2[0]) < 0.3f) { lerpfloat = 0f; QRem (); } dd = 1; } // slower eased lerp to pos
			// Done when every axis is within 2 degrees; DeltaAngle handles the wrap, so 359
			// against 1 counts as 2 degrees apart.
			if (dd == 0 && (string)q[0] == "rotlerp")                     { qtimer = 1; ((Transform)q1[0]).eulerAngles = new Vector3 (Mathf.LerpAngle (((Transform)q1[0]).eulerAngles.x, ((Vector3)q2[0]).x, (float)q3[0]), Mathf.LerpAngle (((Transform)q1[0]).eulerAngles.y, ((Vector3)q2[0]).y, (float)q3[0]), Mathf.LerpAngle (((Transform)q1[0]).eulerAngles.z, ((Vector3)q2[0]).z, (float)q3[0])); if (Mathf.DeltaAngle (((Transform)q1[0]).eulerAngles.x, ((Vector3)q2[0]).x) > -2 && Mathf.DeltaAngle (((Transform)q1[0]).eulerAngles.x, ((Vector3)q2[0]).x) < 2 && Mathf.DeltaAngle (((Transform)q1[0]).eulerAngles.y, ((Vector3)q2[0]).y) > -2 && Mathf.DeltaAngle (((Transform)q1[0]).eulerAngles.y, ((Vector3)q2[0]).y) < 2 && Mathf.DeltaAngle (((Transform)q1[0]).eulerAngles.z, ((Vector3)q2[0]).z) > -2 && Mathf.DeltaAngle (((Transform)q1[0]).eulerAngles.z, ((Vector3)q2[0]).z) < 2) { QRem (); } dd = 1; } // lerp to rotation
			if (dd == 0 && (string)q[0] == "rotlerplocal")                     { qtimer = 1; ((Transform)q1[0]).localEulerAngles = new Vector3 (Mathf.LerpAngle (((Transform)q1[0]).localEulerAngles.x, ((Vector3)q2[0]).x, (float)q3[0]), Mathf.LerpAngle (((Transform)q1[0]).localEulerAngles.y, ((Vector3)q2[0]).y, (float)q3[0]), Mathf.LerpAngle (((Transform)q1[0]).localEulerAngles.z, ((Vector3)q2[0]).z, (float)q3[0])); if (Mathf.DeltaAngle (((Transform)q1[0]).localEulerAngles.x, ((Vector3)q2[0]).x) > -2 && Mathf.DeltaAngle (((Transform)q1[0]).localEulerAngles.x, ((Vector3)q2[0]).x) < 2 && Mathf.DeltaAngle (((Transform)q1[0]).localEulerAngles.y, ((Vector3)q2[0]).y) > -2 && Mathf.DeltaAngle (((Transform)q1[0]).localEulerAngles.y, ((Vector3)q2[0]).y) < 2 && Mathf.DeltaAngle (((Transform)q1[0]).localEulerAngles.z, ((Vector3)q2[0]).z) > -2 && Mathf.DeltaAngle (((Transform)q1[0]).localEulerAngles.z, ((Vector3)q2[0]).z) < 2) { QRem (); } dd = 1; } // lerp to local rotation
			// Projects the target onto the plane at right angles to the object's up vector so
			// LookAt turns only around that axis; the rotation is computed, undone and then
			// blended in.
			if (dd == 0 && (string)q[0] == "turntopos")                   { qtimer = 1; Quaternion rot2 = ((Transform)q1[0]).rotation; float dot = Vector3.Dot (((Transform)q1[0]).up, (Vector3)q2[0] - ((Transform)q1[0]).position); Vector3 project = (Vector3)q2[0] - ((Transform)q1[0]).up * dot; ((Transform)q1[0]).LookAt (project, ((Transform)q1[0]).up); Quaternion rot3 = ((Transform)q1[0]).rotation; ((Transform)q1[0]).rotation = rot2; ((Transform)q1[0]).rotation = Quaternion.Lerp (((Transform)q1[0]).rotation, rot3, (float)q3[0]); if (Quaternion.Angle (rot2, rot3) <= 5f && Quaternion.Angle (rot2, rot3) >= -5f) { QRem (); } dd = 1; } // turn towards a position
			if (dd == 0 && (string)q[0] == "turntopos2")                  { qtimer = 1; lerpfloat = Mathf.Lerp(lerpfloat, 1f, (float)q3[0] * 0.5f); Quaternion rot2 = ((Transform)q1[0]).rotation; float dot = Vector3.Dot (((Transform)q1[0]).up, (Vector3)q2[0] - ((Transform)q1[0]).position); Vector3 project = (Vector3)q2[0] - ((Transform)q1[0]).up * dot; ((Transform)q1[0]).LookAt (project, ((Transform)q1[0]).up); Quaternion rot3 = ((Transform)q1[0]).rotation; ((Transform)q1[0]).rotation = rot2; ((Transform)q1[0]).rotation = Quaternion.Lerp (((Transform)q1[0]).rotation, rot3, (float)q3[0] * lerpfloat); if (Quaternion.Angle (rot2, rot3) <= 5f && Quaternion.Angle (rot2, rot3) >= -5f) { QRem (); lerpfloat = 0f; } dd = 1; } //eased turn towards a position
			// Works out the end rotation and leaves it to a "rotlerp" inserted just behind this
			// item, which does the turning.
			if (dd == 0 && (string)q[0] == "turnto")                      { qtimer = 0; Quaternion rot2 = ((Transform)q1[0]).rotation; ((Transform)q1[0]).LookAt (((Transform)q2[0]).position); Quaternion rot3 = ((Transform)q1[0]).rotation; ((Transform)q1[0]).rotation = rot2; QIns (1, "rotlerp", (Transform)q1[0], rot3.eulerAngles, (float)q3[0]); QRem (); dd = 1; Debug.Log ("turn to!"); } //turn to a transform
			dc++; 
			// 200 items in one loop stops the run, so an item that is never removed or never
			// matched can't freeze the frame; its name is logged.
			if (dc > 200) { Debug.Log ("Loop kept looping! Check your queue, dude: " + (string)q[0]); break; } // tells you which queue item isn't being accepted
			}
		// With character-specific inventory the shared list points to the current player's own
		// list, so changes through either name reach the same list.
		if (useCharSpecificInventory) { inventory = player.inventory; } // gets charspecific inv
		SortInventory();
		Scrolling(); // the camera steps once a fixed step
	} //fixedupdate ends

	public void Scrolling() { //<---camera scrolling
		if (player == null) { return; }
		Vector3 Ideal = player.transform.position;
		// Aims at a screen-sized grid, 16 by 9 units, with y offset by 1; for example player x 23
		// rounds to 16 and y 12 gives round(13/9)*9+1 = 10.
		Ideal = new Vector3(Mathf.Round(Ideal.x / 16) * 16, Mathf.Round((Ideal.y + 1f)/ 9) * 9 + 1f, Ideal.z);
		if (scrollTo != Vector3.zero) { Ideal = scrollTo; }
		// st1 flips every call, so the speed tiers take turns and the camera speeds up in steps
		// the farther it is from its target.
		st1++; if (st1 >= 2) { st1 = 0; }
		int loops = 1;
		// In the first 0.2 seconds the step runs 100 times so the camera starts close to its
		// target instead of sliding in.
		if (Time.timeSinceLevelLoad < 0.20f) { loops = 100; }
		for (int i = 0; i < loops; i++) {
			if (loops > 5) { t1 = 5; }
			// t1 only matters as a gate; it is reset on every step, so the move runs every pass.
			if (player.Anims.currentSprite.isaniTimer != 1) { t1++; }
			if (player.Anims.currentSprite.isaniTimer == 1 || t1 >= 0) {
				t1 = 0;
				if (sCam.transform.position.x < Ideal.x && st1 == 0) { sCam.transform.position = sCam.transform.position + new Vector3(0.1f, 0f, 0f); } // the further away the camera is, the faster it moves
				if (sCam.transform.position.x > Ideal.x && st1 == 0) { sCam.transform.position = sCam.transform.position - new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.x < Ideal.x - 4f && st1 == 1) { sCam.transform.position = sCam.transform.position + new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.x > Ideal.x + 4f && st1 == 1) { sCam.transform.position = sCam.transform.position - new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.x < Ideal.x - 6f && st1 == 0) { sCam.transform.position = sCam.transform.position + new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.x > Ideal.x + 6f && st1 == 0) { sCam.transform.position = sCam.transform.position - new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.x < Ideal.x - 8f && st1 == 1) { sCam.transform.position = sCam.transform.position + new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.x > Ideal.x + 8f && st1 == 1) { sCam.transform.position = sCam.transform.position - new Vector3(0.1f, 0f, 0f); }
				if (sCam.transform.position.y < Ideal.y && st1 == 0) { sCam.transform.position = sCam.transform.position + new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y > Ideal.y && st1 == 0) { sCam.transform.position = sCam.transform.position - new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y < Ideal.y - 5f && st1 == 1) { sCam.transform.position = sCam.transform.position + new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y > Ideal.y + 5f && st1 == 1) { sCam.transform.position = sCam.transform.position - new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y < Ideal.y - 8f && st1 == 0) { sCam.transform.position = sCam.transform.position + new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y > Ideal.y + 8f && st1 == 0) { sCam.transform.position = sCam.transform.position - new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y < Ideal.y - 12f && st1 == 1) { sCam.transform.position = sCam.transform.position + new Vector3(0f, 0.1f, 0f); }
				if (sCam.transform.position.y > Ideal.y + 12f && st1 == 1) { sCam.transform.position = sCam.transform.position - new Vector3(0f, 0.1f, 0f); }
				GameObject scrollo = GameObject.FindGameObjectWithTag ("ScrollLimit");
				if (scrollo != null) { BoxCollider2D leo = scrollo.GetComponent<BoxCollider2D> ();
					// Clamping keeps a half screen of 16 by 9 inside the ScrollLimit box, so the
					// box must be at least 32 by 18 or both clamps apply in turn.
					if (sCam.transform.position.x < leo.bounds.min.x + 16f) { sCam.transform.position = new Vector3 (leo.bounds.min.x + 16f, sCam.transform.position.y, sCam.transform.position.z); }
					if (sCam.transform.position.x > leo.bounds.max.x - 16f) { sCam.transform.position = new Vector3 (leo.bounds.max.x - 16f, sCam.transform.position.y, sCam.transform.position.z); }
					if (sCam.transform.position.y < leo.bounds.min.y + 9f) { sCam.transform.position = new Vector3 (sCam.transform.position.x, leo.bounds.min.y + 9f, sCam.transform.position.z); }
					if (sCam.transform.position.y > leo.bounds.max.y - 9f) { sCam.transform.position = new Vector3 (sCam.transform.position.x, leo.bounds.max.y - 9f, sCam.transform.position.z); }
				}
			}
		}
		// Rounds the camera to a tenth of a unit to match the 0.1 steps.
		sCam.transform.position = new Vector3 (Mathf.Round (sCam.transform.position.x * 10) / 10, Mathf.Round (sCam.transform.position.y * 10) / 10, sCam.transform.position.z); //camera pixel-decimal function
	} // end of scrolling


	void OnGUI() { //ui stuff
		if (!uiInit) { uiInit = true; Dragable.dragables = FindObjectsOfType<Dragable> (); } //get relevant draggable list
		// Moving the dragged item to the last sibling draws it above the other UI.
		if (dragged != null) { dragged.image.rectTransform.position = GUIUtility.ScreenToGUIPoint (cursorPos); dragged.transform.SetSiblingIndex (dragged.transform.parent.childCount - 1); } // you're dragging the thing, it's drawn last
		foreach (Touch touch in Input.touches) { 
				mouseCur.rectTransform.position = GUIUtility.ScreenToGUIPoint(touch.position);
				cursorPos = mouseCur.transform.position;
		}
		// A moving mouse overrides a touch position in the same frame.
		if (Input.GetAxis ("Mouse X") != 0 || Input.GetAxis ("Mouse Y") != 0) { mouseCur.rectTransform.position = GUIUtility.ScreenToGUIPoint (Input.mousePosition); cursorPos = mouseCur.transform.position; } // mouse cursor
		if (Actor.playerGamePadWalked) { // right stick places the cursor around the player
			if (rXaxis < -0.3f || rXaxis > 0.3f || rYaxis < -0.3f || rYaxis > 0.3f) {
				float xo = 0f; float yo = 0f;
				if (rXaxis > 0.3f) { xo = 4f; }
				if (rXaxis < -0.3f) { xo = -4f; }
				if (rYaxis > 0.3f) { yo = -3.5f; }
				// The right stick points the cursor to one of eight spots around the player, 2
				// units above their feet.
				if (rYaxis < -0.3f) { yo = 4.5f; }
				mouseCur.transform.position = Actor.cam.WorldToScreenPoint (player.transform.position + Vector3.up * 2f + new Vector3 (xo, yo, 0f)); cursorPos = mouseCur.transform.position;
			}
		}
		if (lXaxis != 0 || lYaxis != 0) { //left stick moves the cursor
			// Cursor speed scales with screen size over 320 by 180, so it crosses the screen in
			// the same time at any resolution.
			float xo = Screen.width / 320f; float yo = Screen.height / 180f;
			mouseCur.transform.position += new Vector3 (lXaxis * Time.deltaTime * 150f * xo, lYaxis * Time.deltaTime * -150f * yo, 0f);
			if (mouseCur.transform.position.x > Screen.width) { mouseCur.transform.position = new Vector3 (Screen.width, mouseCur.transform.position.y, mouseCur.transform.position.z); }
			if (mouseCur.transform.position.x < 0f) { mouseCur.transform.position = new Vector3 (0f, mouseCur.transform.position.y, mouseCur.transform.position.z); }
			if (mouseCur.transform.position.y > Screen.height) { mouseCur.transform.position = new Vector3 (mouseCur.transform.position.x, Screen.height, mouseCur.transform.position.z); }
			if (mouseCur.transform.position.y < 0f) { mouseCur.transform.position = new Vector3 (mouseCur.transform.position.x, 0f, mouseCur.transform.position.z); }
			cursorPos = mouseCur.transform.position;
		}
		mouseCurWait.transform.position = mouseCur.transform.position;
		if (qtimer > -3) { if (mouseCur.enabled == true || mouseCurWait.enabled == false || Sequences.roomtimer <= 9) { mouseCur.enabled = false; mouseCurWait.enabled = true; } } //wait cursor control
		if (qtimer <= -3 || DiagControl.showSelector) { if (Sequences.roomtimer >= 10) { if (mouseCur.enabled == false || mouseCurWait.enabled == true) { mouseCurWait.enabled = false; mouseCur.enabled = true; } } } //keep the normal cursor once the room is loaded
		if (displayDispImage) { if (dispImage.color.a < 1f) { dispImage.color = new Color(1f, 1f, 1f, Mathf.Lerp (dispImage.color.a, 1f, 10f * Time.deltaTime)); dispImage.rectTransform.sizeDelta = new Vector2(dispImage.sprite.texture.width, dispImage.sprite.texture.height); } } // image show fade
		if (!displayDispImage) { if (dispImage.color.a > 0f) { dispImage.color = new Color(1f, 1f, 1f, Mathf.Lerp (dispImage.color.a, 0f, 10f * Time.deltaTime)); } } // image hide fade
		rclickDrag.Clear (); // right clickage
		rclickDrag.Add (Look.GetComponent<Dragable> ());
		rclickDrag.Add (Use.GetComponent<Dragable> ());
		rclickDrag.Add (Talk.GetComponent<Dragable> ()); // add rclicks
		foreach (Dragable drag in Dragable.dragables) { // this moves draggables back and adds inventory items to the rclick list
			// Draggables that aren't items ease back to their home position once let go.
			if (dragged != drag && drag.isDraggable && drag.action != "item" && drag.transform.localPosition != drag.opos) { drag.transform.localPosition = Vector3.Lerp (drag.transform.localPosition, drag.opos, 16f * Time.deltaTime); } // dragged button move function
			if (drag.action != "item" && drag.isButton) { if (drag.transform.localScale != drag.oscale) { drag.transform.localScale = Vector3.Lerp (drag.transform.localScale, drag.oscale, 5f * Time.deltaTime); } } // dragged button size function
			if (drag.action == "item" && player != null && player.inventory != null && player.inventory.Contains(drag.transform.name)) { rclickDrag.Add (drag); } // rclick list gets inventory content
		}
		if (rClickControl && qtimer <= -3 && initialized) { rClick.transform.position = mouseCur.transform.position + new Vector3(1f,1f, 0f); // position onscreen rclick widget
				if (waitClick > 0 && !Input.GetMouseButton (1)) { waitClick--; } // rclick wait
				// Right click cycles only the three verbs, ids 0 to 2.
				if (Input.GetMouseButton (1) && waitClick <= 0) { waitClick = 2; rclickID++; rclickTimer = 5.0f; if (rclickID >= 3) { rclickID = 0; } } // rclick cycles the verbs
				// Scrolling up moves to the inventory part of the list, which starts at id 3, and
				// wraps back to the first item after the last.
				if (Input.mouseScrollDelta.y == 0 && waitScroll > 0) { waitScroll--; } if (waitScroll == 0) { if (Input.mouseScrollDelta.y >= 0.1f && player.inventory.Count > 0) { waitScroll = 3; rclickTimer = 5.5f; if (rclickID < 2) { rclickID = 2; } rclickID++; if (rclickID >= rclickDrag.Count) { rclickID = 3; } } }
				// Scrolling down wraps to the last item when it passes the first one at id 3.
				if (waitScroll == 0) { if (Input.mouseScrollDelta.y <= -0.1f && player.inventory.Count > 0) { waitScroll = 3; rclickTimer = 5.5f;  rclickID--; if (rclickID <= 2) { rclickID = rclickDrag.Count - 1; } } } // scrolling cycles the inventory items
				// The list is rebuilt every OnGUI call, so the index is clamped in case items were
				// removed.
				if (rclickID < 0) { rclickID = 0; } if (rclickID >= rclickDrag.Count) { rclickID = rclickDrag.Count - 1; } // clamp the selection
				rClick.sprite = rclickDrag [rclickID].image.sprite; rClick2.sprite = rclickDrag [rclickID].image.sprite;
				if (rclickTimer > 0) { rclickTimer -= 2.0f * Time.deltaTime; } // rclick prompt fades
				// The prompt's alpha is the timer itself, so it stays fully visible until the
				// timer falls below 1.
				Color gc = rClick.color; Color gc2 = rClick2.color; gc.a = rclickTimer; gc2.a = rclickTimer; rClick.color = gc; rClick2.color = gc2;
			} else {
				if (rclickTimer > 0) { rclickTimer -= 6.0f * Time.deltaTime; } // rclick prompt fade out
				Color gc = rClick.color; Color gc2 = rClick2.color; gc.a = rclickTimer; gc2.a = rclickTimer; rClick.color = gc; rClick2.color = gc2; 
			}
	} //end of ongui

	void LateUpdate() {
	}

	/// <summary>
	/// Tests the cursor against the rect in the rect's own space, so rotation and scale are taken
	/// into account.
	/// </summary>
	public static bool MouseInRectangle(RectTransform rect) { bool returnthis = false;
		Vector2 localPos = rect.InverseTransformPoint (cursorPos);
		if (rect.rect.Contains (localPos)) { returnthis = true; }
		return returnthis;
	} // whether the cursor is inside the rect

	void SortInventory() {
		float i1 = 0f; float i2 = 0f; // this is the column and row for inventory
		foreach (Dragable ob in items) {
			// Items not held are moved 2000 units off and hidden, but keep their place in the item
			// order.
			if (ob != dragged && !inventory.Contains (ob.gameObject.name)) { ob.transform.localPosition = new Vector3 (0f, 2000f, 0f); } // moves items not in inv offscreen
			if (ob.transform.localScale != new Vector3 (1f, 1f, 1f)) { ob.transform.localScale = new Vector3 (1f, 1f, 1f); }
			// Losing an item while dragging it cancels the drag.
			if (ob == dragged && !inventory.Contains (ob.gameObject.name)) { dragged = null; } //<--removes dragged if you don't have it
			if (ob == dragged && ob.transform.parent != menuHolder) { ob.transform.SetParent(menuHolder); } // sets parent if dragged
			if (ob != dragged) { 
				if (ob.transform.parent != invWindow) { ob.transform.SetParent(invWindow); } // sets non-dragged inventory parent
				// Slots are 31 wide and 32 tall, 6 per row; for example the 8th held item (index
				// 7) sits at column 1, row 1: invPos plus (51, -63).
				if (inventory.Contains(ob.gameObject.name) && ob.transform.localPosition != invPos.localPosition + new Vector3(i1 * 31f, i2 *- 32f, 0f) + new Vector3(20f, -31f, 0f)) { ob.transform.localPosition = invPos.localPosition + new Vector3(i1 * 31f, i2 *- 32f, 0f) + new Vector3(20f, -31f, 0f); } // slot position
				// opos is only updated for items not being dragged, so a dropped item eases back
				// to its slot.
				ob.opos = ob.transform.localPosition; // original position to return to
			} //^: not dragged
			if (inventory.Contains (ob.gameObject.name)) { if (ob.image.enabled == false) { ob.image.enabled = true; }
				i1++; if (i1 >= 6f) { i1 = 0; i2++; } //6 items per row
			} else { if (ob.image.enabled == true) { ob.image.enabled = false; } } // hide items not in inv
		}
	} // end of sort inventory

	/// <summary>
	/// With character-specific inventory and no actor given the item goes to the current player; a
	/// name already held is never added twice.
	/// </summary>
	public static void AddInventory(string name, Transform who = null, bool addbeginning = false) { if (!useCharSpecificInventory && !inventory.Contains(name)) { if (!addbeginning) { inventory.Add (name); } if (addbeginning) { inventory.Insert (0, name); } } if (useCharSpecificInventory) { if (who == null) { who = player.transform; } } if (who != null) { Actor ww = who.GetComponent<Actor>(); if (useCharSpecificInventory && !ww.inventory.Contains(name)) { if (!addbeginning) { ww.inventory.Add (name); } if (addbeginning) { ww.inventory.Insert (0, name); } } } }
	/// <summary>
	/// Removes only the first match of the name.
	/// </summary>
	public static void RemoveInventory(string name, Transform who = null) { if (!useCharSpecificInventory && inventory.IndexOf(name) >= 0) { inventory.RemoveAt(inventory.IndexOf(name)); } if (useCharSpecificInventory) { if (who == null) { who = player.transform; } } if (who != null) { Actor ww = who.GetComponent<Actor>(); if (useCharSpecificInventory && ww.inventory.IndexOf(name) >= 0) { ww.inventory.RemoveAt(ww.inventory.IndexOf(name)); } } }
	/// <summary>
	/// All nine lists must grow together: one command sits at the same index in q and in q1..q8,
	/// and unused arguments are stored as null.
	/// </summary>
	public static void QAdd(string qq, object qq1 = null, object qq2 = null, object qq3 = null, object qq4 = null, object qq5 = null, object qq6 = null, object qq7 = null, object qq8 = null) { q.Add (qq); q1.Add (qq1); q2.Add (qq2); q3.Add (qq3); q4.Add (qq4); q5.Add (qq5); q6.Add (qq6); q7.Add (qq7); q8.Add (qq8); qInsID = 0; } // add queueitem
	/// <summary>
	/// Throws if the queue is empty; callers only call it while q.Count &gt; 0.
	/// </summary>
	public static void QRem() { q.RemoveAt (0); q1.RemoveAt (0); q2.RemoveAt (0); q3.RemoveAt (0); q4.RemoveAt (0); q5.RemoveAt (0); q6.RemoveAt (0); q7.RemoveAt (0); q8.RemoveAt (0); } //remove first queue  item
	/// <summary>
	/// Each call inserts after the previous one, so several QIns calls in a row keep their order at
	/// the front of the queue; for example three calls land at 0, 1 and 2.
	/// </summary>
	public static void QIns(string qq, object qq1 = null, object qq2 = null, object qq3 = null, object qq4 = null, object qq5 = null, object qq6 = null, object qq7 = null, object qq8 = null) { int ijk = M.qInsID; q.Insert (ijk, qq); q1.Insert (ijk, qq1);  q2.Insert (ijk, qq2); q3.Insert (ijk, qq3); q4.Insert (ijk, qq4); q5.Insert (ijk, qq5); q6.Insert (ijk, qq6); q7.Insert (ijk, qq7); q8.Insert (ijk, qq8); qInsID++; } // insert queueitem at qInsID
	/// <summary>
	/// Takes an explicit position and leaves qInsID alone; "turnto" uses position 1 so its
	/// "rotlerp" runs right after the current item is removed.
	/// </summary>
	public static void QIns(int pos, string qq, object qq1 = null, object qq2 = null, object qq3 = null, object qq4 = null, object qq5 = null, object qq6 = null, object qq7 = null, object qq8 = null) { q.Insert (pos, qq); q1.Insert (pos, qq1);  q2.Insert (pos, qq2); q3.Insert (pos, qq3); q4.Insert (pos, qq4); q5.Insert (pos, qq5); q6.Insert (pos, qq6); q7.Insert (pos, qq7); q8.Insert (pos, qq8); } // insert queueitem at a given position
	/// <summary>
	/// All three keys are assumed to exist together; checking only "_x" means a missing "_y" would
	/// throw on Add.
	/// </summary>
	public static void SetV3(string key, Vector3 val) { if (M.data.ContainsKey (key + "_x")) { M.data [key + "_x"] = "" + val.x; M.data [key + "_y"] = "" + val.y; M.data [key + "_z"] = "" + val.z; } 
		else { M.data.Add (key + "_x", "" + val.x); M.data.Add (key + "_y", "" + val.y); M.data.Add (key + "_z", "" + val.z); } } //setting vec3 type variable
	/// <summary>
	/// Missing or unreadable parts become 0, so an unknown key returns Vector3.zero.
	/// </summary>
	public static Vector3 GetV3(string key) { string x=string.Empty; string y=string.Empty; string z=string.Empty; float xx=0f; float yy=0f; float zz=0f; M.data.TryGetValue(key + "_x", out x); M.data.TryGetValue(key + "_y", out y); M.data.TryGetValue(key + "_z", out z); float.TryParse(x, out xx); float.TryParse(y, out yy); float.TryParse(z, out zz); return new Vector3(xx,yy,zz); } //getting vec3 type variable
	public static bool KeyExists(string key) { return M.data.ContainsKey (key); }
	/// <summary>
	/// Values are stored as text in the current culture, and TryParse reads them back the same way;
	/// a missing key reads as 0, false or null.
	/// </summary>
	public static void SetFloat(string key, float val) { if (M.data.ContainsKey (key)) { M.data [key] = "" + val; } else { M.data.Add (key, ""+val); } } // setting float var
	public static float GetFloat(string key) { string x=string.Empty; float xx=0f; M.data.TryGetValue(key, out x); float.TryParse(x, out xx); return xx; } // getting float var
	public static void SetBool(string key, bool val) { if (M.data.ContainsKey (key)) { M.data [key] = "" + val; } else { M.data.Add (key, ""+val); } } // setting bool var
	public static bool GetBool(string key) { string x=string.Empty; bool xx=false; M.data.TryGetValue(key, out x); bool.TryParse(x, out xx); return xx; } // getting bool var
	public static void SetString(string key, string val) { if (M.data.ContainsKey (key)) { M.data [key] = val; } else { M.data.Add (key, val); } } // setting string var
	/// <summary>
	/// Returns null, not an empty string, for a missing key.
	/// </summary>
	public static string GetString(string key) { string x=string.Empty; M.data.TryGetValue(key, out x); return x; } // getting string var
	/// <summary>
	/// Writes every key in data, not only the ones set here, so room data from
	/// SceneChanger.SaveRoomData and any other SetX calls go into the file as well.
	/// </summary>
	public static void SaveGame(bool init = false) {
		SetString ("goscene", goScene);
		// player must not be null here or this throws, and that includes the init save.
		SetString ("player", player.gameObject.name);
		if (folchar1 != null) { SetString ("folchar1", folchar1.gameObject.name); }
		if (folchar2 != null) { SetString ("folchar2", folchar2.gameObject.name); }
		// Followers are saved as an empty string when absent, and LoadGame treats an empty string
		// as "no follower".
		if (folchar1 == null) { SetString ("folchar1", string.Empty); }
		if (folchar2 == null) { SetString ("folchar2", string.Empty); }
		SetFloat ("invcount", inventory.Count);
		int i = 0;
		// Each item goes under "inv_0", "inv_1" and so on; keys from a longer earlier inventory
		// stay in data, but LoadGame only reads up to invcount.
		foreach (string objo in inventory) { SetString ("inv_" + i.ToString (), objo); i++; }
		foreach (DialogTree diag in DiagControl.self.dialogTrees) { // dialog states
			int ii = 0; 
			foreach (Dialog dg in diag.tree) {
				// Keys take the form treeName + "_active_" + index, so reordering entries in a
				// tree moves saved states onto other entries.
				SetBool (diag.treeName + "_active_" + ii.ToString (), dg.active);
				SetBool (diag.treeName + "_pdis_" + ii.ToString (), dg.permaDisable);
				ii++;
			}
		}
		SceneChanger.SaveRoomData ();
		if (!init) {
			using (BinaryWriter writer = new BinaryWriter (File.Open (savename + "s" + saveslot, FileMode.Create)))
			{
				// Null values are skipped because BinaryWriter.Write(string) throws on null; the
				// key is logged instead.
				foreach (KeyValuePair<string, string> kvp in data) { if (kvp.Value != null) { writer.Write (kvp.Key); writer.Write (kvp.Value); } else { Debug.Log ("null val on key " + kvp.Key); } }
			}
		}
		//the init save is the starting state used for a new game
		if (init) {
			// The init file is written once, at the end of the startup pass through every scene,
			// and NewGame later loads it as the fresh game state.
			using (BinaryWriter writer = new BinaryWriter (File.Open (savename + "init", FileMode.Create)))
			{
				foreach (KeyValuePair<string, string> kvp in data) { if (kvp.Value != null) { writer.Write (kvp.Key); writer.Write (kvp.Value); } else { Debug.Log ("null val on key " + kvp.Key); } }
			}
		}
	} // end of save

	public static void LoadGame(bool init = false) {
		// Either the slot save is read (init false) or the starting-state file "init" (init true);
		// if the chosen file is missing nothing is cleared or loaded and the current state stays
		// as it is.
		if (File.Exists (savename + "s" + saveslot) && !init || File.Exists (savename + "init") && init) {
			// Data is cleared before reading because Dictionary.Add throws on a duplicate key, so
			// reading on top of old keys would fail.
			M.data.Clear ();
			if (!init) {
				using (BinaryReader reader = new BinaryReader (File.Open (savename + "s" + saveslot, FileMode.Open)))
				{
					while (true) { string k = reader.ReadString(); string v = reader.ReadString();
						M.data.Add (k, v);
						// Stops exactly at end of stream; a file cut off mid-pair throws from
						// ReadString instead of ending the loop.
						if (reader.BaseStream.Position == reader.BaseStream.Length) { break; }
					}
				}
				goScene = GetString ("goscene");
				// load above zero holds off the screen fade in FixedUpdate while the loaded scene
				// gets set up.
				load = 5;
			}
			if (init) {
				using (BinaryReader reader = new BinaryReader (File.Open (savename + "init", FileMode.Open)))
				{
					while (true) { string k = reader.ReadString(); string v = reader.ReadString();
						M.data.Add (k, v);
						if (reader.BaseStream.Position == reader.BaseStream.Length) { break; }
					}
				}
				goScene = GetString ("goscene");
				load = 5;
			}
			Actor.SetPlayer (M.GetString ("player"));
			folchar1 = null; folchar2 = null;
			// Follower names are looked up in the open scene by GameObject.Find, so a saved
			// follower must exist under that exact name when loading.
			if (GetString ("folchar1") != string.Empty) { folchar1 = GameObject.Find(GetString ("folchar1")).GetComponent<Actor> (); }
			if (GetString ("folchar2") != string.Empty) { folchar2 = GameObject.Find(GetString ("folchar2")).GetComponent<Actor> (); }
			foreach (DialogTree diag in DiagControl.self.dialogTrees) {
				int ii = 0;
				foreach (Dialog dg in diag.tree) {
					// Dialog entries missing from the save are first written from their current
					// state, so trees added after a save keep their defaults and get saved next
					// time.
					if (!KeyExists (diag.treeName + "_active_" + ii.ToString ())) { SetBool (diag.treeName + "_active_" + ii.ToString (), dg.active); }
					if (!KeyExists (diag.treeName + "_pdis_" + ii.ToString ())) { SetBool (diag.treeName + "_pdis_" + ii.ToString (), dg.permaDisable); }
					if (KeyExists (diag.treeName + "_active_" + ii.ToString ())) { dg.active = GetBool (diag.treeName + "_active_" + ii.ToString ()); }
					if (KeyExists (diag.treeName + "_pdis_" + ii.ToString ())) { dg.permaDisable = GetBool (diag.treeName + "_pdis_" + ii.ToString ()); }
					ii++;
				}
			}
			inventory.Clear (); 
			// invcount is stored as a float through SetFloat, so it is cast back to int here; a
			// missing key parses to 0 and leaves the inventory empty.
			int invcount = (int)GetFloat ("invcount");
			// Items are read back in index order, so the order of the saved inventory is kept.
			for (int i = 0; i < invcount; i++) { inventory.Add (M.GetString ("inv_" + i.ToString ())); }
			Sequences.roomtimer = -1; // restarts the room timer so the loaded room sets up
		}
	} // end of Load

	/// <summary>
	/// roomtimer is set to -1 and the fader to full black before loading the init state, so the new
	/// room sets itself up unseen; goScene is overwritten right after by the loaded "goscene" if
	/// the init file exists.
	/// </summary>
	public static void NewGame() { skiptimer = 0; skipCut = false; Time.timeScale = 1f; Sequences.roomtimer = -1; SetString ("test", "hey"); goScene = "dummyboy"; self.fader.color = new Color(0f, 0f, 0f, 1f); LoadGame (true); }
	public static Transform T (string name) { return GameObject.Find (name).transform; }
	public static Actor TAct (string name) { return GameObject.Find (name).GetComponent<Actor> (); }
	public static Hotspot TActHot (string name) { return GameObject.Find (name).GetComponentInChildren<Hotspot>(); }
	/// <summary>
	/// Only sets clip and volume on the new copy; playing and cleanup rely on the soundPlayObj
	/// prefab.
	/// </summary>
	public static void PlaySFX(int clipID, Vector3 pos) { AudioSource assuser = Instantiate (self.soundPlayObj, pos, new Quaternion()).GetComponent<AudioSource>(); assuser.clip = self.sfx[clipID]; assuser.volume = sfxvol; }
	public static void SetDispImage(Sprite spr, bool show) { self.dispImage.sprite = spr; self.displayDispImage = show; }
	public static void SetDispImage(Sprite spr) { self.dispImage.sprite = spr; }
	public static void SetDispImage(bool show) { self.displayDispImage = show; }
	/// <summary>
	/// The default time is 180 loops; the text is translated when set, not when shown.
	/// </summary>
	public static void InfoLog(string text, int time = 180) { infoTimer = time; infoText = GetTrans(text); }
	/// <summary>
	/// Rounds each component to the nearest multiple of multi; with multi 1, (3.6, -2.4, 0) becomes
	/// (4, -2, 0).
	/// </summary>
	public static Vector3 RoundV3(Vector3 v3, float multi = 1f) { return new Vector3 (Mathf.Round (v3.x / multi) * multi, Mathf.Round(v3.y / multi) * multi, Mathf.Round(v3.z / multi) * multi); }
	public static string GetTrans(string text) { string resultis = text; 
		if (M.language == "german") {
			// A German line is used only when it has at least 2 characters; otherwise the English
			// text given is returned.
			foreach (TranslationSets perf in M.trans.sets) { foreach (Lines pan in perf.lines) { if (pan.english == text) { if (pan.german != null && pan.german.Length >= 2) { resultis = pan.german; break; } } } }
		}
		return resultis;
	}
	/// <summary>
	/// Clearing islang together with englDesc makes the new name the base text for later
	/// translation.
	/// </summary>
	public static void SetHotspotName(Hotspot hot, string newname) { hot.descName = newname; hot.englDesc = newname; hot.islang = string.Empty; }

}
