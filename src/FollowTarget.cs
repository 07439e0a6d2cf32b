/*
 * Each frame, while a target is assigned, sets the agent's destination to the target's position.
 */
using PolyNav;
using UnityEngine;

[RequireComponent(typeof(PolyNavAgent))]
public class FollowTarget : MonoBehaviour
{
    PolyNavAgent _agent;

    PolyNavAgent agent {
        get {
            return _agent != null ? _agent : (_agent = GetComponent<PolyNavAgent>());
        }
    }

    public Transform target;

    void Update() {
        // Without a target, the agent keeps its last destination.
        if( target != null ) {
            agent.SetDestination( target.position );
        }
    }
}
