// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and PolygonCollider2D (engine stand-in; see README).
// Shapes live in the transform's XY plane; queries use their world outline.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            get
            {
                List<Vector2[]> paths = WorldPaths();
                if (paths.Count == 0 || paths[0].Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds b = new Bounds(paths[0][0], Vector3.zero);
                foreach (Vector2[] path in paths)
                {
                    foreach (Vector2 p in path) b.Encapsulate(p);
                }
                return b;
            }
        }

        internal Vector2 ToWorld(Vector2 local) { return transform.TransformPoint(local + offset); }

        // The outline(s) in world XY; a circle overrides the tests instead.
        internal virtual List<Vector2[]> WorldPaths() { return new List<Vector2[]>(); }

        public virtual bool OverlapPoint(Vector2 point)
        {
            bool inside = false;
            foreach (Vector2[] path in WorldPaths())
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    if ((path[i].y > point.y) != (path[j].y > point.y) &&
                        point.x < (path[j].x - path[i].x) * (point.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        // Nearest crossing of the segment origin + dir * t (0 <= t <= maxDistance) with an edge.
        internal virtual bool RaycastShape(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            // Only edge crossings count, so a ray whose origin lies inside the outline reports the
            // edge where it leaves, with the normal turned against dir; Unity's Physics2D
            // raycasts, with queriesStartInColliders at its default of true, report such a
            // collider at distance 0 instead.
            distance = float.PositiveInfinity;
            normal = Vector2.zero;
            foreach (Vector2[] path in WorldPaths())
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[j], e = path[i] - path[j];
                    float den = dir.x * e.y - dir.y * e.x;
                    if (Math.Abs(den) < 1e-12f)
                    {
                        continue;
                    }
                    Vector2 w = a - origin;
                    float t = (w.x * e.y - w.y * e.x) / den;
                    float u = (w.x * dir.y - w.y * dir.x) / den;
                    if (t >= 0f && t <= maxDistance && u >= 0f && u <= 1f && t < distance)
                    {
                        distance = t;
                        normal = new Vector2(e.y, -e.x).normalized;
                        if (Vector2.Dot(normal, dir) > 0f)
                        {
                            normal = -normal;
                        }
                    }
                }
            }
            return !float.IsPositiveInfinity(distance);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override List<Vector2[]> WorldPaths()
        {
            Vector2 h = size * 0.5f;
            return new List<Vector2[]>
            {
                new[] { ToWorld(new Vector2(-h.x, -h.y)), ToWorld(new Vector2(h.x, -h.y)), ToWorld(new Vector2(h.x, h.y)), ToWorld(new Vector2(-h.x, h.y)) }
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        Vector2 WorldCenter() { return ToWorld(Vector2.zero); }

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal override List<Vector2[]> WorldPaths()
        {
            Vector2 c = WorldCenter();
            float r = WorldRadius();
            return new List<Vector2[]> { new[] { c + new Vector2(-r, -r), c + new Vector2(r, r) } };
        }

        public override bool OverlapPoint(Vector2 point)
        {
            float r = WorldRadius();
            return (point - WorldCenter()).sqrMagnitude <= r * r;
        }

        internal override bool RaycastShape(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = Vector2.zero;
            Vector2 c = WorldCenter();
            float r = WorldRadius();
            Vector2 oc = origin - c;
            float b = Vector2.Dot(oc, dir);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0f)
            {
                return false;
            }
            // For an origin inside the circle this entry distance is negative, so no hit is
            // reported, whereas Unity's Physics2D raycasts by default report a collider they start
            // inside at distance 0.
            distance = -b - (float)Math.Sqrt(disc);
            if (distance < 0f || distance > maxDistance)
            {
                return false;
            }
            normal = (origin + dir * distance - c).normalized;
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = (Vector2[])value.Clone(); }
        }

        /// <summary>
        /// Only one outline is kept; Unity's PolygonCollider2D can hold several paths (pathCount,
        /// SetPath, GetPath).
        /// </summary>
        internal override List<Vector2[]> WorldPaths()
        {
            Vector2[] w = new Vector2[m_Points.Length];
            for (int i = 0; i < w.Length; i++) w[i] = ToWorld(m_Points[i]);
            return new List<Vector2[]> { w };
        }
    }
}
