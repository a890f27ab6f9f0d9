// Stand-in for UnityEngine.Mesh, MeshFilter and PrimitiveType (engine stand-in; see README):
// a mesh keeps its vertex data and computes bounds and normals; a filter instances its shared
// mesh on first access to `mesh`, as Unity does.
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad,
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        /// <summary>
        /// These four arrays are handed out and stored as the very objects given, so editing a
        /// returned array changes the mesh. Unity copies them on every get and set.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public Color[] colors { get; set; } = new Color[0];

        public Vector3[] normals { get; set; } = new Vector3[0];

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set
            {
                verts = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int vertexCount
        {
            get { return verts.Length; }
        }

        public void Clear()
        {
            verts = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            colors = new Color[0];
            normals = new Vector3[0];
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = default;
                return;
            }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            int[] t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 face = Vector3.Cross(verts[t[i + 1]] - verts[t[i]], verts[t[i + 2]] - verts[t[i]]);
                n[t[i]] += face;
                n[t[i + 1]] += face;
                n[t[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            normals = n;
        }

        internal Mesh Clone()
        {
            // The instance shares its triangles, uv, colors and normals arrays with the source
            // mesh, so editing one of those arrays in place changes both meshes. A Unity mesh
            // instance owns copies of its data.
            return new Mesh { name = name + " Instance", verts = verts, triangles = triangles, uv = uv, colors = colors, normals = normals, bounds = bounds };
        }

        // The built-in primitive meshes that GameObject.CreatePrimitive puts on its MeshFilter: a
        // unit cube, a 10x10 plane of 10x10 quads facing up, a unit quad facing -z. Sphere, capsule
        // and cylinder use the cube's box (their bounds match it; their surfaces are not built).
        internal static Mesh Primitive(PrimitiveType type)
        {
            var m = new Mesh { name = type.ToString() };
            var v = new System.Collections.Generic.List<Vector3>();
            var uvs = new System.Collections.Generic.List<Vector2>();
            var nrm = new System.Collections.Generic.List<Vector3>();
            var tri = new System.Collections.Generic.List<int>();
            void Grid(Vector3 n, Vector3 u, Vector3 center, float size, int segments)
            {
                Vector3 w = Vector3.Cross(u, n);
                int start = v.Count;
                for (int j = 0; j <= segments; j++)
                {
                    for (int i = 0; i <= segments; i++)
                    {
                        float fu = (float)i / segments, fw = (float)j / segments;
                        v.Add(center + u * ((fu - 0.5f) * size) + w * ((fw - 0.5f) * size));
                        uvs.Add(new Vector2(fu, fw));
                        nrm.Add(n);
                    }
                }
                for (int j = 0; j < segments; j++)
                {
                    for (int i = 0; i < segments; i++)
                    {
                        int a = start + j * (segments + 1) + i, b = a + segments + 1;
                        tri.AddRange(new[] { a, b, b + 1, a, b + 1, a + 1 });
                    }
                }
            }
            if (type == PrimitiveType.Plane)
            {
                Grid(Vector3.up, Vector3.right, Vector3.zero, 10f, 10);
            }
            else if (type == PrimitiveType.Quad)
            {
                Grid(Vector3.back, Vector3.right, Vector3.zero, 1f, 1);
            }
            else
            {
                Vector3 height = type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder ? new Vector3(1f, 2f, 1f) : Vector3.one;
                foreach (Vector3 n in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
                {
                    Vector3 u = n.y != 0f ? Vector3.right : Vector3.up;
                    Grid(n, u, n * 0.5f, 1f, 1);
                }
                for (int i = 0; i < v.Count; i++)
                {
                    v[i] = Vector3.Scale(v[i], height);
                }
            }
            m.vertices = v.ToArray();
            m.uv = uvs.ToArray();
            m.normals = nrm.ToArray();
            m.triangles = tri.ToArray();
            return m;
        }
    }

    public class MeshFilter : Component
    {
        Mesh shared;
        bool owned;

        public Mesh sharedMesh
        {
            get { return shared; }
            set
            {
                shared = value;
                owned = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (shared == null)
                {
                    shared = new Mesh();
                    owned = true;
                }
                else if (!owned)
                {
                    shared = shared.Clone();
                    owned = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                owned = true;
            }
        }
    }
}
