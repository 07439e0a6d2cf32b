/*
 * Sets the PolyNav agent's maxSpeed every frame from the object's height, mapping minY..maxY to
 * minYSpeed..maxYSpeed through a curve.
 */
using PolyNav;
using UnityEngine;

public class ChangeSpeedOnDepth : MonoBehaviour {

    public float maxY = 5f;
    public float minY;
    public float maxYSpeed = 1f;
    public float minYSpeed = 5f;
    public AnimationCurve interpolation = AnimationCurve.Linear(0, 0, 1, 1);

    PolyNavAgent _agent;

    PolyNavAgent agent {
        get {
            return _agent != null ? _agent : (_agent = GetComponent<PolyNavAgent>());
        }
    }
    // Update is called once per frame
    void Update () {
        // InverseLerp clamps t to 0..1, so heights outside the band take the end speeds. With the
        // defaults, y=2.5 gives t=0.5 and a speed of 3.
        float t = Mathf.InverseLerp( minY, maxY, transform.position.y );
        agent.maxSpeed = Mathf.Lerp( minYSpeed, maxYSpeed, interpolation.Evaluate( t ) );
    }

    void OnDrawGizmosSelected() {
        // Draws the maxY and minY bands as horizontal lines.
        Gizmos.DrawLine( new Vector3( -100f, maxY, 0 ), new Vector3( 100f, maxY, 0 ) );
        Gizmos.DrawLine( new Vector3( -100f, minY, 0 ), new Vector3( 100f, minY, 0 ) );
    }
}
