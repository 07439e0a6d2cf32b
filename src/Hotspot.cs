using UnityEngine;

/// <summary>
/// A clickable part of a room, tagged "Hotspot": M tests the cursor against its polygon.
/// </summary>
public class Hotspot : MonoBehaviour
{
	public PolygonCollider2D poly;
	public bool isEnabled = true;
	public string descName = string.Empty; // the name shown
	public string englDesc = string.Empty; // its English source
	public string codeName = string.Empty;
	public bool isGlobal;
	public bool walkTo; // the player walks to walkToPoint before the action fires
	public Transform walkToPoint;
	public bool onlyDragables; // a plain click does nothing, only a verb or an item does
	public bool stopOnAction;
	public Dirs arrivalLook = Dirs.None;
	/// <summary>
	/// The language descName was last translated to; M.SetHotspotName clears it.
	/// </summary>
	public string islang = string.Empty;

	void Awake()
	{
		if (poly == null) poly = GetComponent<PolygonCollider2D>();
	}

	string shownName; // what descName was last set to here: a room restore writes the English back

	void FixedUpdate()
	{
		if (islang != M.language || descName != shownName)
		{
			descName = M.GetTrans(englDesc);
			islang = M.language;
			shownName = descName;
		}
	}
}
