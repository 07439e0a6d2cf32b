/*
 * Each physics step sets depth z to y divided by 40.
 */
using UnityEngine;

public class WalkBehind : MonoBehaviour {

	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.y/40f);
	}
}
