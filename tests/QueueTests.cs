/*
 * Runs the game's script queue command by command and checks the effect of each one on actors,
 * objects, screen, sound and game state. Commands are queued with M.QAdd or run through Run. Then
 * places a dothing marker after a command and waits until the queue reaches it, which shows
 * whether that command held the queue. Where a command moves things over time, positions and
 * angles are compared with a tolerance. The last tests cover skipping, commands that cannot happen
 * and an unknown command.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Q = ScriptCommands;

public class QueueTests : GameTest
{
	static Transform P => Player.transform;

	static void Near(Vector3 want, Vector3 got, float by = 0.1f)
	{
		// Fails when the vectors are by or more apart, with both vectors in the message. by
		// defaults to 0.1.
		Assert.True(Vector3.Distance(want, got) < by, want + " != " + got);
	}

	static void Then(int thing, string command, Transform who, object arg)
	{
		// The queue runs items in order, so doThing reaching thing means the command before it has
		// finished or did not hold the queue. Play.Until returns false when it gives up, which
		// fails the assert.
		M.QAdd(command, who, arg);
		M.QAdd(Q.dothing, thing);
		Assert.True(Play.Until(() => Sequences.doThing == thing));
	}

	[Fact]
	public void MovementWalksPlacesAndTurns()
	{
		StartGame();
		Vector3 a = new Vector3(-7f, 7f, 0f), b = new Vector3(7f, 7f, 0f), c = new Vector3(7f, -7f, 0f);
		Then(1, Q.walktoblocked, P, a);
		Near(a, P.position);
		Run(Q.safewalk, P, b);
		// safewalk ignores a floor click made on the way, so the player still ends at b.
		Play.Click(Play.ScreenOf(new Vector3(-8f, 8f, 0f)));
		Play.Until(() => !Player.isWalking);
		Near(b, P.position);
		Then(2, Q.safewalkblocked, P, c);
		Near(c, P.position);
		Then(3, Q.walkto, P, b);
		// walkto does not hold the queue, so the marker is reached while the player is still
		// walking.
		Assert.True(Player.isWalking);
		Run(Q.walkstop, P);
		Vector3 stop = P.position;
		Play.Frames(10);
		Assert.False(Player.isWalking);
		Assert.Equal(stop, P.position);
		Run(Q.pos, P, new Vector3(8f, -8f, 1f));
		Assert.Equal(new Vector3(8f, -8f, 1f), P.position);
		// pos2d keeps the current z of 1 and takes only x and y.
		Run("pos2d", P, new Vector3(7f, -7f, 5f));
		Assert.Equal(new Vector3(7f, -7f, 1f), P.position);

		Transform box = new GameObject("Box").transform, kid = new GameObject("Kid").transform, aim = new GameObject("Aim").transform;
		kid.SetParent(box);
		aim.position = new Vector3(0f, 0f, 9f);
		// box starts at the origin with kid as its child, and aim lies on the z axis.
		Run(Q.rot, box, new Vector3(0f, 0f, 90f));
		Assert.Equal(90f, box.eulerAngles.z, 2);
		Run(Q.poslerp, box, new Vector3(3f, 0f, 0f), 0.2f);
		Near(new Vector3(3f, 0f, 0f), box.position, 0.2f);
		Run(Q.poslerp2, box, new Vector3(0f, 3f, 0f), 0.2f);
		Near(new Vector3(0f, 3f, 0f), box.position, 0.2f);
		Run(Q.poslerp3, box, Vector3.zero, 1f);
		Near(Vector3.zero, box.position, 0.3f);
		Run(Q.scalelerp, box, new Vector3(2f, 2f, 1f), 0.3f);
		Near(new Vector3(2f, 2f, 1f), box.localScale, 0.005f);
		Run(Q.rotlerp, box, new Vector3(0f, 0f, 180f), 0.3f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(box.eulerAngles.z, 180f)) < 2f);
		Run(Q.rotlerplocal, kid, new Vector3(0f, 0f, 45f), 0.3f);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(kid.localEulerAngles.z, 45f)) < 2f);
		// kid's local 45 plus box's 180 gives a world angle of 225.
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(kid.eulerAngles.z, 225f)) < 4f);
		Run("turntopos", box, new Vector3(5f, 0f, 0f), 0.3f);
		// turntopos and turntopos2 point box's forward axis at the given point. turnto points it
		// at aim, which here lies straight along z.
		Assert.True(Vector3.Angle(box.forward, Vector3.right) < 6f);
		Run("turntopos2", box, new Vector3(-5f, 0f, 0f), 0.3f);
		Assert.True(Vector3.Angle(box.forward, Vector3.left) < 6f);
		Run("turnto", box, aim, 0.3f);
		Assert.True(Vector3.Angle(box.forward, Vector3.forward) < 3f);
	}

	[Fact]
	public void SpeechHoldsTheQueueOnlyWhenBlockedAndDialogTreesShowOpenChoices()
	{
		StartGame();
		Text text = M.self.diagText;
		// sayblocked holds the queue. After 20 frames the line is shown 4 units above the player
		// on screen, the first animation plays and the marker has not run. When the line ends, the
		// text clears and the second animation takes over.
		M.QAdd(Q.sayblocked, P, "Hello there.", "walking", "talking");
		M.QAdd(Q.dothing, 1);
		Play.Frames(20);
		Assert.Equal("Hello there.", text.text);
		Near(Play.ScreenOf(P.position + Vector3.up * 4f), text.transform.position, 1f);
		Assert.Equal("walking", Player.Anims.currentSprite.animName);
		Assert.Equal(0, Sequences.doThing);
		Play.Until(() => Sequences.doThing == 1);
		Assert.Equal(string.Empty, text.text);
		Assert.Equal("talking", Player.Anims.currentSprite.animName);
		Then(2, Q.saybg, P, "Hi!");
		// saybg does not hold the queue, so its text is still shown when the marker is reached.
		Assert.Equal("Hi!", text.text);

		Dialog[] save = DiagControl.self.dialogTrees[1].tree;
		// With slot 1 turned off for good and slot 2 hidden, Slot 3 moves up to the first row, and
		// the other rows are empty and disabled.
		save[0].permaDisable = true;
		save[1].active = false;
		Run(Q.dialogtree, "save");
		Assert.True(DiagControl.showSelector);
		Assert.Equal(new[] { "Slot 3", "", "", "" }, M.self.dChoices.Select(d => d.text.text));
		Assert.Equal(new[] { true, false, false, false }, M.self.dChoices.Select(d => d.text.enabled));
	}

	[Fact]
	public void LookAndAnimationCommandsSetWhatTheActorShows()
	{
		StartGame();
		AnimHolder walking = Player.Anims.Sprites[1];
		string Ani() => Player.Anims.currentSprite.animName;
		Run(Q.dir, P, Dirs.Left);
		Assert.Equal(Dirs.Left, Player.Anims.curDir);
		// Facing left is drawn by flipping the sprite.
		Assert.True(Player.spr.flipX);
		// forcedir keeps the facing Down during the walk. Clearing it with None lets the walk's
		// own direction, Right, apply on arrival.
		Run(Q.forcedir, P, Dirs.Down);
		Run(Q.walkto, P, new Vector3(7f, -7f, 0f));
		Play.Frames(40);
		Assert.Equal(Dirs.Down, Player.Anims.curDir);
		Run(Q.forcedir, P, Dirs.None);
		Play.Until(() => !Player.isWalking);
		Assert.Equal(Dirs.Right, Player.Anims.curDir);
		Run(Q.lookatpos, P, new Vector3(0f, -7f, 0f));
		// Looking at (0, -7) from (7, -7) faces left.
		Assert.Equal(Dirs.Left, Player.Anims.curDir);

		// forceanionceblocked holds the queue until the animation has played once, then goes back
		// to stopped.
		M.QAdd(Q.forceanionceblocked, P, "walking");
		M.QAdd(Q.dothing, 1);
		Play.Frames(20);
		Assert.Equal("walking", Ani());
		Assert.Equal(0, Sequences.doThing);
		Play.Until(() => Sequences.doThing == 1);
		Assert.Equal("stopped", Ani());
		Run(Q.forceani, P, "walking");
		Run(Q.setanispeed, P, 0);
		Run(Q.setaniframe, P, 2);
		Play.Frames(20);
		// With speed 0, walking stays on frame 2 of its left-facing sprites, because the player
		// still faces left.
		Assert.Same(walking.left[2], Player.spr.sprite);
		Run(Q.forceani, P, "");
		Assert.Equal("stopped", Ani());

		// setstopped, setwalking and settalking replace the animation used for each state, so a
		// walk now shows stopped and speech shows walking.
		Run(Q.setstopped, P, "talking");
		Assert.Equal("talking", Ani());
		Run(Q.setwalking, P, "stopped");
		Run(Q.walkto, P, new Vector3(-7f, -7f, 0f));
		Assert.Equal("stopped", Ani());
		Run(Q.walkstop, P);
		Run(Q.settalking, P, "walking");
		Run(Q.saybg, P, "Hi!");
		Assert.Equal("walking", Ani());
		Run(Q.setstopped, P, "stopped");
		Run(Q.setidle1, P, "talking");
		Run(Q.setidle2, P, "walking");
		// idle animations after 250 still steps, taking turns every 250
		Play.Frames(300);
		Assert.Equal("talking", Ani());
		Play.Frames(250);
		Assert.Equal("walking", Ani());

		// A shadow renderer is attached by hand so that enablecharshadow has one to switch.
		Player.shadowSprite = new GameObject("Shadow").AddComponent<SpriteRenderer>();
		Run(Q.enablecharshadow, P, false);
		Assert.False(Player.shadowSprite.enabled);
		Run(Q.actoralpha, P, 0.5f);
		Assert.Equal(0.5f, Player.spr.color.a);
	}

	[Fact]
	public void ScreenAndSoundCommands()
	{
		StartGame();
		M m = M.self;
		Run(Q.fadeout, true);
		Play.Frames(25);
		// Each fade finishes within 25 frames.
		Assert.True(m.fader.color.a >= 0.99f);
		Run(Q.fadeout, false);
		Play.Frames(25);
		Assert.True(m.fader.color.a <= 0.01f);
		Run(Q.infolog, "Hello there.");
		Play.Frames(40);
		Assert.Equal("Hello there.", m.infoLogText.text);
		// slides in to -108; the rounded lerp rests 2 short
		Assert.True(m.infoLog.localPosition.x > -111f);
		Sprite photo = Rooms.Blank(32, 32);
		Run(Q.setdispsprite, photo);
		Run(Q.showdispsprite, true);
		Play.Frames(30);
		Assert.Same(photo, m.dispImage.sprite);
		Assert.True(m.dispImage.color.a > 0.9f);

		SpriteRenderer sign = new GameObject("Sign").AddComponent<SpriteRenderer>();
		Run(Q.sprrendenabled, sign, false);
		Run(Q.spralpha, sign, 0.25f);
		Assert.False(sign.enabled);
		Assert.Equal(0.25f, sign.color.a);
		ParticleSystem sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
		Run(Q.partplay, sparks);
		Assert.True(sparks.isPlaying);
		Run(Q.partstop, sparks);
		Assert.False(sparks.isPlaying);

		Play.Frames(50);
		AudioSource mus = m.musPlay;
		// After 50 frames the room's music, clip 1, is playing.
		Assert.Same(m.music[1], mus.clip);
		Run(Q.gomusic, 0);
		// fades take 40 steps each way
		Play.Frames(25);
		Assert.Same(m.music[1], mus.clip);
		// 25 frames into the 40-step fade out, the old clip still plays below half volume. By 105
		// frames the new clip is in at full volume.
		Assert.True(mus.volume < M.musvol / 2f);
		Play.Frames(80);
		Assert.Same(m.music[0], mus.clip);
		Assert.True(mus.volume >= M.musvol);
		Run(Q.forcemusic, 1);
		Run(Q.gomusic, 0);
		Play.Frames(90);
		// After forcemusic 1, a gomusic 0 still leaves clip 1 playing 90 frames later.
		Assert.Same(m.music[1], mus.clip);

		Run(Q.playsfx, 0, new Vector3(2f, 3f, 0f));
		// playsfx spawns a SoundPlay clone at the given point, playing the chosen clip.
		AudioSource sfx = GameObject.Find("SoundPlay(Clone)").GetComponent<AudioSource>();
		Assert.Same(m.sfx[0], sfx.clip);
		Assert.Equal(new Vector3(2f, 3f, 0f), sfx.transform.position);
		Assert.True(sfx.isPlaying);

		float least = 9f;
		M.QAdd(Q.screenshake, 10);
		for (int i = 0; i < 12; i++) { Play.Frames(1); least = Mathf.Min(least, m.sCam.orthographicSize); }
		// The smallest orthographic size seen over 12 frames shows the shake, and the size must
		// end back at 9.
		Assert.True(least < 8.95f);
		Assert.Equal(9f, m.sCam.orthographicSize);
		Run(Q.Twirl, 40f);
		Play.Frames(10);
		// Twirl with a non-zero angle turns the effect on at that angle, and 0 turns it off.
		Assert.True(m.twirl.enabled);
		Assert.Equal(40f, m.twirl.angle);
		Run(Q.Twirl, 0f);
		Play.Frames(10);
		Assert.False(m.twirl.enabled);
	}

	[Fact]
	public void FollowersWalkAfterThePlayer()
	{
		StartGame();
		Actor friend = M.TAct("Friend");
		// FollowOne sets folchar1 and null clears it. FollowTwo sets folchar2, which keeps a
		// longer distance.
		Run(Q.FollowOne, friend.transform);
		Assert.Same(friend, M.folchar1);
		Run(Q.walkto, P, new Vector3(7f, -7f, 0f));
		// fol1 keeps within 2, fol2 within 3
		Play.Frames(200);
		float d = Vector3.Distance(friend.transform.position, P.position);
		Assert.True(d <= 2f, "fol1 " + d);
		Run(Q.FollowOne, null);
		Run(Q.FollowTwo, friend.transform);
		Assert.Null(M.folchar1);
		Assert.Same(friend, M.folchar2);
		Run(Q.walkto, P, new Vector3(-7f, -7f, 0f));
		Play.Frames(200);
		d = Vector3.Distance(friend.transform.position, P.position);
		Assert.True(d > 2f && d <= 3f, "fol2 " + d);
	}

	[Fact]
	public void GameStateCommands()
	{
		StartGame();
		Actor friend = M.TAct("Friend");
		Run(Q.addinvlast, "Item_Bottle1");
		Run(Q.addinvfirst, "Item_Bottle2");
		// addinvfirst puts the item in front, and addinvlast puts it at the end.
		Assert.Equal(new[] { "Item_Bottle2", "Item_Bottle1" }, M.inventory);
		// Given an actor's transform, addinvlast adds to that actor. removeinv with no actor
		// removes only from the player.
		Run(Q.addinvlast, "Item_Bottle2", friend.transform);
		Run(Q.removeinv, "Item_Bottle2");
		Assert.Equal(new[] { "Item_Bottle1" }, Player.inventory);
		Assert.Equal(new[] { "Item_Bottle2" }, friend.inventory);
		Run(Q.dothing, 5);
		Assert.Equal(5, Sequences.doThing);
		Run(Q.sethotspotname, M.TActHot("Door"), "Red door");
		Assert.Equal("Red door", M.TActHot("Door").descName);
		Run(Q.achieve, "ACH_DOOR");
		// The achievement is read back through Steamworks.
		Steamworks.SteamUserStats.GetAchievement("ACH_DOOR", out bool got);
		Assert.True(got);

		// 150 steps of waiting; held 70 steps, a cutscene of 3 or more items skips
		M.QAdd("noskip");
		M.QAdd(Q.wait, 300);
		for (int i = 0; i < 3; i++) M.QAdd(Q.wait, 2);
		Input.SetKey(KeyCode.Escape, true);
		Play.Frames(100);
		// Because noskip heads the queue, holding Escape does not skip, and after 100 frames only
		// the three short waits remain. noskipCut has to be clear again once the queue has
		// emptied.
		Assert.Equal(3, M.q.Count);
		Input.SetKey(KeyCode.Escape, false);
		Play.Until(() => M.q.Count == 0 && M.qtimer <= -2);
		Play.Frames(2);
		Assert.False(M.noskipCut);

		M.QAdd(Q.wait, 300);
		M.QAdd(Q.stopskip);
		M.QAdd(Q.wait, 300);
		M.QAdd(Q.dothing, 6);
		Input.SetKey(KeyCode.Escape, true);
		Assert.True(Play.Until(() => M.skipCut));
		Input.SetKey(KeyCode.Escape, false);
		Play.Until(() => !M.skipCut);
		Play.Frames(20);
		Assert.Equal(1f, Time.timeScale);
		// stopskip ends the skip partway, so the second long wait runs at normal speed and dothing
		// 6 has not run 20 frames after the skip ends.
		Assert.NotEqual(6, Sequences.doThing);
	}

	[Fact]
	public void BlockedCommandsThatCannotHappenLetTheQueueGoOn()
	{
		StartGame();
		Vector3 start = P.position;
		// Three blocked items are queued: a walk to the origin, a walk to where the player already
		// stands, and an animation named dance. All three must let the marker run within 20
		// frames, with the player unmoved and not walking.
		M.QAdd(Q.walktoblocked, P, Vector3.zero);
		M.QAdd(Q.walktoblocked, P, start);
		M.QAdd(Q.forceanionceblocked, P, "dance");
		M.QAdd(Q.dothing, 1);
		Assert.True(Play.Until(() => Sequences.doThing == 1, 20));
		Assert.Equal(start, P.position);
		Assert.False(Player.isWalking);
	}

	[Fact]
	public void AnUnknownCommandStopsTheLoopAfter200ItemsAndIsNamed()
	{
		StartGame();
		// An unknown command is named in the loop error and halts the queue, so the marker after
		// it never runs.
		M.QAdd("jump");
		M.QAdd(Q.dothing, 1);
		Play.Frames(3);
		Assert.Contains("Loop kept looping! Check your queue, dude: jump", log.ToString());
		Assert.Equal(0, Sequences.doThing);
	}
}
