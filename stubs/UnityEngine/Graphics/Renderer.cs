// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, LineRenderer, TrailRenderer) (engine stand-in; see README): renderers keep
// their materials (instanced on first access to `material`/`materials`, as Unity does), sorting
// and shape data (a trail the recent positions of its object), and compute world bounds from
// their mesh or sprite; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool[] owned = new bool[0];

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = (Material[])value.Clone();
                owned = new bool[shared.Length];
            }
        }

        Material Instance(int i)
        {
            if (!owned[i] && shared[i] != null)
            {
                shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                owned[i] = true;
            }
            return shared[i];
        }

        public Material material
        {
            get { return shared.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    Instance(i);
                }
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        protected virtual Bounds LocalBounds
        {
            // Renderers that do not override this get a zero-size box at the object's position.
            // That covers the line, trail and particle renderers, whose Unity bounds enclose what
            // they draw.
            get { return default; }
        }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 min = local.min, max = local.max;
                var world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                }
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        protected override Bounds LocalBounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : default;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform rootBone { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];

        protected override Bounds LocalBounds
        {
            get { return sharedMesh != null ? sharedMesh.bounds : default; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public SpriteDrawMode drawMode { get; set; }

        protected override Bounds LocalBounds
        {
            get { return sprite != null ? sprite.bounds : default; }
        }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                while (points.Count < value)
                {
                    points.Add(Vector3.zero);
                }
                points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return points[index];
        }
    }

    public class TrailRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> times = new List<float>();

        public float time { get; set; } = 5f;

        public float minVertexDistance { get; set; } = 0.1f;

        public int positionCount
        {
            get { return points.Count; }
        }

        public void Clear()
        {
            points.Clear();
            times.Clear();
        }

        // Each rendered frame (Graphics.Render): points older than `time` fade out, and the
        // object's position becomes a new point once it is minVertexDistance from the last one.
        internal void Sample()
        {
            while (times.Count > 0 && Time.time - times[0] > time)
            {
                points.RemoveAt(0);
                times.RemoveAt(0);
            }
            Vector3 p = transform.position;
            if (points.Count == 0 || Vector3.Distance(points[points.Count - 1], p) >= minVertexDistance)
            {
                points.Add(p);
                times.Add(Time.time);
            }
        }
    }
}
