/*
 * Fades this object's AudioSource by its 2D distance to M.player, clamped between lowestVol and
 * the volume it started with.
 */
using UnityEngine;

public class VolumePlayerDist : MonoBehaviour {

	public AudioSource aud;
	private float isDist;
	public float maxvol = 1f;
	public float distMax = 10f;
	public float lowestVol = 0.1f;
	
	void Start () {
		aud = GetComponent<AudioSource>();
		maxvol = aud.volume;
		aud.volume = 0f;
	}
	
	void FixedUpdate () {
		isDist = Vector2.Distance(new Vector2(M.player.transform.position.x,M.player.transform.position.y), new Vector2(transform.position.x,transform.position.y) );
		// With distMax 10 and distance 2: 11 / 2 / 10 = 0.55.
		isDist = (distMax + 1.0f) / isDist / 10f;
		if(isDist > maxvol)
			isDist = maxvol;
		if(isDist < lowestVol)
			isDist = lowestVol;
		aud.volume = isDist;
	}
}
