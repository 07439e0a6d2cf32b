using UnityEngine;

/// <summary>
/// An area of the room: the PolygonCollider2D on the same object. Actor.IsOnArea asks by the
/// object's name whether an actor stands in it.
/// </summary>
public class AffectArea : MonoBehaviour {
	public bool isEnabled = true; // a disabled area counts for nobody; SceneChanger saves it per room
}
