using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Dialog
{
	public string line = string.Empty;
	public bool active = true;
	public bool permaDisable;
}

[Serializable]
public class DialogTree
{
	public string treeName = string.Empty;
	public Dialog[] tree = new Dialog[0];
}

/// <summary>
/// Shows the choices of a dialog tree on M's choice slots and hands the clicked one to Sequences.
/// </summary>
public class DiagControl : MonoBehaviour
{
	public static DiagControl self;
	public static bool showSelector;
	public DialogTree[] dialogTrees = new DialogTree[0];
	DialogTree shownTree;
	bool wasDown = true;

	void Awake()
	{
		if (self == null) self = this;
	}

	/// <summary>
	/// Fills the choice slots in order with the named tree's dialogs that are active and not
	/// perma-disabled, and hides the slots left over.
	/// </summary>
	public static void SetDialogTree(string treeName)
	{
		self.shownTree = Array.Find(self.dialogTrees, t => t.treeName == treeName);
		int slot = 0;
		if (self.shownTree != null)
		{
			foreach (Dialog dg in self.shownTree.tree)
			{
				if (!dg.active || dg.permaDisable || slot >= M.self.dChoices.Length) continue;
				M.self.dChoices[slot].Show(dg);
				slot++;
			}
		}
		for (; slot < M.self.dChoices.Length; slot++) M.self.dChoices[slot].Show(null);
	}

	void FixedUpdate()
	{
		if (self != this) return;
		// Only a fresh press picks a choice, so the click that opened the tree doesn't.
		bool down = M.md == 1;
		if (showSelector && down && !wasDown)
		{
			foreach (DiagChoice choice in M.self.dChoices)
			{
				if (choice.dialog != null && M.MouseInRectangle(choice.text.rectTransform))
				{
					Sequences.clickedTree = shownTree;
					Sequences.clickedDiag = choice.dialog;
					showSelector = false;
					M.mdd = 26; // the press is used up, so letting go doesn't click the floor behind
					break;
				}
			}
		}
		wasDown = down;
		if (!showSelector)
		{
			foreach (DiagChoice choice in M.self.dChoices) if (choice.dialog != null) choice.Show(null);
		}
	}
}
