using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PolyNav;

/// <summary>
/// A character in a room: walks through its PolyNavAgent, talks on M's dialog text and plays its
/// animations by direction. M, SceneChanger and the scripts use it through the statics below,
/// passing the actor's transform.
/// </summary>
public class Actor : MonoBehaviour {

	public static Camera cam; // the camera that screen points are converted with
	public static bool playerGamePadWalk = true; // the player walks with the D-pad (M turns it off on WebGL)
	public static bool playerGamePadWalked = false; // set once the player has walked with the pad
	static Actor speaker; // whose line M.self.diagText shows

	public Animations Anims = new Animations();
	public SpriteRenderer spr;
	public SpriteRenderer shadowSprite;
	public List<string> inventory = new List<string>();
	public string currentRoom = string.Empty; // a global actor shows only in this room
	public bool globalActor;
	public bool isWalking;
	public bool isFolWalking; // walking after the player as M.folchar1/folchar2
	public bool safeWalk; // while a safe walk is underway, the player's clicks (WalkToScreenPos) don't redirect this actor
	public Vector3 lookPosition; // turns once to face this point (left or right), then it is cleared to zero
	public int walkTurn; // steps left in which walking doesn't turn the actor ("dir" sets 20)
	public Dirs forceDir = Dirs.None;
	public string forceAni = string.Empty; // wins over every other animation while not empty
	public string stoppedAni = "stopped";
	public string walkingAni = "walking";
	public string talkingAni = "talking";
	public string idleAni1 = string.Empty;
	public string idleAni2 = string.Empty;
	public float spriteAlpha = 1f;
	public int ai;

	int idleWait = 250; // 5 s standing still (50 fixed steps a second) before the idle animations
	float folDist = 2f; // a follower walks after the player once further than this (folchar2: one more)
	float sayHeight = 4f; // the line is shown this far above the speaker's feet
	PolyNavAgent agent;
	bool walkBlocked, sayBlocked, aniOnce, padWalking;
	bool wasShown = true, shadowWanted = true;
	int sayTimer, idleTimer, noPath, folTimer;
	string sayAni, sayAfterAni;
	Vector3 lastPos;

	void Awake() {
		if (cam == null) { cam = Camera.main; }
		// A global actor goes along from room to room (M keeps it as player or follower); a room's
		// copy of one that is already there destroys itself, as M's doubles do.
		if (globalActor) {
			foreach (Actor a in FindObjectsOfType<Actor>()) { if (a != this && a.globalActor && a.name == name) { Destroy(gameObject); return; } }
			DontDestroyOnLoad(gameObject);
		}
		Init();
		if (shadowSprite != null) { shadowWanted = shadowSprite.enabled; }
		lastPos = transform.position;
		Agent();
	}

	// Safe to call again: fills what the scene left empty, so currentSprite is never null.
	void Init() {
		if (Anims == null) { Anims = new Animations(); }
		if (Anims.currentSprite == null) {
			Anims.currentSprite = FindAni(stoppedAni);
			if (Anims.currentSprite == null && Anims.Sprites != null && Anims.Sprites.Length > 0) { Anims.currentSprite = Anims.Sprites[0]; }
			if (Anims.currentSprite == null) { Anims.currentSprite = new AnimHolder(); }
		}
		if (spr == null) { spr = GetComponent<SpriteRenderer>(); }
		if (inventory == null) { inventory = new List<string>(); }
	}

	PolyNavAgent Agent() {
		if (agent == null) {
			agent = GetComponent<PolyNavAgent>();
			if (agent != null) { agent.OnDestinationReached += Arrived; agent.OnDestinationInvalid += Arrived; }
		}
		return agent;
	}

	void Arrived() { isWalking = false; walkBlocked = false; isFolWalking = false; }

	AnimHolder FindAni(string name) {
		if (string.IsNullOrEmpty(name) || Anims.Sprites == null) { return null; }
		foreach (AnimHolder h in Anims.Sprites) { if (h != null && h.animName == name) { return h; } }
		return null;
	}

	// M also calls this directly, so a new animation name takes effect at once.
	public void FixedUpdate() {
		Init();
		if (cam == null) { cam = Camera.main; if (cam == null && M.self != null) { cam = M.self.sCam; } } // the old camera went with its room
		if (speaker == null && (object)speaker != null) { speaker = null; if (M.self != null && M.self.diagText != null) { M.self.diagText.text = string.Empty; } } // the speaker went with its room
		string scene = SceneManager.GetActiveScene().name;
		bool isPlayer = M.player == this;
		if (isPlayer && M.goScene == scene) { currentRoom = scene; }
		bool shown = !globalActor || isPlayer || currentRoom == scene;

		PadWalk(isPlayer);
		if (shown) { Follow(); }
		// No path for a few steps (a goal where it stands, a walk restored without one): the walk is over.
		if (isWalking && (Agent() == null || !agent.hasPath)) { noPath++; if (noPath > 2) { Arrived(); } } else { noPath = 0; }
		// Blocked actions hold the queue: M runs it only at qtimer <= 0 and counts it down by 2 a step.
		if ((walkBlocked && isWalking) || (sayBlocked && sayTimer > 0) || aniOnce) { if (M.qtimer < 3) { M.qtimer = 3; } }

		// Direction: the walk's larger axis, unless "dir" holds it (walkTurn), lookPosition or forceDir say otherwise.
		Vector3 d = transform.position - lastPos;
		lastPos = transform.position;
		if (walkTurn > 0) { walkTurn--; }
		else if (isWalking && d.sqrMagnitude > 0.000001f && d.magnitude < 1f) {
			if (Mathf.Abs(d.x) >= Mathf.Abs(d.y)) { Anims.curDir = d.x > 0f ? Dirs.Right : Dirs.Left; }
			else { Anims.curDir = d.y > 0f ? Dirs.Up : Dirs.Down; }
		}
		if (lookPosition != Vector3.zero) { Anims.curDir = lookPosition.x < transform.position.x ? Dirs.Left : Dirs.Right; lookPosition = Vector3.zero; }
		if (forceDir != Dirs.None) { Anims.curDir = forceDir; }

		if (sayTimer > 0) { sayTimer--; PlaceText(); if (sayTimer <= 0) { EndSay(); } }

		AnimHolder want = FindAni(ChooseAni());
		if (want != null && want != Anims.currentSprite) { Anims.currentSprite = want; want.currentFrame = 0; want.isaniTimer = 0; }
		Animate();
		Show(shown);
	}

	string ChooseAni() {
		bool still = string.IsNullOrEmpty(forceAni) && sayTimer <= 0 && !isWalking;
		idleTimer = still ? idleTimer + 1 : 0;
		if (!string.IsNullOrEmpty(forceAni)) { return forceAni; }
		if (sayTimer > 0) { return string.IsNullOrEmpty(sayAni) ? talkingAni : sayAni; }
		if (isWalking) { return walkingAni; }
		if (idleTimer >= idleWait) {
			// After 5 s still, idleAni1 and idleAni2 take turns, 5 s each; one not set gives way to the other.
			bool second = (idleTimer - idleWait) / idleWait % 2 == 1;
			string idle = (second && !string.IsNullOrEmpty(idleAni2)) || string.IsNullOrEmpty(idleAni1) ? idleAni2 : idleAni1;
			if (!string.IsNullOrEmpty(idle)) { return idle; }
		}
		return stoppedAni;
	}

	// A frame every aniSpeed steps, back to loopBackTo after the last; a once-played animation ends on its last frame.
	void Animate() {
		AnimHolder h = Anims.currentSprite;
		Sprite[] frames = Frames(h);
		int n = frames == null ? 0 : frames.Length;
		if (h.aniSpeed > 0 || aniOnce) {
			h.isaniTimer++;
			if (h.isaniTimer >= Mathf.Max(1, h.aniSpeed)) {
				h.isaniTimer = 0;
				h.currentFrame++;
				if (h.currentFrame >= n) {
					if (aniOnce) { h.currentFrame = Mathf.Max(0, n - 1); aniOnce = false; forceAni = string.Empty; }
					else { h.currentFrame = Mathf.Clamp(h.loopBackTo, 0, Mathf.Max(0, n - 1)); }
				}
			}
		}
		ApplySprite();
	}

	// The list for the facing; Left is mirrored (flipX) when leftIsRightInverted. A missing list falls back on another.
	Sprite[] Frames(AnimHolder h) {
		Sprite[] l = h.right;
		if (Anims.curDir == Dirs.Left) { l = h.left; }
		if (Anims.curDir == Dirs.Up) { l = h.up; }
		if (Anims.curDir == Dirs.Down) { l = h.down; }
		Sprite[][] others = { h.right, h.left, h.down, h.up };
		foreach (Sprite[] o in others) { if (l == null || l.Length == 0) { l = o; } }
		return l;
	}

	void ApplySprite() {
		AnimHolder h = Anims.currentSprite;
		Sprite[] frames = Frames(h);
		Anims.spriteList = frames;
		if (spr == null) { return; }
		if (frames != null && frames.Length > 0) { spr.sprite = frames[Mathf.Clamp(h.currentFrame, 0, frames.Length - 1)]; }
		spr.flipX = h.leftIsRightInverted && Anims.curDir == Dirs.Left;
		spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, spriteAlpha);
	}

	// A global actor shows (sprite and shadow) only in its currentRoom; its shadow comes back as it was.
	void Show(bool shown) {
		if (!globalActor) { return; }
		if (spr != null) { spr.enabled = shown; }
		if (shadowSprite != null) {
			if (!shown && wasShown) { shadowWanted = shadowSprite.enabled; }
			if (!shown) { shadowSprite.enabled = false; } else if (!wasShown) { shadowSprite.enabled = shadowWanted; }
		}
		wasShown = shown;
	}

	// The player walks a short step at a time toward the D-pad's direction while the queue is idle.
	void PadWalk(bool isPlayer) {
		if (!isPlayer || !playerGamePadWalk || M.qtimer > -2) { padWalking = false; return; }
		Vector3 d = new Vector3(GamePad.GetAxis(CAxis.DX, PlayerIndex.Any), GamePad.GetAxis(CAxis.DY, PlayerIndex.Any), 0f);
		if (d.magnitude > 0.2f) {
			if (safeWalk && isWalking) { return; }
			WalkTo(transform, transform.position + d.normalized);
			padWalking = true;
			playerGamePadWalked = true;
		} else if (padWalking) { padWalking = false; WalkStop(transform); }
	}

	// M.folchar1/folchar2 walk after the player, only while the queue is idle and not on another walk of their own.
	void Follow() {
		Actor p = M.player;
		if ((this != M.folchar1 && this != M.folchar2) || p == null || p == this || M.qtimer > -2) { return; }
		if (isWalking && !isFolWalking) { return; }
		if (folTimer > 0) { folTimer--; return; }
		float keep = this == M.folchar2 ? folDist + 1f : folDist;
		Vector3 away = transform.position - p.transform.position;
		away.z = 0f;
		if (away.magnitude <= keep) { return; }
		Vector3 goal = p.transform.position + away.normalized * (keep - 0.5f); // stops short of the player, on its own side
		WalkTo(transform, new Vector3(goal.x, goal.y, transform.position.z));
		isFolWalking = isWalking;
		folTimer = 10; // a new goal every 10 steps while the player moves on
	}

	void PlaceText() {
		if (speaker != this || M.self == null || M.self.diagText == null || cam == null) { return; }
		M.self.diagText.transform.position = cam.WorldToScreenPoint(transform.position + Vector3.up * sayHeight);
	}

	void EndSay() {
		sayTimer = 0;
		sayBlocked = false;
		if (!string.IsNullOrEmpty(sayAfterAni)) { stoppedAni = sayAfterAni; }
		sayAni = null;
		sayAfterAni = null;
		if (speaker == this) { speaker = null; if (M.self != null && M.self.diagText != null) { M.self.diagText.text = string.Empty; } }
	}

	static Actor Act(Transform t) {
		if (t == null) { return null; }
		Actor a = t.GetComponent<Actor>();
		if (a != null) { a.Init(); }
		return a;
	}

	public static void WalkTo(Transform t, Vector3 pos, bool blocked = false) {
		Actor a = Act(t);
		if (a == null || a.Agent() == null) { return; }
		a.isWalking = true; // set first: the agent may report arrival (or an invalid goal) inside SetDestination
		a.walkBlocked = blocked;
		a.isFolWalking = false;
		if (!a.agent.SetDestination(new Vector2(pos.x, pos.y))) { a.Arrived(); }
		if (a.walkBlocked && a.isWalking && M.qtimer < 3) { M.qtimer = 3; }
	}

	public static void WalkToScreenPos(Transform t, Vector3 screenPos, bool blocked) {
		Actor a = Act(t);
		if (a == null || cam == null || (a.safeWalk && a.isWalking)) { return; }
		Vector3 w = cam.ScreenToWorldPoint(screenPos);
		WalkTo(t, new Vector3(w.x, w.y, t.position.z), blocked);
	}

	public static void WalkStop(Transform t) {
		Actor a = Act(t);
		if (a == null) { return; }
		if (a.Agent() != null) { a.agent.Stop(); }
		a.Arrived();
	}

	public static void Say(Transform t, string text, bool blocked) { Say(t, text, blocked, null, null); }
	public static void Say(Transform t, string text, bool blocked, string s3) { Say(t, text, blocked, s3, null); }
	// s3: the talking animation for this line (instead of talkingAni); s4: the stopped animation the actor keeps after it.
	public static void Say(Transform t, string text, bool blocked, string s3, string s4) {
		Actor a = Act(t);
		if (a == null) { return; }
		if (speaker != null && speaker != a) { speaker.EndSay(); }
		speaker = a;
		if (text == null) { text = string.Empty; }
		string line = M.GetTrans(text);
		a.sayTimer = 40 + 4 * line.Length; // fixed steps
		a.sayBlocked = blocked;
		a.sayAni = s3;
		a.sayAfterAni = s4;
		if (M.self != null && M.self.diagText != null) { M.self.diagText.text = line; }
		a.PlaceText();
		if (blocked && M.qtimer < 3) { M.qtimer = 3; } // M goes on with the queue in the same loop unless held now
	}

	// A name not in Sprites leaves the current animation; frame and speed below 0 are left as they are.
	public static void SetAnimation(Transform t, string name, int frame = -1, int speed = -1, bool once = false) {
		Actor a = Act(t);
		if (a == null) { return; }
		AnimHolder h = a.FindAni(name);
		if (h == null) { return; }
		if (h != a.Anims.currentSprite || once) { a.Anims.currentSprite = h; h.currentFrame = 0; h.isaniTimer = 0; }
		if (once) { a.aniOnce = true; }
		if (frame >= 0) { h.currentFrame = frame; }
		if (speed >= 0) { h.aniSpeed = speed; }
		a.ApplySprite();
	}

	public static void SetAnimFrame(Transform t, int frame) {
		Actor a = Act(t);
		if (a == null) { return; }
		a.Anims.currentSprite.currentFrame = frame;
		a.Anims.currentSprite.isaniTimer = 0;
		a.ApplySprite();
	}

	public static void SetPlayer(string name) {
		GameObject go = string.IsNullOrEmpty(name) ? null : GameObject.Find(name);
		Actor a = go != null ? Act(go.transform) : null;
		if (a == null) { Debug.Log("SetPlayer: no actor named " + name); return; }
		M.player = a;
		if (M.useCharSpecificInventory) { M.inventory = a.inventory; } // the new player's own inventory
	}

	// Moves a (global) actor to a room and a spot; stored under SceneChanger's global keys, so that room places it there.
	public static void GlobalActorRoomXY(Transform t, string room, float x, float y) {
		Actor a = Act(t);
		if (a == null) { return; }
		WalkStop(t);
		a.currentRoom = room;
		t.position = new Vector3(x, y, t.position.z);
		a.lastPos = t.position;
		M.SetV3(t.name + "_pos", t.localPosition);
		M.SetString(t.name + "_act_room", room);
	}

	public static bool IsOnArea(Transform t, string areaName) {
		if (t == null) { return false; }
		foreach (AffectArea area in FindObjectsOfType<AffectArea>()) {
			if (!area.isEnabled || area.gameObject.name != areaName) { continue; }
			PolygonCollider2D poly = area.GetComponent<PolygonCollider2D>();
			if (poly != null && poly.OverlapPoint(t.position)) { return true; }
		}
		return false;
	}
}
