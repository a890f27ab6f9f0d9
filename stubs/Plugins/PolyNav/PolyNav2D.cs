// Stand-in for PolyNav's PolyNav2D map, in the project's changed form (plug-in stand-in; see README).
// The walkable area is the master polygon (the PolygonCollider2D on this object, in world XY)
// minus the polygons of the PolyNavObstacles whose layer is in obstaclesMask. Paths run through
// nodes set just off the polygon corners (by radiusOffset), found by A* over mutually visible nodes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
    public static class Parameter
    {
        public static Dictionary<int, List<Polygon>> halfTransGrids = new Dictionary<int, List<Polygon>>();
    }

    public class Polygon
    {
        public readonly Vector2[] points;
        public readonly Rect bounds;

        public Polygon(Vector2[] points)
        {
            this.points = points;
            if (points.Length == 0)
            {
                return;
            }
            Vector2 min = points[0], max = points[0];
            foreach (var p in points)
            {
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            bounds = Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        // Even-odd rule.
        public bool isIn(Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        // True when the polygon and the rectangle overlap.
        public bool intersects(Rect rect)
        {
            if (!bounds.Overlaps(rect))
            {
                return false;
            }
            var corners = new[] { new Vector2(rect.xMin, rect.yMin), new Vector2(rect.xMax, rect.yMin), new Vector2(rect.xMax, rect.yMax), new Vector2(rect.xMin, rect.yMax) };
            foreach (var p in points)
            {
                if (rect.Contains(p)) return true;
            }
            for (int k = 0; k < 4; k++)
            {
                if (isIn(corners[k])) return true;
                for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                {
                    if (SegmentsCross(points[j], points[i], corners[k], corners[(k + 1) % 4])) return true;
                }
            }
            return false;
        }
    }

    internal static readonly List<PolyNav2D> maps = new List<PolyNav2D>();
    public static PolyNav2D current;

    public LayerMask obstaclesMask = -1;
    public float radiusOffset = 0.1f;

    private readonly List<PolyNavObstacle> navObstacles = new List<PolyNavObstacle>();
    private Polygon master;
    private readonly List<Polygon> obstacles = new List<Polygon>();
    private readonly List<Vector2> nodes = new List<Vector2>();
    private readonly List<List<int>> links = new List<List<int>>();
    private bool dirty = true;

    private void Awake()
    {
        maps.Add(this);
        current = this;
    }

    private void OnDestroy()
    {
        maps.Remove(this);
        if (current == this)
        {
            current = null;
        }
    }

    internal void AddObstacle(PolyNavObstacle obstacle)
    {
        if (!navObstacles.Contains(obstacle))
        {
            navObstacles.Add(obstacle);
            dirty = true;
        }
    }

    internal void RemoveObstacle(PolyNavObstacle obstacle)
    {
        if (navObstacles.Remove(obstacle))
        {
            dirty = true;
        }
    }

    public void GenerateMap(bool generateMaster = true)
    {
        dirty = false;
        if (generateMaster || master == null)
        {
            var col = GetComponent<PolygonCollider2D>();
            master = col != null ? new Polygon(WorldPoints(transform, col)) : null;
        }
        obstacles.Clear();
        navObstacles.RemoveAll(o => o == null);
        foreach (var o in navObstacles)
        {
            var col = o.GetComponent<PolygonCollider2D>();
            if (col != null && o.isActiveAndEnabled && (obstaclesMask.value & (1 << o.gameObject.layer)) != 0)
            {
                obstacles.Add(new Polygon(WorldPoints(o.transform, col)));
            }
        }
        nodes.Clear();
        var all = new List<Polygon>(obstacles);
        if (master != null)
        {
            all.Add(master);
        }
        foreach (var poly in all)
        {
            var pts = poly.points;
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2 v = pts[i];
                Vector2 dir = (v - pts[(i + pts.Length - 1) % pts.Length]).normalized + (v - pts[(i + 1) % pts.Length]).normalized;
                if (dir.sqrMagnitude < 1e-6f)
                {
                    continue;
                }
                Vector2 node = v + dir.normalized * radiusOffset;
                if (PointIsValid(node))
                {
                    nodes.Add(node);
                }
            }
        }
        links.Clear();
        for (int i = 0; i < nodes.Count; i++)
        {
            links.Add(new List<int>());
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            for (int j = i + 1; j < nodes.Count; j++)
            {
                if (CheckLOS(nodes[i], nodes[j]))
                {
                    links[i].Add(j);
                    links[j].Add(i);
                }
            }
        }
    }

    private static Vector2[] WorldPoints(Transform t, PolygonCollider2D col)
    {
        var pts = col.points;
        var result = new Vector2[pts.Length];
        for (int i = 0; i < pts.Length; i++)
        {
            result[i] = t.TransformPoint(pts[i] + col.offset);
        }
        return result;
    }

    private void EnsureMap()
    {
        if (dirty)
        {
            GenerateMap(master == null);
        }
    }

    public bool PointIsValid(Vector2 point)
    {
        EnsureMap();
        if (master == null || !master.isIn(point))
        {
            return false;
        }
        foreach (var o in obstacles)
        {
            if (o.isIn(point)) return false;
        }
        return true;
    }

    // The nearest point on any polygon edge, moved a little onto the walkable side.
    public Vector2 GetCloserEdgePoint(Vector2 point)
    {
        EnsureMap();
        var all = new List<Polygon>(obstacles);
        if (master != null)
        {
            all.Add(master);
        }
        Vector2 best = point, normal = Vector2.zero;
        float bestDist = float.MaxValue;
        foreach (var poly in all)
        {
            for (int i = 0, j = poly.points.Length - 1; i < poly.points.Length; j = i++)
            {
                Vector2 a = poly.points[j], b = poly.points[i], ab = b - a;
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
                Vector2 q = a + ab * t;
                float d = (q - point).sqrMagnitude;
                if (d < bestDist)
                {
                    bestDist = d;
                    best = q;
                    normal = new Vector2(-ab.y, ab.x).normalized;
                }
            }
        }
        float push = Mathf.Max(radiusOffset, 0.01f);
        if (PointIsValid(best + normal * push)) return best + normal * push;
        if (PointIsValid(best - normal * push)) return best - normal * push;
        return best;
    }

    // Gives the callback the way points after start, ending at end; null when there is no way.
    public void FindPath(Vector2 start, Vector2 end, Action<Vector2[]> callback)
    {
        EnsureMap();
        if (!PointIsValid(end))
        {
            callback(null);
            return;
        }
        if (!PointIsValid(start))
        {
            start = GetCloserEdgePoint(start);
        }
        if (CheckLOS(start, end))
        {
            callback(new[] { end });
            return;
        }
        int n = nodes.Count, s = n, e = n + 1;
        var pos = new List<Vector2>(nodes) { start, end };
        var startLinks = new List<int>();
        var endLinked = new bool[n];
        for (int i = 0; i < n; i++)
        {
            if (CheckLOS(start, nodes[i])) startLinks.Add(i);
            endLinked[i] = CheckLOS(nodes[i], end);
        }
        var g = new float[n + 2];
        var came = new int[n + 2];
        var closed = new bool[n + 2];
        var open = new List<int> { s };
        for (int i = 0; i < g.Length; i++)
        {
            g[i] = float.MaxValue;
            came[i] = -1;
        }
        g[s] = 0f;
        while (open.Count > 0)
        {
            int cur = open[0];
            foreach (int o in open)
            {
                if (g[o] + Vector2.Distance(pos[o], end) < g[cur] + Vector2.Distance(pos[cur], end)) cur = o;
            }
            if (cur == e)
            {
                var path = new List<Vector2>();
                for (int k = e; k != s; k = came[k])
                {
                    path.Add(pos[k]);
                }
                path.Reverse();
                callback(path.ToArray());
                return;
            }
            open.Remove(cur);
            closed[cur] = true;
            var next = cur == s ? startLinks : new List<int>(links[cur]);
            if (cur < n && endLinked[cur])
            {
                next.Add(e);
            }
            foreach (int k in next)
            {
                float cost = g[cur] + Vector2.Distance(pos[cur], pos[k]);
                if (closed[k] || cost >= g[k]) continue;
                g[k] = cost;
                came[k] = cur;
                if (!open.Contains(k)) open.Add(k);
            }
        }
        callback(null);
    }

    // Line of sight: the segment crosses no polygon edge and its middle is walkable.
    private bool CheckLOS(Vector2 a, Vector2 b)
    {
        if (!PointIsValid((a + b) * 0.5f))
        {
            return false;
        }
        var all = new List<Polygon>(obstacles) { master };
        foreach (var poly in all)
        {
            for (int i = 0, j = poly.points.Length - 1; i < poly.points.Length; j = i++)
            {
                if (SegmentsCross(a, b, poly.points[j], poly.points[i])) return false;
            }
        }
        return true;
    }

    private static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        float d1 = Cross(d - c, a - c), d2 = Cross(d - c, b - c), d3 = Cross(b - a, c - a), d4 = Cross(b - a, d - a);
        return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
    }

    private static float Cross(Vector2 u, Vector2 v)
    {
        return u.x * v.y - u.y * v.x;
    }
}
