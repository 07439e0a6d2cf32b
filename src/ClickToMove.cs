/*
 * While the left mouse button is held, sends the agent toward the cursor's world position.
 */
using PolyNav;
using UnityEngine;

[RequireComponent(typeof(PolyNavAgent))]
public class ClickToMove : MonoBehaviour
{
    PolyNavAgent _agent;

    PolyNavAgent agent {
        get {
            return _agent != null ? _agent : (_agent = GetComponent<PolyNavAgent>());
        }
    }
    
    void Update() {
        if( Input.GetMouseButton( 0 ) ) {
            // This runs every frame the button stays down, so the destination tracks the cursor.
            agent.SetDestination( Camera.main.ScreenToWorldPoint( Input.mousePosition ) );
        }
    }
}
