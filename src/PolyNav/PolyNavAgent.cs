using System.Collections.Generic;
using System;
using UnityEngine;

namespace PolyNav
{

    /// <summary>
    /// Walks its transform along paths from PolyNav2D.current.
    /// </summary>
    public class PolyNavAgent : MonoBehaviour
    {
        public float maxSpeed = 3.5f;  // units per second
        public Vector2 primeGoal;      // the goal asked for last

        public event Action OnDestinationReached;
        public event Action OnDestinationInvalid;

        List<Vector2> path = new List<Vector2>();  // the waypoints still ahead
        bool raisingInvalid;
        bool invalidPending;

        public bool hasPath { get { return path.Count > 0; } }

        public bool SetDestination(Vector2 goal)
        {
            primeGoal = goal;
            path.Clear();
            Vector2[] found = null;
            if (PolyNav2D.current != null)
            {
                PolyNav2D.current.FindPath(transform.position, goal, p => found = p);
            }
            if (found == null)
            {
                RaiseInvalid();
                return false;
            }
            // found[0] is where the agent stands. A goal right here is reached in the next Update,
            // so the caller can still set its own state after this returns.
            for (var i = 1; i < found.Length; i++)
            {
                path.Add(found[i]);
            }
            return true;
        }

        public void Stop()
        {
            path.Clear();
            invalidPending = false;
        }

        void Update()
        {
            if (invalidPending)
            {
                invalidPending = false;
                RaiseInvalid();
            }
            if (path.Count == 0)
            {
                return;
            }
            var pos = (Vector2)transform.position;
            var step = maxSpeed * Time.deltaTime;
            // What is left of the step after a waypoint goes on towards the next one.
            while (path.Count > 0 && (path[0] - pos).magnitude <= step)
            {
                step -= (path[0] - pos).magnitude;
                pos = path[0];
                path.RemoveAt(0);
            }
            if (path.Count > 0)
            {
                pos = pos + (path[0] - pos) * (step / (path[0] - pos).magnitude);
            }
            transform.position = new Vector3(pos.x, pos.y, transform.position.z);
            if (path.Count == 0)
            {
                if (OnDestinationReached != null)
                {
                    OnDestinationReached();
                }
            }
        }

        // A handler that asks for another bad goal (PatrolWaypoints does) hears of it in the next
        // Update rather than by recursion, so a list of bad goals can't overflow the stack.
        void RaiseInvalid()
        {
            if (raisingInvalid)
            {
                invalidPending = true;
                return;
            }
            raisingInvalid = true;
            try
            {
                if (OnDestinationInvalid != null)
                {
                    OnDestinationInvalid();
                }
            }
            finally
            {
                raisingInvalid = false;
            }
        }
    }

}
