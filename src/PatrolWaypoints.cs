/*
 * Patrols a looping list of waypoints. After a one-second delay it heads for the first point, and
 * every reached or invalid destination moves it on to the next.
 */
using System.Collections;
using System.Collections.Generic;
using PolyNav;
using UnityEngine;

[RequireComponent(typeof(PolyNavAgent))]
public class PatrolWaypoints : MonoBehaviour
{
    PolyNavAgent _agent;

    PolyNavAgent agent {
        get {
            return _agent != null ? _agent : (_agent = GetComponent<PolyNavAgent>());
        }
    }

    public List<Vector2> WPoints = new List<Vector2>();
    /// <summary>
    /// Starts at -1 so the first MoveNext picks index 0.
    /// </summary>
    int currentIndex = -1;


    /// <summary>
    /// Handlers are added here and removed in OnDisable, so a disabled component stops receiving
    /// the agent's events.
    /// </summary>
    void OnEnable() {
        agent.OnDestinationReached += MoveNext;
        // Invalid destinations also advance the patrol, so an unreachable point is skipped.
        agent.OnDestinationInvalid += MoveNext;
    }

    void OnDisable() {
        agent.OnDestinationReached -= MoveNext;
        agent.OnDestinationInvalid -= MoveNext;
    }

    IEnumerator Start() {
        yield return new WaitForSeconds( 1f );
        if( WPoints.Count > 0 ) {
            MoveNext();
        }
    }

    void MoveNext() {
        // Repeat wraps the index: with 3 points, the index goes 0, 1, 2, then back to 0.
        currentIndex = (int)Mathf.Repeat( currentIndex + 1, WPoints.Count );
        agent.SetDestination( WPoints[currentIndex] );
    }

    void OnDrawGizmosSelected() {
        for( int i = 0; i < WPoints.Count; i++ ) {
            Gizmos.DrawSphere( WPoints[i], 0.1f );
        }
    }
}
