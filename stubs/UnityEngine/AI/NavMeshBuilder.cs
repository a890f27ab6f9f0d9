// Stand-in for UnityEngine.AI.NavMeshBuilder and its build types (engine stand-in; see README).
// No voxel baking: the built data's walkable bounds are the requested bounds, or the union of the
// sources' boxes when those bounds are empty.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshCollectGeometry
    {
        RenderMeshes,
        PhysicsColliders
    }

    public enum NavMeshBuildSourceShape
    {
        Mesh,
        Terrain,
        Box,
        Sphere,
        Capsule,
        ModifierBox
    }

    public struct NavMeshBuildSettings
    {
        public int agentTypeID { get; set; }
        public bool overrideVoxelSize { get; set; }
        public float voxelSize { get; set; }
    }

    public struct NavMeshBuildSource
    {
        public Matrix4x4 transform { get; set; }
        public Vector3 size { get; set; }
        public NavMeshBuildSourceShape shape { get; set; }
    }

    public static class NavMeshBuilder
    {
        public static NavMeshData BuildNavMeshData(NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources,
            Bounds localBounds, Vector3 position, Quaternion rotation)
        {
            var data = new NavMeshData(buildSettings.agentTypeID) { position = position, rotation = rotation };
            UpdateNavMeshData(data, buildSettings, sources, localBounds);
            return data;
        }

        public static bool UpdateNavMeshData(NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds)
        {
            if (localBounds.size == Vector3.zero)
            {
                bool first = true;
                Matrix4x4 toLocal = Matrix4x4.TRS(data.position, data.rotation, Vector3.one).inverse;
                // Unity treats empty bounds as covering all the inputs' geometry; here every
                // source counts as a box of its size under its transform, whatever its shape, and
                // the voxel settings are ignored.
                foreach (var s in sources)
                {
                    Matrix4x4 m = toLocal * s.transform;
                    Bounds b = new Bounds(m.MultiplyPoint3x4(Vector3.zero), Vector3.zero);
                    for (int i = 0; i < 8; i++)
                    {
                        var c = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
                        b.Encapsulate(m.MultiplyPoint3x4(Vector3.Scale(c, s.size)));
                    }
                    if (first)
                    {
                        localBounds = b;
                        first = false;
                    }
                    else
                    {
                        localBounds.Encapsulate(b);
                    }
                }
            }
            data.sourceBounds = localBounds;
            return true;
        }
    }
}
