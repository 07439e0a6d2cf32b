/*
 * Drives the navigation agent and several small behaviour components through real frames and
 * checks where objects end up. Each test calls StartGame, builds its objects in code, steps the
 * game with Play.Frames or Play.Until, and then checks positions, speeds or copied values. Agent
 * makes an agent with a fixed speed of 6. Walk sends it to a goal and checks on every frame that
 * it stays out of a given rectangle. Many positions are compared exactly, so any drift on arrival
 * fails them.
 */
using System.Collections.Generic;
using PolyNav;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// Builds a bare GameObject at z 0 with a PolyNavAgent. maxSpeed is fixed at 6 so frame budgets
	/// stay predictable: at 0.02 s a frame, 300 frames allow at most 36 units of travel.
	/// </summary>
	static PolyNavAgent Agent(float x, float y)
	{
		GameObject go = new GameObject("Agent");
		go.transform.position = new Vector3(x, y, 0f);
		PolyNavAgent agent = go.AddComponent<PolyNavAgent>();
		agent.maxSpeed = 6f;
		return agent;
	}

	/// <summary>
	/// Each call hooks its own captured reached flag, so handlers left from an earlier Walk only
	/// set their own variable. The loop ends when the event fires or after 300 frames. Because the
	/// position is checked every frame, one step inside keepOut fails the test even if the goal is
	/// reached later.
	/// </summary>
	static void Walk(PolyNavAgent agent, Vector2 goal, Rect keepOut)
	{
		bool reached = false;
		agent.OnDestinationReached += () => reached = true;
		Assert.True(agent.SetDestination(goal));
		for (int i = 0; i < 300 && !reached; i++)
		{
			Play.Frames(1);
			Assert.False(keepOut.Contains(agent.transform.position), "at " + agent.transform.position);
		}
		Assert.True(reached);
		Assert.Equal((Vector3)goal, agent.transform.position);
	}

	[Fact]
	public void AgentWalksTheShortWayRoundTheHoleAndRefusesGoalsOffTheMap()
	{
		StartGame();
		PolyNavAgent agent = Agent(-8f, -8f);
		int invalid = 0;
		agent.OnDestinationInvalid += () => invalid++;

		// Rect(-5, -5, 10, 10) spans x and y from -5 to 5, the hole the first walk has to go
		// round.
		Walk(agent, new Vector2(8f, 8f), new Rect(-5f, -5f, 10f, 10f));
		// Past the hole's top-left corner the way is 24.9 long, past the bottom-right one 26.5.
		Walk(agent, new Vector2(-8f, -6f), new Rect(-5f, -10f, 15f, 15f));
		// A goal at the centre and one beyond the right edge both make SetDestination return
		// false. After 20 frames the count must show one invalid event per refused goal, with the
		// agent unmoved.
		Assert.False(agent.SetDestination(new Vector2(0f, 0f)));
		Assert.False(agent.SetDestination(new Vector2(12f, 0f)));
		Play.Frames(20);
		Assert.Equal(2, invalid);
		Assert.Equal(new Vector3(-8f, -6f, 0f), agent.transform.position);
	}

	[Fact]
	public void APathFoundAgainThroughAShorterRouteIsTheShortest()
	{
		StartGame();
		// Box lists the corners up the left side, across the top and down the right side. The
		// first polygon is the outer bound and the array holds the two blocks to go round.
		PolyNav2D.Polygon Box(float x0, float y0, float x1, float y1) => new PolyNav2D.Polygon(new[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) });
		PolyNav2D.current.SetCustomMap(new PolyNav2D.PolyMap(Box(-10f, -10f, 10f, 10f), new[] { Box(1f, 0f, 5f, 3f), Box(-1f, -5f, 4f, -1f) }));
		// Starts at -1 so that a callback which never runs fails the check. The length is read
		// straight after FindPath with no frames in between, so the callback must have run by
		// then.
		float length = -1f;
		PolyNav2D.current.FindPath(new Vector2(2f, 6f), new Vector2(4f, -6f), path =>
		{
			length = 0f;
			// Sums the straight segments between consecutive path points.
			for (int i = 1; i < path.Length; i++) length += Vector2.Distance(path[i - 1], path[i]);
		});
		// Past the top block's right end the way is 13.41 long, past its left end and the lower block's corner 14.59.
		Assert.Equal(13.41f, length, 2);
	}

	[Fact]
	public void ClickToMoveSendsTheAgentToTheHeldMousePoint()
	{
		StartGame();
		PolyNavAgent agent = Agent(-8f, 8f);
		agent.gameObject.AddComponent<ClickToMove>();
		Play.Frames(1);

		// The button stays held while the mouse moves from (8, 7) to (8, -7), so the agent has to
		// take the later point. The 250 frames leave time to cross the map before the two-decimal
		// check.
		Input.mousePosition = Play.ScreenOf(new Vector3(8f, 7f, 0f));
		Input.SetMouseButton(0, true);
		Play.Frames(1);
		Input.mousePosition = Play.ScreenOf(new Vector3(8f, -7f, 0f));
		Play.Frames(1);
		Input.SetMouseButton(0, false);
		Play.Frames(250);

		Assert.Equal(8f, agent.transform.position.x, 2);
		Assert.Equal(-7f, agent.transform.position.y, 2);
	}

	[Fact]
	public void FollowTargetTracksAMovingTargetAndANullTargetIssuesNothing()
	{
		StartGame();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(-8f, 8f, 0f);
		PolyNavAgent follower = Agent(-8f, -8f);
		// The follower chases the target's first spot for 60 frames and then has to re-route to
		// the moved target. The second agent has FollowTarget with no target and must stay exactly
		// where it was made.
		follower.gameObject.AddComponent<FollowTarget>().target = target;
		PolyNavAgent idle = Agent(8f, -8f);
		idle.gameObject.AddComponent<FollowTarget>();
		Play.Frames(60);
		target.position = new Vector3(8f, 8f, 0f);
		Play.Frames(250);

		Assert.Equal(new Vector3(8f, 8f, 0f), follower.transform.position);
		Assert.Equal(new Vector3(8f, -8f, 0f), idle.transform.position);
	}

	[Fact]
	public void PatrolStartsAfterASecondSkipsUnreachablePointsAndWraps()
	{
		StartGame();
		PolyNavAgent agent = Agent(-8f, -8f);
		// (0, 0) lies between two reachable points, so the expected stops skip it and go back to
		// the first point after the last.
		agent.gameObject.AddComponent<PatrolWaypoints>().WPoints = new List<Vector2> { new Vector2(-8f, -6f), new Vector2(0f, 0f), new Vector2(-6f, -8f) };
		List<Vector3> stops = new List<Vector3>();
		agent.OnDestinationReached += () => stops.Add(agent.transform.position);
		// An agent with an empty waypoint list and one whose only point is unreachable both have
		// to stay put.
		PolyNavAgent empty = Agent(8f, -8f);
		empty.gameObject.AddComponent<PatrolWaypoints>();
		PolyNavAgent stuck = Agent(8f, 8f);
		stuck.gameObject.AddComponent<PatrolWaypoints>().WPoints = new List<Vector2> { new Vector2(0f, 0f) };
		// 45 frames are 0.9 s, short of the one-second start, so the patrolling agent must not
		// have moved yet.
		Play.Frames(45);
		Assert.Equal(new Vector3(-8f, -8f, 0f), agent.transform.position);

		Play.Until(() => stops.Count >= 3, 300);
		Assert.Equal(new[] { new Vector3(-8f, -6f, 0f), new Vector3(-6f, -8f, 0f), new Vector3(-8f, -6f, 0f) }, stops);
		Assert.Equal(new Vector3(8f, -8f, 0f), empty.transform.position);
		Assert.Equal(new Vector3(8f, 8f, 0f), stuck.transform.position);
	}

	[Fact]
	public void AgentSpeedFollowsItsDepth()
	{
		StartGame();
		PolyNavAgent agent = Agent(-8f, 2.5f);
		// At y 2.5 the component has to replace the agent's speed of 6 with 3 within two frames.
		// After the walk up to y 8 it must be 1.
		agent.gameObject.AddComponent<ChangeSpeedOnDepth>();
		Play.Frames(2);
		Assert.Equal(3f, agent.maxSpeed, 3);

		agent.SetDestination(new Vector2(-8f, 8f));
		Play.Frames(100);
		Assert.Equal(1f, agent.maxSpeed, 3);
	}

	[Fact]
	public void AvailableMapIconRisesOnlyWhileThePlayerStandsOnShowIcons()
	{
		StartGame();
		Run(ScriptCommands.room, "garden");
		// The room's own MapIcons is looked up once the garden has loaded. The second icon is made
		// here with the key map_locked and starts at y 8.
		Play.Until(() => Object.FindObjectOfType<MapIcons>() != null);
		Transform icon = Object.FindObjectOfType<MapIcons>().transform;
		Transform locked = new GameObject("Locked").transform;
		locked.position = new Vector3(3f, 8f, 0f);
		locked.gameObject.AddComponent<MapIcons>().mapKey = "map_locked";
		Run(ScriptCommands.pos, Player.transform, new Vector3(7f, -7f, 0f));
		// With the player at (7, -7), both icons rise to y 23. Once the player moves to (-7, -7),
		// only the room's icon returns to 8.
		Play.Frames(300);
		Assert.Equal(23f, icon.position.y, 1);
		Assert.Equal(23f, locked.position.y, 1);

		Run(ScriptCommands.pos, Player.transform, new Vector3(-7f, -7f, 0f));
		Play.Frames(150);
		Assert.Equal(8f, icon.position.y, 1);
		Assert.Equal(23f, locked.position.y, 1);
	}

	[Fact]
	public void CopiersFollowTheirSourceEveryFrame()
	{
		StartGame();
		SpriteRenderer from = new GameObject("From").AddComponent<SpriteRenderer>();
		GameObject mirror = new GameObject("Mirror");
		SpriteRenderer to = mirror.AddComponent<SpriteRenderer>();
		mirror.AddComponent<MirrorSprite>().fromMe = from;
		Text parent = new GameObject("Parent").AddComponent<Text>();
		GameObject child = new GameObject("Child");
		child.transform.SetParent(parent.transform);
		Text childText = child.AddComponent<Text>();
		child.AddComponent<TextOfParent>();
		GameObject target = new GameObject("Target");
		Text label = new GameObject("Label").AddComponent<Text>();
		// The label is a format string. After each T press it has to read the state word followed
		// by the key name.
		label.text = "{0} {1}";
		ToggleObject toggle = new GameObject("Toggle").AddComponent<ToggleObject>();
		toggle.Target = target;
		toggle.Label = label;
		toggle.KeyToToggle = KeyCode.T;
		Play.Frames(2);

		from.sprite = Rooms.Blank(8, 8);
		from.flipX = true;
		parent.text = "Hello";
		// The copies are checked straight after the key press, so the frame that press runs must
		// already carry them over.
		Play.Key(KeyCode.T);
		Assert.Same(from.sprite, to.sprite);
		Assert.True(to.flipX);
		Assert.Equal("Hello", childText.text);
		Assert.False(target.activeSelf);
		Assert.Equal("OFF T", label.text);
		Play.Key(KeyCode.T);
		Assert.True(target.activeSelf);
		Assert.Equal("ON T", label.text);
		// An empty string counts as one line, and each newline adds one.
		Assert.Equal(1, "".LineCount());
		Assert.Equal(2, "a\nb".LineCount());
	}

	[Fact]
	public void MoversTurnSinkAndFadeWithThePlayer()
	{
		StartGame();
		GameObject spin = new GameObject("Spin");
		SimpleRotation rot = spin.AddComponent<SimpleRotation>();
		rot.RotateAxis = Vector3.forward;
		GameObject behind = new GameObject("Behind");
		behind.transform.position = new Vector3(1f, 8f, 0f);
		behind.AddComponent<WalkBehind>();
		AudioSource[] sounds = new AudioSource[3];
		// All three sources start at volume 0.8, at distances 1, 2 and 20 along x from the player,
		// so the checks show how volume drops with distance.
		float[] dists = { 1f, 2f, 20f };
		for (int i = 0; i < 3; i++)
		{
			GameObject go = new GameObject("Sound");
			go.transform.position = Player.transform.position + new Vector3(dists[i], 0f, 0f);
			sounds[i] = go.AddComponent<AudioSource>();
			sounds[i].volume = 0.8f;
			go.AddComponent<VolumePlayerDist>();
		}
		Play.Frames(100);

		// 100 frames at 0.02 s are 2 s, so 40 degrees means 20 degrees a second about the forward
		// axis.
		Assert.Equal(40f, spin.transform.eulerAngles.z, 1);
		// A WalkBehind object at y 8 has to end with depth z 0.2.
		Assert.Equal(0.2f, behind.transform.position.z, 4);
		Assert.Equal(0.8f, sounds[0].volume, 4);
		Assert.Equal(0.55f, sounds[1].volume, 4);
		Assert.Equal(0.1f, sounds[2].volume, 4);
	}
}
