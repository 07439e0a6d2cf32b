/*
 * Moves an icon between its start position and a point 15 units above it. The icon sits at its
 * start only while its key's flag is set and the player is in a ShowIcons area.
 */
using UnityEngine;

public class MapIcons : MonoBehaviour {

    public string mapKey = "map_home";

    public bool isAvailable;
    Vector3 opos;

    float rand = 1f;
    bool showNow;
    public bool activeFromStart;
    int timer;

    // Use this for initialization
    void Start () {
        opos = transform.position;
        // The key is written only when it is absent, so a value already stored is kept.
        if( activeFromStart && !M.KeyExists( mapKey ) ) {
            M.SetBool( mapKey, true );
        }
        // Each icon gets its own factor, which scales both lerp rates by 0.5x to 1.5x.
        rand = Random.Range( 0.5f, 1.5f );
    }
    
    void FixedUpdate () {
        // The timer stops at 5, so availability is reset on the first physics step and read on the
        // second.
        if( timer < 5 ) {
            timer++;
        }
        if( timer == 1 ) {
            isAvailable = false;
        }
        if( timer == 2 && M.GetBool( mapKey ) ) {
            isAvailable = true;
        }

        showNow = false;
        if( isAvailable && Actor.IsOnArea( M.player.transform, "ShowIcons" ) ) {
            showNow = true;
        }

        if( showNow ) {
            transform.position = Vector3.Lerp( transform.position, opos, 0.1f * rand );
        }

        if( !showNow ) {
            transform.position = Vector3.Lerp( transform.position, opos + new Vector3( 0f, 15f, 0f ), 0.05f * rand );
        }

        // A lerp factor of 1 snaps a hidden icon to its raised position during the first tenth of
        // a second after load.
        if( !showNow && Time.timeSinceLevelLoad < 0.1f ) {
            transform.position = Vector3.Lerp( transform.position, opos + new Vector3( 0f, 15f, 0f ), 1f );
        }
    }
}
