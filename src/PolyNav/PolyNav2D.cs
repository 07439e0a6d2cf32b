using System.Collections.Generic;
using System;
using UnityEngine;

namespace PolyNav
{

    /// <summary>
    /// The walkable map (an outline with holes) and its graph of nodes near the polygons' corners.
    /// </summary>
    public class PolyNav2D : MonoBehaviour
    {
        public float inflateRadius = 0.1f;  // how far a node sits from its corner, on the walkable side

        // The maps awake or enabled, in that order; a map leaves the list when it is disabled, and a
        // destroyed one when current is next read.
        static List<PolyNav2D> instances = new List<PolyNav2D>();
        PolyMap map;
        List<PathNode> nodes = new List<PathNode>();

        // The last one awake or enabled, else any in the scene, so the order of Awake/OnEnable
        // between objects doesn't matter.
        public static PolyNav2D current
        {
            get
            {
                instances.RemoveAll(n => n == null);  // destroyed ones
                if (instances.Count == 0 && FindObjectOfType<PolyNav2D>() != null)
                {
                    instances.Add(FindObjectOfType<PolyNav2D>());
                }
                return instances.Count > 0 ? instances[instances.Count - 1] : null;
            }
        }

        void Awake() { MakeCurrent(); }

        void OnEnable() { MakeCurrent(); }

        void OnDisable() { instances.Remove(this); }

        void MakeCurrent()
        {
            instances.Remove(this);
            instances.Add(this);
        }

        public void SetCustomMap(PolyMap newMap)
        {
            map = newMap;
            nodes.Clear();
            foreach (var poly in map.polygons)
            {
                var pts = poly.points;
                for (var i = 0; i < pts.Length; i++)
                {
                    var toPrev = pts[(i + pts.Length - 1) % pts.Length] - pts[i];
                    var toNext = pts[(i + 1) % pts.Length] - pts[i];
                    var dir = toPrev / toPrev.magnitude + toNext / toNext.magnitude;
                    if (dir.magnitude < 0.001f)
                    {
                        dir = new Vector2(-toNext.y, toNext.x);  // a straight corner: off the edge
                    }
                    // The bisector points into the walkable side or out of it, whatever the winding.
                    var node = Nudge(pts[i], dir);
                    if (PointIsValid(node))
                    {
                        nodes.Add(new PathNode(node));
                    }
                }
            }
            for (var a = 0; a < nodes.Count; a++)
            {
                for (var b = a + 1; b < nodes.Count; b++)
                {
                    if (CanSee(nodes[a].pos, nodes[b].pos))
                    {
                        nodes[a].links.Add(b);
                        nodes[b].links.Add(a);
                    }
                }
            }
        }

        // Inside the outline and outside every hole.
        public bool PointIsValid(Vector2 point)
        {
            if (map == null || !Inside(map.outline, point))
            {
                return false;
            }
            foreach (var hole in map.holes)
            {
                if (Inside(hole, point))
                {
                    return false;
                }
            }
            return true;
        }

        // The callback runs before this returns, with null for an invalid end or when no path exists.
        public void FindPath(Vector2 start, Vector2 end, Action<Vector2[]> callback)
        {
            if (!PointIsValid(end))
            {
                callback(null);
                return;
            }
            // The start is not checked, so an agent standing on an edge can still leave it. The
            // request's start and end nodes go at the end of the list and are removed after.
            var count = nodes.Count;
            var startNode = new PathNode(start);
            var endNode = new PathNode(end);
            nodes.Add(startNode);
            nodes.Add(endNode);
            var seeEnd = new List<PathNode>();
            for (var i = 0; i <= count; i++)
            {
                if (i < count && CanSee(start, nodes[i].pos))
                {
                    startNode.links.Add(i);
                }
                if (CanSee(end, nodes[i].pos))
                {
                    nodes[i].links.Add(count + 1);
                    seeEnd.Add(nodes[i]);
                }
            }
            startNode.gCost = 0;
            startNode.hCost = (end - start).magnitude;
            startNode.parent = null;

            Vector2[] path = null;
            AStar.CalculatePath(startNode, endNode, nodes, p => path = p);

            // Cleaned up before the callback, which may ask for another path.
            foreach (var node in seeEnd)
            {
                node.links.RemoveAt(node.links.Count - 1);
            }
            nodes.RemoveRange(count, 2);
            callback(path);
        }

        // The segment crosses no edge and touches none between its ends (running through a corner
        // counts), and its middle is walkable.
        bool CanSee(Vector2 a, Vector2 b)
        {
            if (!PointIsValid((a + b) * 0.5f))
            {
                return false;
            }
            var r = b - a;
            foreach (var poly in map.polygons)
            {
                for (var i = 0; i < poly.points.Length; i++)
                {
                    var c = poly.points[i];
                    var s = poly.points[(i + 1) % poly.points.Length] - c;
                    var denom = Cross(r, s);
                    if (Math.Abs(denom) < 1e-9f)
                    {
                        continue;  // parallel
                    }
                    var t = Cross(c - a, s) / denom;
                    var u = Cross(c - a, r) / denom;
                    if (t > 1e-5f && t < 1 - 1e-5f && u > -1e-5f && u < 1 + 1e-5f)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // point moved inflateRadius along dir or against it, whichever lands on the walkable side.
        Vector2 Nudge(Vector2 point, Vector2 dir)
        {
            dir = dir * (inflateRadius / dir.magnitude);
            return PointIsValid(point + dir) ? point + dir : point - dir;
        }

        // Even-odd test, so the winding doesn't matter.
        static bool Inside(Polygon poly, Vector2 p)
        {
            var inside = false;
            var pts = poly.points;
            for (int i = 0, j = pts.Length - 1; i < pts.Length; j = i++)
            {
                if ((pts[i].y > p.y) != (pts[j].y > p.y) &&
                    p.x < (pts[j].x - pts[i].x) * (p.y - pts[i].y) / (pts[j].y - pts[i].y) + pts[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        public class Polygon
        {
            public Vector2[] points;

            public Polygon(Vector2[] points) { this.points = points; }
        }

        public class PolyMap
        {
            public Polygon outline;
            public Polygon[] holes;
            public Polygon[] polygons;  // the outline, then the holes

            public PolyMap(Polygon outline, Polygon[] holes)
            {
                this.outline = outline;
                if (holes == null)
                {
                    holes = new Polygon[0];
                }
                this.holes = holes;
                polygons = new Polygon[this.holes.Length + 1];
                polygons[0] = outline;
                this.holes.CopyTo(polygons, 1);
            }
        }

        public class PathNode : IHeapItem<PathNode>
        {
            public Vector2 pos;
            public List<int> links = new List<int>();  // indices into the node list
            public float gCost;
            public float hCost;
            public PathNode parent;

            public PathNode(Vector2 pos) { this.pos = pos; }

            public float fCost { get { return gCost + hCost; } }

            public int heapIndex { get; set; }

            // Lower f-cost first, ties by lower hCost.
            public int CompareTo(PathNode other)
            {
                var compare = fCost.CompareTo(other.fCost);
                return compare != 0 ? compare : hCost.CompareTo(other.hCost);
            }
        }
    }

}
