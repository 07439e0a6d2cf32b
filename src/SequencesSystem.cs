using UnityEngine;
using UnityEngine.SceneManagement;
using Q = ScriptCommands;

/// <summary>
/// The system part of Sequences: the room timer, the global puzzle variable and the answers to
/// the dialog trees that M's buttons open.
/// </summary>
public partial class Sequences
{
	public static int roomtimer; // fixed steps since the room was entered
	public static int doThing; // set by "dothing"

	void FixedUpdate()
	{
		if (currentScene != SceneManager.GetActiveScene().name)
		{
			currentScene = SceneManager.GetActiveScene().name;
			roomtimer = 0;
		}
		roomtimer++;

		if (clickedTree == null) return;
		// The clicked choice's place in its tree picks the language, the slot or the answer.
		int choice = System.Array.IndexOf(clickedTree.tree, clickedDiag);
		if (clickedTree.treeName == "language" && choice == 0) M.language = "english";
		if (clickedTree.treeName == "language" && choice == 1) M.language = "german";
		if (clickedTree.treeName == "language") PlayerPrefsWrapper.SetString("language", M.language);
		if (clickedTree.treeName == "save") { M.saveslot = choice.ToString(); M.SaveGame(); }
		if (clickedTree.treeName == "load") { M.saveslot = choice.ToString(); M.QAdd(Q.loadgame); }
		if (clickedTree.treeName == "quit" && choice == 0) M.QAdd(Q.quitgame);
		clickedTree = null;
		clickedDiag = null;
	}
}
