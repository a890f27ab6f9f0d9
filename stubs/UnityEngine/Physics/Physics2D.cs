// Stand-in for UnityEngine.Physics2D and UnityEngine.RaycastHit2D (engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static List<Collider2D> Candidates(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                // Triggers are always included, as in Unity with Physics2D.queriesHitTriggers at
                // its default of true; this stub has no setting to exclude them.
                if (c != null && c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        // A ray starting inside a collider hits it at the origin (distance 0), as Unity does by default.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                RaycastHit2D hit = new RaycastHit2D();
                if (c.OverlapPoint(origin))
                {
                    hit.point = origin;
                    hit.normal = -dir;
                }
                else if (c.RaycastShape(origin, dir, distance, out float d, out Vector2 n))
                {
                    hit.point = origin + dir * d;
                    hit.normal = n;
                    hit.distance = d;
                }
                else
                {
                    continue;
                }
                hit.collider = c;
                hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>
        /// This returns the first match in the order FindObjectsOfType lists the colliders. When
        /// several colliders overlap the point, Unity returns the one with the lowest Z.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (c.OverlapPoint(point))
                {
                    return c;
                }
            }
            return null;
        }
    }
}
