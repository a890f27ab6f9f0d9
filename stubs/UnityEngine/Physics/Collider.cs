// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider and MeshCollider (engine stand-in; see README).
// No physics engine: colliders are shapes that Physics queries test rays against.
using System;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }

        // The world axis-aligned box around the collider's local box.
        public Bounds bounds { get { return WorldBounds(LocalBounds()); } }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!RaycastShape(ray, out float distance, out Vector3 normal) || distance > maxDistance)
            {
                return false;
            }
            hitInfo.point = ray.GetPoint(distance);
            hitInfo.normal = normal;
            hitInfo.distance = distance;
            hitInfo.collider = this;
            return true;
        }

        // Hits where the ray enters the shape; a ray starting inside does not hit, as in Unity.
        internal virtual bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
        {
            return RaycastBox(LocalBounds(), ray, out distance, out normal);
        }

        internal Bounds WorldBounds(Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            Bounds b = new Bounds(transform.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 c = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                b.Encapsulate(transform.TransformPoint(c));
            }
            return b;
        }

        // Slab test in the collider's rotated frame with its scale folded into the box, so that a box
        // flattened by a zero scale (a quad's) is still hit; the ray parameter is the world distance.
        internal bool RaycastBox(Bounds box, Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 o = inverse * (ray.origin - transform.position);
            Vector3 d = inverse * ray.direction;
            Vector3 a = Vector3.Scale(box.min, transform.lossyScale), b = Vector3.Scale(box.max, transform.lossyScale);
            Vector3 min = Vector3.Min(a, b), max = Vector3.Max(a, b);
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            float side = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                float s = d[i] > 0f ? -1f : 1f;
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    side = s;
                }
                tMax = Math.Min(tMax, t2);
            }
            if (axis < 0 || tMin > tMax || tMin < 0f)
            {
                return false;
            }
            Vector3 n = Vector3.zero;
            n[axis] = side;
            normal = transform.TransformDirection(n);
            distance = tMin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * (radius * 2f)); }

        internal override bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float q = oc.sqrMagnitude - r * r;
            float disc = b * b - q;
            if (q <= 0f || disc < 0f || b > 0f)
            {
                return false;
            }
            distance = -b - (float)Math.Sqrt(disc);
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        Mesh m_Mesh;
        bool m_MeshSet;

        /// <summary>
        /// convex is stored but never read, so a convex collider is still hit on its own triangles.
        /// Unity tests a convex MeshCollider against its convex hull.
        /// </summary>
        public bool convex { get; set; }

        // Like Unity, a new MeshCollider takes the mesh of the object's MeshFilter.
        public Mesh sharedMesh
        {
            get
            {
                if (!m_MeshSet)
                {
                    MeshFilter mf = GetComponent<MeshFilter>();
                    return mf != null ? mf.sharedMesh : null;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_MeshSet = true;
            }
        }

        internal override Bounds LocalBounds()
        {
            Mesh mesh = sharedMesh;
            return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        // Tests the mesh triangles (both faces) in local space.
        internal override bool RaycastShape(Ray ray, out float distance, out Vector3 normal)
        {
            // A triangle is hit from either side here, since a negative det is kept. Unity's
            // queries skip mesh back faces while Physics.queriesHitBackfaces keeps its default of
            // false.
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            Mesh mesh = sharedMesh;
            if (mesh == null)
            {
                return false;
            }
            Vector3[] v = mesh.vertices;
            int[] tri = mesh.triangles;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            int best = -1;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                {
                    continue;
                }
                Vector3 s = o - a;
                float u = Vector3.Dot(s, p) / det;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) / det;
                float t = Vector3.Dot(e2, q) / det;
                if (u < 0f || w < 0f || u + w > 1f || t < 0f || t >= distance)
                {
                    continue;
                }
                distance = t;
                best = i;
            }
            if (best < 0)
            {
                return false;
            }
            Vector3 wa = transform.TransformPoint(v[tri[best]]);
            normal = Vector3.Cross(transform.TransformPoint(v[tri[best + 1]]) - wa, transform.TransformPoint(v[tri[best + 2]]) - wa).normalized;
            if (Vector3.Dot(normal, ray.direction) > 0f)
            {
                normal = -normal;
            }
            return true;
        }
    }
}
