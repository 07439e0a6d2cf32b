/*
 * Finds a shortest path over PolyNav2D path nodes with A*, using straight-line distance for both
 * the step cost and the heuristic. CalculatePath runs the search synchronously and passes the
 * callback either the point array or null when the end node cannot be reached. The search writes
 * gCost, hCost and parent directly onto the shared nodes, so these fields carry values from
 * earlier runs.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace PolyNav
{

    public static class AStar
    {
        public static void CalculatePath(PolyNav2D.PathNode startNode, PolyNav2D.PathNode endNode, List<PolyNav2D.PathNode> allNodes, Action<Vector2[]> callback)
        {
            var pathPoints = Internal_CalculatePath(startNode, endNode, allNodes);
            callback(pathPoints);
        }
        private static Vector2[] Internal_CalculatePath(PolyNav2D.PathNode startNode, PolyNav2D.PathNode endNode, List<PolyNav2D.PathNode> allNodes)
        {
            // The heap is sized to the node count, so every node can be open at once.
            var openList = new Heap<PolyNav2D.PathNode>(allNodes.Count);
            var closedList = new HashSet<PolyNav2D.PathNode>();

            var _pathSuccess = false;

            openList.Add(startNode);

            while (openList.Count > 0)
            {
                var currentNode = openList.RemoveFirst();

                // Success is declared when the end node is removed from the heap, not when it is
                // first reached, so its cost is final.
                if (currentNode == endNode)
                {
                    _pathSuccess = true;
                    break;
                }

                closedList.Add(currentNode);

                // add all neighbours of currentNode
                var links = currentNode.links;
                for (var i = 0; i < links.Count; i++)
                {
                    // Links hold indices into allNodes.
                    var neighbour = allNodes[links[i]];
                    if (closedList.Contains(neighbour))
                    {
                        continue;
                    }

                    var newMovement = currentNode.gCost + GetDistance(currentNode, neighbour);
                    // A node not yet open is taken whatever its old gCost says. A node already
                    // open is updated only when the new route is shorter.
                    if (newMovement < neighbour.gCost || !openList.Contains(neighbour))
                    {
                        neighbour.gCost = newMovement;
                        neighbour.hCost = GetDistance(neighbour, endNode);
                        neighbour.parent = currentNode;

                        if (!openList.Contains(neighbour))
                        {
                            openList.Add(neighbour);
                        }
                        openList.UpdateItem(neighbour);
                    }

                } // for allNeighbours
            }

            if (_pathSuccess)
            {
                var waypoints = new List<Vector2>();
                var node = endNode;
                // Parent links are followed back from the end and the list is then reversed. For
                // start A, via B, to end C, this collects C and B, adds A, and reverses to A, B,
                // C.
                while (node != startNode)
                {
                    waypoints.Add(node.pos);
                    node = node.parent;
                }
                waypoints.Add(startNode.pos);
                waypoints.Reverse();
                return waypoints.ToArray();
            }
            else
            {
                // A null result means the open list emptied without reaching the end node.
                return null;
            }
        }

        static float GetDistance(PolyNav2D.PathNode a, PolyNav2D.PathNode b)
        {
            // This is Euclidean distance; for example, (0,0) to (3,4) gives 5.
            return (a.pos - b.pos).magnitude;
        }
    }

}
