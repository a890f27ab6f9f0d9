// Stand-in for UnityEngine.AI.NavMesh, NavMeshHit, NavMeshPath, NavMeshData and
// NavMeshDataInstance (engine stand-in; see README). No baker: the walkable area is the union of
// the bounds of the added NavMeshData (on the XZ plane, each holding the points within SnapDistance
// of its heights), minus the boxes of active carving NavMeshObstacles. Paths are a straight line
// when clear, else a grid A* around the obstacles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];

        public Vector3[] corners
        {
            get { return (Vector3[])points.Clone(); }
        }

        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = Math.Min(results.Length, points.Length);
            Array.Copy(points, results, n);
            return n;
        }

        public void ClearCorners()
        {
            points = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }
    }

    public sealed class NavMeshData : Object
    {
        public NavMeshData()
        {
        }

        /// <summary>
        /// The agent type ID is ignored here, while Unity creates the data for that agent type.
        /// </summary>
        public NavMeshData(int agentTypeID)
        {
        }

        public Bounds sourceBounds { get; internal set; }

        // Set by the asset reader from a bundle entry "NavMeshData{boundsCenter=x,y,z;boundsSize=x,y,z}".
        internal Vector3 boundsCenter
        {
            get { return sourceBounds.center; }
            set { sourceBounds = new Bounds(value, sourceBounds.size); }
        }

        internal Vector3 boundsSize
        {
            get { return sourceBounds.size; }
            set { sourceBounds = new Bounds(sourceBounds.center, value); }
        }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
    }

    public struct NavMeshDataInstance
    {
        internal int id;

        public bool valid
        {
            get { return NavMesh.entries.ContainsKey(id); }
        }

        public Object owner
        {
            get { return valid ? NavMesh.entries[id].owner : null; }
            set
            {
                if (valid)
                {
                    NavMesh.entries[id].owner = value;
                }
            }
        }

        public void Remove()
        {
            NavMesh.entries.Remove(id);
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        // How far a query point may be moved onto the walkable area (and lie above or below it).
        internal const float SnapDistance = 1f;

        internal sealed class Entry
        {
            public NavMeshData data;
            public Vector3 position;
            public Quaternion rotation;
            public Object owner;
        }

        internal static readonly Dictionary<int, Entry> entries = new Dictionary<int, Entry>();
        static int nextId;

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData)
        {
            return AddNavMeshData(navMeshData, navMeshData.position, navMeshData.rotation);
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            entries[++nextId] = new Entry { data = navMeshData, position = position, rotation = rotation };
            return new NavMeshDataInstance { id = nextId };
        }

        // Called by Host.Reset.
        internal static void Reset()
        {
            entries.Clear();
        }

        public static void RemoveNavMeshData(NavMeshDataInstance handle)
        {
            handle.Remove();
        }

        /// <summary>
        /// Only agentTypeID is set and every other field keeps its default, whereas Unity returns
        /// the radius, height, slope and step height stored for that agent type.
        /// </summary>
        public static NavMeshBuildSettings GetSettingsByID(int agentTypeID)
        {
            return new NavMeshBuildSettings { agentTypeID = agentTypeID };
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // Every static query builds its NavWorld with a radius of 0, so carved obstacle boxes
            // are not widened, while Unity's carved holes are widened by the agent radius.
            return new NavWorld(areaMask, 0f).Sample(sourcePosition, maxDistance, out hit);
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            return new NavWorld(areaMask, 0f).CalculatePath(sourcePosition, targetPosition, path);
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            return new NavWorld(areaMask, 0f).Raycast(sourcePosition, targetPosition, out hit);
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            return new NavWorld(areaMask, 0f).ClosestEdge(sourcePosition, out hit);
        }
    }

    // A snapshot of the walkable areas and the obstacle boxes (grown by the agent radius).
    internal sealed class NavWorld
    {
        readonly List<Bounds> areas = new List<Bounds>();
        readonly List<Bounds> obstacles = new List<Bounds>();
        readonly float step;

        internal NavWorld(int areaMask, float radius)
        {
            // Only bit 0 of areaMask is checked, and all added data counts as that one area. A
            // mask without bit 0 therefore finds nothing walkable, whereas Unity tests each area
            // type the mesh holds.
            if ((areaMask & 1) != 0)
            {
                foreach (var e in NavMesh.entries.Values.ToList())
                {
                    if ((object)e.owner != null && e.owner == null)
                    {
                        continue;
                    }
                    Bounds b = e.data.sourceBounds;
                    Matrix4x4 m = Matrix4x4.TRS(e.position, e.rotation, Vector3.one);
                    // A rotated NavMeshData stands for the whole axis-aligned box around its
                    // rotated bounds, and that box is walkable throughout, where Unity uses the
                    // baked polygons.
                    areas.Add(Box(p => m.MultiplyPoint3x4(p), b.center, b.size));
                }
            }
            NavMeshObstacle.all.RemoveWhere(o => o == null);
            foreach (var o in NavMeshObstacle.all)
            {
                // Carving takes effect on the very next query, whereas Unity updates carved holes
                // during its own update and, with carveOnlyStationary, only after the obstacle has
                // stood still.
                if (o.carving && o.enabled && o.gameObject.activeInHierarchy)
                {
                    Bounds b = Box(o.transform.TransformPoint, o.center, o.size);
                    b.Expand(new Vector3(radius * 2, 0, radius * 2));
                    obstacles.Add(b);
                }
            }
            float extent = areas.Count == 0 ? 1f : areas.Max(a => Mathf.Max(a.size.x, a.size.z));
            step = Mathf.Max(extent / 200f, 0.01f);
        }

        static Bounds Box(Func<Vector3, Vector3> toWorld, Vector3 center, Vector3 size)
        {
            var b = new Bounds(toWorld(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var c = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(toWorld(center + Vector3.Scale(c, size)));
            }
            return b;
        }

        static bool InXZ(Bounds b, Vector3 p, bool strict)
        {
            return strict
                ? p.x > b.min.x && p.x < b.max.x && p.z > b.min.z && p.z < b.max.z
                : p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z;
        }

        // Whether the area holds the point: over it on XZ and within SnapDistance of its heights.
        static bool Holds(Bounds a, Vector3 p)
        {
            return InXZ(a, p, false) && p.y >= a.min.y - NavMesh.SnapDistance && p.y <= a.max.y + NavMesh.SnapDistance;
        }

        bool InArea(Vector3 p)
        {
            return areas.Any(a => Holds(a, p));
        }

        bool Walkable(Vector3 p)
        {
            return InArea(p) && !obstacles.Any(o => InXZ(o, p, true));
        }

        // The point with its height kept inside the area it lies in.
        Vector3 OnSurface(Vector3 p)
        {
            foreach (var a in areas)
            {
                if (Holds(a, p))
                {
                    return new Vector3(p.x, Mathf.Clamp(p.y, a.min.y, a.max.y), p.z);
                }
            }
            return p;
        }

        /// <summary>
        /// Only a few points are tried: the query point, its clamp into each area's box, and, for
        /// any of these inside an obstacle box, the four box sides reached by moving along x or
        /// along z. The nearest walkable one within maxDistance wins, whereas Unity returns the
        /// nearest point anywhere on the mesh.
        /// </summary>
        internal bool Sample(Vector3 p, float maxDistance, out NavMeshHit hit)
        {
            hit = default(NavMeshHit);
            var candidates = new List<Vector3> { p };
            foreach (var a in areas)
            {
                candidates.Add(new Vector3(Mathf.Clamp(p.x, a.min.x, a.max.x), Mathf.Clamp(p.y, a.min.y, a.max.y), Mathf.Clamp(p.z, a.min.z, a.max.z)));
            }
            foreach (var c in candidates.ToList())
            {
                foreach (var o in obstacles.Where(o => InXZ(o, c, true)))
                {
                    candidates.Add(new Vector3(o.min.x, c.y, c.z));
                    candidates.Add(new Vector3(o.max.x, c.y, c.z));
                    candidates.Add(new Vector3(c.x, c.y, o.min.z));
                    candidates.Add(new Vector3(c.x, c.y, o.max.z));
                }
            }
            float best = float.MaxValue;
            foreach (var c in candidates.Where(Walkable).Select(OnSurface))
            {
                float d = Vector3.Distance(p, c);
                if (d < best && d <= maxDistance)
                {
                    best = d;
                    hit = new NavMeshHit { position = c, distance = d, normal = Vector3.up, hit = true };
                }
            }
            return hit.hit;
        }

        // Where along a->b (0..1) the segment first leaves the walkable area; 2 when it never does.
        float Block(Vector3 a, Vector3 b, out Vector3 normal)
        {
            normal = Vector3.zero;
            float t = 2f;
            foreach (var o in obstacles)
            {
                float enter = Enter(o, a, b, out Vector3 n);
                if (enter < t)
                {
                    t = enter;
                    normal = n;
                }
            }
            int count = Mathf.CeilToInt(Vector3.Distance(a, b) / step) + 1;
            for (int i = 0; i <= count; i++)
            {
                float ti = (float)i / count;
                if (ti >= t)
                {
                    break;
                }
                if (!InArea(Vector3.Lerp(a, b, ti)))
                {
                    float lo = (i - 1f) / count, hi = ti;
                    for (int k = 0; k < 12 && i > 0; k++)
                    {
                        float mid = (lo + hi) * 0.5f;
                        if (InArea(Vector3.Lerp(a, b, mid)))
                        {
                            lo = mid;
                        }
                        else
                        {
                            hi = mid;
                        }
                    }
                    Vector3 p = Vector3.Lerp(a, b, i > 0 ? lo : 0f);
                    Bounds area = areas.Where(x => Holds(x, p)).DefaultIfEmpty(areas.FirstOrDefault()).First();
                    float[] gaps = { p.x - area.min.x, area.max.x - p.x, p.z - area.min.z, area.max.z - p.z };
                    int side = Array.IndexOf(gaps, gaps.Min());
                    normal = new Vector3(side == 0 ? 1 : side == 1 ? -1 : 0, 0, side == 2 ? 1 : side == 3 ? -1 : 0);
                    return i > 0 ? lo : 0f;
                }
            }
            return t;
        }

        // Slab test on XZ: the entry parameter of a->b into the open box, 2 when it misses.
        static float Enter(Bounds box, Vector3 a, Vector3 b, out Vector3 normal)
        {
            normal = Vector3.zero;
            float tin = float.MinValue, tout = float.MaxValue;
            for (int axis = 0; axis < 3; axis += 2)
            {
                float o = a[axis], d = b[axis] - a[axis];
                if (Mathf.Abs(d) < 1e-7f)
                {
                    if (o <= box.min[axis] || o >= box.max[axis])
                    {
                        return 2f;
                    }
                    continue;
                }
                float t1 = (box.min[axis] - o) / d, t2 = (box.max[axis] - o) / d;
                var n = Vector3.zero;
                n[axis] = d > 0 ? -1 : 1;
                if (Mathf.Min(t1, t2) > tin)
                {
                    tin = Mathf.Min(t1, t2);
                    normal = n;
                }
                tout = Mathf.Min(tout, Mathf.Max(t1, t2));
            }
            if (tin >= tout || tout <= 0f || tin >= 1f)
            {
                return 2f;
            }
            return Mathf.Max(tin, 0f);
        }

        bool Clear(Vector3 a, Vector3 b)
        {
            return Block(a, b, out _) > 1f;
        }

        internal bool Raycast(Vector3 a, Vector3 b, out NavMeshHit hit)
        {
            Vector3 normal = Vector3.zero;
            float t = Walkable(a) ? Block(a, b, out normal) : 0f;
            if (t > 1f)
            {
                hit = new NavMeshHit { position = OnSurface(b), distance = Vector3.Distance(a, b) };
                return false;
            }
            Vector3 p = Vector3.Lerp(a, b, t);
            hit = new NavMeshHit { position = OnSurface(p), normal = normal, distance = Vector3.Distance(a, p), hit = true };
            return true;
        }

        internal bool ClosestEdge(Vector3 p, out NavMeshHit hit)
        {
            hit = default(NavMeshHit);
            if (!Walkable(p))
            {
                return false;
            }
            var edges = new List<(Vector3 at, Vector3 normal)>();
            foreach (var a in areas.Where(a => Holds(a, p)))
            {
                edges.Add((new Vector3(a.min.x, 0, p.z), Vector3.right));
                edges.Add((new Vector3(a.max.x, 0, p.z), Vector3.left));
                edges.Add((new Vector3(p.x, 0, a.min.z), Vector3.forward));
                edges.Add((new Vector3(p.x, 0, a.max.z), Vector3.back));
            }
            foreach (var o in obstacles)
            {
                var q = new Vector3(Mathf.Clamp(p.x, o.min.x, o.max.x), 0, Mathf.Clamp(p.z, o.min.z, o.max.z));
                var n = new Vector3(p.x - q.x, 0, p.z - q.z);
                edges.Add((q, n.sqrMagnitude > 0 ? n.normalized : Vector3.up));
            }
            var flat = new Vector3(p.x, 0, p.z);
            var e = edges.OrderBy(x => Vector3.Distance(flat, x.at)).First();
            hit = new NavMeshHit
            {
                position = OnSurface(new Vector3(e.at.x, p.y, e.at.z)),
                normal = e.normal,
                distance = Vector3.Distance(flat, e.at),
                hit = true
            };
            return true;
        }

        internal bool CalculatePath(Vector3 from, Vector3 to, NavMeshPath path)
        {
            path.ClearCorners();
            if (!Sample(from, NavMesh.SnapDistance, out NavMeshHit start) || !Sample(to, NavMesh.SnapDistance, out NavMeshHit goal))
            {
                return false;
            }
            Vector3 a = start.position, b = goal.position;
            if (Clear(a, b))
            {
                path.points = new[] { a, b };
                path.status = NavMeshPathStatus.PathComplete;
                return true;
            }
            // When the straight line is blocked, the corners come from cell centres of a grid
            // whose cell size is the largest area side divided by 200, but at least 0.01. For
            // example, a 100-unit area gives 0.5-unit cells. The corners therefore sit up to half
            // a cell away from the mesh corners Unity's paths pass by.
            List<Vector3> cells = GridSearch(a, b, out bool complete);
            if (cells == null)
            {
                return false;
            }
            var points = new List<Vector3> { a };
            if (complete)
            {
                cells.Add(b);
            }
            for (int i = 0; i < cells.Count - 1; i++)
            {
                if (!Clear(points[points.Count - 1], cells[i + 1]))
                {
                    points.Add(OnSurface(new Vector3(cells[i].x, a.y, cells[i].z)));
                }
            }
            points.Add(OnSurface(cells[cells.Count - 1]));
            path.points = points.ToArray();
            path.status = complete ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
            return true;
        }

        // 8-way A* over cell centres of the areas' bounding rectangle. Returns the cell centres
        // from the start to the goal (or to the reached cell nearest the goal).
        List<Vector3> GridSearch(Vector3 a, Vector3 b, out bool complete)
        {
            complete = false;
            var all = new Bounds(areas[0].center, areas[0].size);
            areas.ForEach(x => all.Encapsulate(x));
            int nx = Mathf.Max(1, Mathf.CeilToInt(all.size.x / step)), nz = Mathf.Max(1, Mathf.CeilToInt(all.size.z / step));
            Vector3 Center(int c) => new Vector3(all.min.x + (c % nx + 0.5f) * step, a.y, all.min.z + (c / nx + 0.5f) * step);
            var open = new bool[nx * nz];
            for (int c = 0; c < open.Length; c++)
            {
                open[c] = Walkable(Center(c));
            }
            int Nearest(Vector3 p)
            {
                int best = -1;
                float bd = float.MaxValue;
                for (int c = 0; c < open.Length; c++)
                {
                    float d = open[c] ? (Center(c) - new Vector3(p.x, a.y, p.z)).sqrMagnitude : float.MaxValue;
                    if (d < bd)
                    {
                        bd = d;
                        best = c;
                    }
                }
                return best;
            }
            int s = Nearest(a), g = Nearest(b);
            if (s < 0)
            {
                return null;
            }
            var cost = new Dictionary<int, float> { [s] = 0f };
            var came = new Dictionary<int, int>();
            var queue = new PriorityQueue<int, float>();
            queue.Enqueue(s, 0f);
            int closest = s;
            while (queue.Count > 0)
            {
                int c = queue.Dequeue();
                if (c == g)
                {
                    closest = g;
                    complete = true;
                    break;
                }
                if ((Center(c) - Center(g)).sqrMagnitude < (Center(closest) - Center(g)).sqrMagnitude)
                {
                    closest = c;
                }
                int cx = c % nx, cz = c / nx;
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dz = -1; dz <= 1; dz++)
                    {
                        int x = cx + dx, z = cz + dz;
                        if ((dx == 0 && dz == 0) || x < 0 || z < 0 || x >= nx || z >= nz || !open[z * nx + x]
                            || !open[cz * nx + x] || !open[z * nx + cx])
                        {
                            continue;
                        }
                        int n = z * nx + x;
                        float nc = cost[c] + (dx != 0 && dz != 0 ? 1.4142f : 1f);
                        if (!cost.TryGetValue(n, out float old) || nc < old)
                        {
                            cost[n] = nc;
                            came[n] = c;
                            queue.Enqueue(n, nc + Vector3.Distance(Center(n), Center(g)) / step);
                        }
                    }
                }
            }
            var cells = new List<Vector3>();
            for (int c = closest; ; c = came[c])
            {
                cells.Insert(0, Center(c));
                if (c == s)
                {
                    break;
                }
            }
            return cells;
        }
    }
}
