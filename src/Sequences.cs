/*
 * Holds shared state for a partial MonoBehaviour: static dialog selections, per-instance actors,
 * sprite renderers and a flag, with an empty Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Sequences : MonoBehaviour
{
	/// <summary>
	/// Static, so one value is shared by every Sequences instance.
	/// </summary>
	public static DialogTree clickedTree;
	public static Dialog clickedDiag;

	Actor priest;
	Actor kid;
	Actor dog;
	Actor ghost;
	Actor leo;

	SpriteRenderer sock1;
	SpriteRenderer sock2;
	SpriteRenderer sock3;
	SpriteRenderer sock4;
	Transform sockhot;

	bool sockpath;

	private string currentScene = string.Empty;

	void Start()
	{
		
	}
}
