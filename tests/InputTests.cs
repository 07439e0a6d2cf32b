/*
 * Drives pointer, keyboard and gamepad input as a player would and checks which action, hotspot
 * and dragged object the input selects. Most tests begin with Settle, which starts the game and
 * moves the player so the door and the inventory panel are both on screen. Clicks and drags are
 * then aimed at world or UI objects through Play.ScreenOf. Input changes are followed by frames so
 * the game reads them. Many checks read M's click state straight after a Play.Click or Play.Drag,
 * so the game sets that state during the click or drag itself.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Q = ScriptCommands;

public class InputTests : GameTest
{
	/// <summary>
	/// The world point of the Door hotspot in the start room, which many clicks aim at.
	/// </summary>
	static readonly Vector3 door = new Vector3(7f, 7f, 0f);

	static void Settle()
	{
		StartGame();
		Up();
	}

	// With the player at y 0 the camera settles at (0, 1), showing the door above the inventory panel.
	static void Up()
	{
		Run(Q.pos, Player.transform, new Vector3(-7f, 0f, 0f));
		Play.Until(() => M.self.sCam.transform.position.y >= 1f);
	}

	/// <summary>
	/// Array.Find returns null when no dragable has that name, so a wrong name shows up later as a
	/// null argument.
	/// </summary>
	static Dragable D(string name) => Array.Find(Dragable.dragables, d => d.name == name);

	static void Hover(Vector3 p)
	{
		Play.MoveTo(p);
		// The two frames let the hover text follow the pointer before a caller reads it.
		Play.Frames(2);
	}

	static void Press(KeyCode key, bool down)
	{
		Input.SetKey(key, down);
		// One frame after each key change lets the game see the press or release. Callers that
		// check the state after a release add more frames.
		Play.Frames(1);
	}

	[Fact]
	public void ClickWalksOnTheFloorAndAHotspotFiresOnArrival()
	{
		Settle();
		Play.Click(Play.ScreenOf(new Vector3(-8f, 5f, 0f)));
		Play.Until(() => !Player.isWalking);
		// A floor click walks exactly to the clicked point.
		Assert.Equal(new Vector3(-8f, 5f, 0f), Player.transform.position);
		// A hotspot click sets walkto at once. The player then arrives at (7, 6), one unit below
		// the door and facing up, and the arrival is read from the log.
		Play.Click(Play.ScreenOf(door));
		Assert.Equal("walkto", M.clickedAction);
		Play.Until(() => log.ToString().Contains("arrived at Door"));
		Assert.Equal("Door", M.clickedHot.name);
		Assert.Equal(new Vector3(7f, 6f, 0f), Player.transform.position);
		Assert.Equal(Dirs.Up, Player.Anims.curDir);
	}

	[Fact]
	public void ADisabledHotspotTakesNoClickAndOneWithoutWalkToFiresAtOnce()
	{
		Settle();
		GameObject.Find("Door").GetComponent<Hotspot>().isEnabled = false;
		// With the hotspot disabled, the click falls through to the floor, so the player walks to
		// the door's point and no action is set.
		Play.Click(Play.ScreenOf(door));
		Play.Until(() => !Player.isWalking);
		Assert.True(Vector3.Distance(door, Player.transform.position) < 0.01f);
		Assert.Equal(string.Empty, M.clickedAction);
		Run(Q.room, "garden");
		// Waiting until roomtimer passes 20 gives the garden time to start before the click.
		Play.Until(() => SceneManager.GetActiveScene().name == "garden" && Sequences.roomtimer > 20);
		Up();
		// The tree at (-7, 7) fires without a walk: the trigger timer is already running and the
		// player has not moved.
		Play.Click(Play.ScreenOf(new Vector3(-7f, 7f, 0f)));
		Assert.Equal("walkto", M.clickedAction);
		Assert.Equal("Tree", M.clickedHot.name);
		Assert.True(M.triggerTimer > 0);
		Assert.False(Player.isWalking);
	}

	[Fact]
	public void DraggingAVerbOntoAHotspotWalksThereAndActs()
	{
		Settle();
		// Dragging the eye verb onto the door sets look, with the eye as the dragged-over object.
		// Once the player arrives, the eye has to be back within 0.5 of its rest position (-140,
		// -75) in local UI units.
		Play.Drag(Play.ScreenOf(M.self.eye), Play.ScreenOf(door));
		Assert.Equal("look", M.clickedAction);
		Assert.Same(M.self.eye, M.draggedOverHot);
		Assert.True(Play.Until(() => log.ToString().Contains("arrived at Door")));
		Assert.True(Vector3.Distance(new Vector3(-140f, -75f, 0f), M.self.eye.transform.localPosition) < 0.5f);
	}

	[Fact]
	public void ItemsDropOnHotspotsAndItemsVerbsOnItemsTwoVerbsDoNothing()
	{
		Settle();
		M.AddInventory("Item_Bottle1");
		M.AddInventory("Item_Bottle2");
		// menu1 opens the inventory so both bottles are on screen to drag.
		Play.Button("menu1");
		Dragable b1 = D("Item_Bottle1"), b2 = D("Item_Bottle2");
		// Dropping one item on another gives the item action and records both the source and the
		// target.
		Play.Drag(Play.ScreenOf(b1), Play.ScreenOf(b2));
		Assert.Equal("item", M.clickedAction);
		Assert.Same(b1, M.draggedOverDrag1);
		Assert.Same(b2, M.draggedOverDrag2);
		Play.MoveTo(Play.ScreenOf(b2));
		// Pressing U while hovering over an item uses the hand on that item.
		Press(KeyCode.U, true);
		Press(KeyCode.U, false);
		Assert.Equal("use", M.clickedAction);
		Assert.Same(M.self.hand, M.draggedOverDrag1);
		Play.Frames(10);
		// (-7, -4) is floor under the open inventory's solid panel.
		Play.Click(Play.ScreenOf(new Vector3(-7f, -4f, 0f)));
		Play.Frames(20);
		// The click on the panel neither closes the inventory nor starts a walk.
		Assert.True(M.invOpen);
		Assert.False(Player.isWalking);
		Play.Drag(Play.ScreenOf(b1), Play.ScreenOf(door));
		Assert.Equal("Item_Bottle1", M.usedInv);
		Assert.Equal("item", M.clickedAction);
		Play.Frames(10);
		// Dropping one verb on another sets use, but the trigger timer stays below zero, so
		// nothing fires.
		Play.Drag(Play.ScreenOf(M.self.eye), Play.ScreenOf(M.self.hand));
		Assert.Equal("use", M.clickedAction);
		Assert.True(M.triggerTimer < 0);
	}

	[Fact]
	public void RightClickCyclesVerbsTheWheelCyclesItemsAndAClickApplies()
	{
		Settle();
		int[] ids = new int[4];
		// Each right-click advances rclickID, wrapping 1, 2, 0, 1, so the three verbs hold IDs 0
		// to 2. Four clicks leave ID 1, which the next door click applies as the hand.
		for (int i = 0; i < 4; i++)
		{
			Input.SetMouseButton(1, true);
			Play.Frames(2);
			Input.SetMouseButton(1, false);
			Play.Frames(4);
			ids[i] = M.self.rclickID;
		}
		Assert.Equal(new[] { 1, 2, 0, 1 }, ids);
		Play.Click(Play.ScreenOf(door));
		Assert.Equal("use", M.clickedAction);
		Assert.Same(M.self.hand, M.draggedOverHot);
		M.AddInventory("Item_Bottle1");
		M.AddInventory("Item_Bottle2");
		// With two items held, three scrolls up and one down cycle only between IDs 3 and 4, so
		// items come after the three verbs and the wheel skips the verbs. ID 4 applies
		// Item_Bottle2.
		for (int i = 0; i < 4; i++)
		{
			Input.mouseScrollDelta = new Vector2(0f, i < 3 ? 1f : -1f);
			Play.Frames(5);
			ids[i] = M.self.rclickID;
		}
		Assert.Equal(new[] { 3, 4, 3, 4 }, ids);
		Play.Click(Play.ScreenOf(door));
		Assert.Equal("Item_Bottle2", M.usedInv);
		Assert.Equal("item", M.clickedAction);
		// After rclickTimer falls to 0.5 or below, with the player idle and the trigger timer at
		// -2 or lower, a click is a plain walkto again, so the right-click selection wears off.
		Play.Until(() => M.self.rclickTimer <= 0.5f && !Player.isWalking && M.triggerTimer <= -2);
		Play.Click(Play.ScreenOf(door));
		Assert.Equal("walkto", M.clickedAction);
	}

	[Fact]
	public void VerbKeysAndPadButtonsPickUpVerbsOnlyWhileIdle()
	{
		Settle();
		KeyCode pad = KeyCode.JoystickButton0;
		// Number keys, letter keys and the square, triangle and circle pad buttons map to eye,
		// hand and mouth. A pad button's code is JoystickButton0 plus its PSButton value.
		var keys = new[] { (KeyCode.Alpha1, M.self.eye), (KeyCode.L, M.self.eye), (KeyCode.Alpha2, M.self.hand), (KeyCode.U, M.self.hand), (KeyCode.Alpha3, M.self.mouth),
			(KeyCode.T, M.self.mouth), (pad + (int)PSButton.Square, M.self.eye), (pad + (int)PSButton.Triangle, M.self.hand), (pad + (int)PSButton.Circle, M.self.mouth) };
		foreach (var (key, verb) in keys)
		{
			Press(key, true);
			Assert.Same(verb, M.dragged);
			Press(key, false);
			// Five frames after release, the verb has been let go.
			Play.Frames(5);
			Assert.Null(M.dragged);
		}
		// With a wait in the queue the game is busy, and L picks nothing up.
		M.QAdd(Q.wait, 20);
		Play.Frames(2);
		Press(KeyCode.L, true);
		Assert.Null(M.dragged);
	}

	[Fact]
	public void HoverTextNamesHotspotsDragablesAndButtonsButNotWhileBusy()
	{
		Settle();
		Hover(Play.ScreenOf(door));
		Assert.Equal("Door", M.self.hotText.text);
		Hover(Play.ScreenOf(M.self.eye));
		Assert.Equal("Look", M.self.hotText.text);
		Hover(Play.ScreenOf(D("Menu1")));
		Assert.Equal("Inventory", M.self.hotText.text);
		// A queued wait and an open dialog tree both leave the hover text blank.
		M.QAdd(Q.wait, 20);
		Hover(Play.ScreenOf(door));
		Assert.Equal(string.Empty, M.self.hotText.text);
		Run(Q.dialogtree, "quit");
		Hover(Play.ScreenOf(door));
		Assert.Equal(string.Empty, M.self.hotText.text);
	}

	[Fact]
	public void InventoryIsPerCharacterSixToARowAndTheWindowOpensByMenuL3AndClosesByAClickOutside()
	{
		Settle();
		string[] names = { "Item_Bottle1", "Item_Bottle2", "Item_C0", "Item_C1", "Item_C2", "Item_C3", "Item_C4" };
		// The two bottles are already items. Five more dragables are added so that seven items
		// fill more than one row.
		for (int i = 2; i < 7; i++) M.items.Add(new GameObject(names[i], typeof(Image)).AddComponent<Dragable>());
		foreach (Dragable d in M.items) d.action = "item";
		foreach (string n in names) M.AddInventory(n);
		Play.Frames(2);
		// Slot 0 is invPos offset by (20, -31). Columns step 31 across, so the sixth item sits at
		// +155, and the seventh wraps to the next row, 32 lower.
		Vector3 slot0 = M.self.invPos.localPosition + new Vector3(20f, -31f, 0f);
		Assert.Equal(slot0 + new Vector3(155f, 0f, 0f), M.items[5].transform.localPosition);
		Assert.Equal(slot0 + new Vector3(0f, -32f, 0f), M.items[6].transform.localPosition);
		// Removing the first item moves the next one up into slot 0.
		Run(Q.removeinv, "Item_Bottle1", null);
		Assert.Equal(slot0, M.items[1].transform.localPosition);
		Transform friend = GameObject.Find("Friend").transform;
		// Giving the bottle to Friend takes it out of the player's inventory. The item no longer
		// shown is hidden, with its image off and its y at 2000.
		Run(Q.addinvlast, "Item_Bottle1", friend);
		Assert.Equal(new[] { "Item_Bottle1" }, friend.GetComponent<Actor>().inventory);
		Assert.DoesNotContain("Item_Bottle1", M.inventory);
		Assert.False(M.items[0].image.enabled);
		Assert.Equal(2000f, M.items[0].transform.localPosition.y);

		Play.Button("menu1");
		Assert.True(M.invOpen);
		Assert.True(M.self.invWindow.localPosition.y < 5f);
		// A click outside the window at (7, 6) closes it without starting a walk. The closed
		// window rests at y 140.
		Play.Click(Play.ScreenOf(new Vector3(7f, 6f, 0f)));
		Play.Frames(30);
		Assert.False(M.invOpen);
		Assert.Equal(140f, M.self.invWindow.localPosition.y);
		Assert.False(Player.isWalking);
		// L3 opens the window within three frames while held, and the next press closes it at
		// once.
		KeyCode l3 = KeyCode.JoystickButton0 + (int)PSButton.L3;
		Press(l3, true);
		Play.Frames(3);
		Assert.True(M.invOpen);
		Press(l3, false);
		Play.Frames(2);
		Press(l3, true);
		Assert.False(M.invOpen);
	}

	[Fact]
	public void SettingsButtonsOpenTheWindowToggleFullscreenAndOpenTheirTrees()
	{
		Settle();
		Play.Button("settings");
		Assert.True(M.showSettings);
		// The open settings window sits right of x -113, and the closed one sits at -310.
		Assert.True(M.self.setWindow.localPosition.x > -113f);
		Play.Button("fullscreen");
		Assert.True(Screen.fullScreen);
		Play.Button("fullscreen");
		Assert.False(Screen.fullScreen);
		// closeset's middle lies under the Use verb, which takes the press, so it is clicked at its lower edge.
		Play.Click(Play.ScreenOf(D("closeset")) - new Vector3(0f, 21f, 0f));
		Play.Frames(30);
		Assert.False(M.showSettings);
		Assert.Equal(-310f, M.self.setWindow.localPosition.x);
		// Tree 0's first choice is turned off before the loop. The expected lists show the
		// language tree offering Deutsch alone.
		DiagControl.self.dialogTrees[0].tree[0].permaDisable = true;
		foreach (var (button, choices) in new[] { ("exitgame", "Yes,No"), ("loadgame", "Slot 1,Slot 2,Slot 3"), ("savegame", "Slot 1,Slot 2,Slot 3"), ("language", "Deutsch") })
		{
			Play.Button("settings");
			Play.Button(button);
			Assert.True(DiagControl.showSelector);
			// Only choices whose text is enabled are listed, in order. Index 1 is clicked where
			// there are several choices, otherwise index 0.
			Assert.Equal(choices, string.Join(",", M.self.dChoices.Where(c => c.text.enabled).Select(c => c.text.text)));
			// At the choice's left end, over the floor at x -9, which the press must not walk to.
			Play.Click(Play.ScreenOf(M.self.dChoices[choices.Contains(',') ? 1 : 0]) - new Vector3(270f, 0f, 0f));
			Play.Frames(10);
			Assert.False(DiagControl.showSelector);
		}
		Assert.Equal("german", M.language);
		// None of the clicks in the loop walked the player.
		Assert.Equal(new Vector3(-7f, 0f, 0f), Player.transform.position);
		M.AddInventory("Item_Bottle1");
		Play.Button("settings");
		Play.Button("newgame");
		// New game empties the inventory as soon as its button is pressed.
		Assert.Empty(M.inventory);
	}

	[Fact]
	public void CursorFollowsMouseTouchAndSticksAndWaitsWhileBusy()
	{
		Settle();
		Input.mousePosition = new Vector3(100f, 100f, 0f);
		Play.Frames(1);
		// A mouse position is copied straight into cursorPos.
		Assert.Equal(Input.mousePosition, M.cursorPos);
		Input.touches = new[] { new Touch { position = new Vector2(200f, 300f) } };
		Play.Frames(1);
		Input.touches = null;
		Play.Frames(1);
		// The touch position stays in cursorPos after the touch ends.
		Assert.Equal(new Vector3(200f, 300f, 0f), M.cursorPos);
		Input.SetAxis("LX", 0.7f);
		Play.Frames(1);
		Input.SetAxis("LX", 0f);
		// (0.7 - 0.2 dead zone) * 0.02 s * 150 * 960 / 320
		Assert.Equal(204.5f, M.cursorPos.x, 3);
		Input.SetAxis("DX", 1f);
		Play.Frames(3);
		Input.SetAxis("DX", 0f);
		Input.SetAxis("RX", 1f);
		Play.Frames(1);
		Input.SetAxis("RX", 0f);
		// Three frames of DX followed by one of RX move the cursor to the screen point 4 right of
		// and 2 above the player.
		Assert.Equal(M.self.sCam.WorldToScreenPoint(Player.transform.position + new Vector3(4f, 2f, 0f)), M.cursorPos);
		Assert.True(M.self.mouseCur.enabled);
		M.QAdd(Q.wait, 20);
		Play.Frames(1);
		// A queued wait swaps the pointer for the wait cursor.
		Assert.True(M.self.mouseCurWait.enabled && !M.self.mouseCur.enabled);
		Run(Q.room, "garden");
		Play.Until(() => SceneManager.GetActiveScene().name == "garden");
		Play.Until(() => M.qtimer <= -3);
		// Right after entering a room, the wait cursor shows until roomtimer passes 10.
		Assert.True(Sequences.roomtimer < 10 && M.self.mouseCurWait.enabled && !M.self.mouseCur.enabled);
		Play.Until(() => Sequences.roomtimer > 10);
		Assert.True(M.self.mouseCur.enabled && !M.self.mouseCurWait.enabled);
	}
}
