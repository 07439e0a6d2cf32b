using UnityEngine;

/// <summary>
/// A spot where the player enters a room by "roomchangepoint" (tagged "EnterPoint").
/// </summary>
public class EnterPoint : MonoBehaviour {
	public int enterID; // the id roomchangepoint asks for
	public Dirs enterdir = Dirs.None; // the way the player faces on arrival; None keeps the current one
	public Vector3 walkabit; // the player walks this far on from the point after arriving (when longer than 0.5)
}
