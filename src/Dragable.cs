using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI element: a verb (look, use, talk), an inventory item (action "item") or a button
/// (isButton, told apart by codename).
/// </summary>
public class Dragable : MonoBehaviour
{
	public static Dragable[] dragables;

	public string action = string.Empty;
	public string codename = string.Empty;
	public Image image;
	public bool isDraggable;
	public bool isButton;
	public bool isSolid; // stops clicks going through to hotspots
	public string englDescription = string.Empty;
	public string description = string.Empty; // shown, englDescription in the current language
	public Vector3 opos; // home position and scale, which M eases it back to
	public Vector3 oscale = Vector3.one;

	void Awake()
	{
		if (image == null) image = GetComponent<Image>();
		opos = transform.localPosition;
		oscale = transform.localScale;
	}

	void FixedUpdate()
	{
		description = M.GetTrans(englDescription);
	}
}
