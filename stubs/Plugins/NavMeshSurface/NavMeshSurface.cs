// Stand-in for UnityEngine.AI.NavMeshSurface from Unity's NavMesh Components package (plug-in stand-in; see README).
// Adds its NavMeshData to the NavMesh while enabled, and again in its Update when the data is set
// anew or the transform has moved since; BuildNavMesh hands the collected sources (collider or
// renderer boxes) and the bounds to NavMeshBuilder.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace UnityEngine.AI
{
    public class NavMeshSurface : MonoBehaviour
    {
        public int agentTypeID;
        public CollectObjects collectObjects = CollectObjects.All;
        public Vector3 size = new Vector3(10f, 10f, 10f);
        public Vector3 center = new Vector3(0f, 2f, 0f);
        public NavMeshCollectGeometry useGeometry = NavMeshCollectGeometry.RenderMeshes;
        public bool overrideVoxelSize;
        public float voxelSize;
        private NavMeshDataInstance instance;
        private NavMeshData lastData;
        private Vector3 lastPosition;
        private Quaternion lastRotation;

        public NavMeshData navMeshData { get; set; }

        private void OnEnable()
        {
            AddData();
        }

        private void OnDisable()
        {
            RemoveData();
        }

        private void Update()
        {
            if (navMeshData != lastData || transform.position != lastPosition || transform.rotation != lastRotation)
            {
                RemoveData();
                AddData();
            }
        }

        private void AddData()
        {
            if (instance.valid)
            {
                return;
            }
            if (navMeshData != null)
            {
                instance = NavMesh.AddNavMeshData(navMeshData, transform.position, transform.rotation);
                instance.owner = this;
            }
            lastData = navMeshData;
            lastPosition = transform.position;
            lastRotation = transform.rotation;
        }

        private void RemoveData()
        {
            instance.Remove();
            instance = new NavMeshDataInstance();
        }

        public void BuildNavMesh()
        {
            var settings = NavMesh.GetSettingsByID(agentTypeID);
            if (overrideVoxelSize)
            {
                settings.overrideVoxelSize = true;
                settings.voxelSize = voxelSize;
            }
            var sources = new List<NavMeshBuildSource>();
            Bounds bounds = new Bounds(center, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            // For Volume this stub collects no sources at all, while the package collects the
            // sources inside the box.
            if (collectObjects != CollectObjects.Volume)
            {
                // This stub builds with an empty Bounds at the origin, while the package uses the
                // bounds that enclose the collected sources.
                bounds = new Bounds();
                foreach (Bounds b in CollectBounds())
                {
                    // Each source is an unrotated box the size of a collider's or renderer's world
                    // bounds, while the package passes the actual mesh and collider shapes.
                    sources.Add(new NavMeshBuildSource
                    {
                        shape = NavMeshBuildSourceShape.Box,
                        transform = Matrix4x4.TRS(b.center, Quaternion.identity, Vector3.one),
                        size = b.size
                    });
                }
            }
            var data = NavMeshBuilder.BuildNavMeshData(settings, sources, bounds, transform.position, transform.rotation);
            // The package swaps in the data only when the build returned some; this stub has no
            // null check.
            data.name = gameObject.name;
            RemoveData();
            navMeshData = data;
            if (isActiveAndEnabled)
            {
                AddData();
            }
        }

        // World boxes of the colliders or renderers in the scene (All) or under this object (Children).
        private List<Bounds> CollectBounds()
        {
            var result = new List<Bounds>();
            bool all = collectObjects == CollectObjects.All;
            if (useGeometry == NavMeshCollectGeometry.PhysicsColliders)
            {
                foreach (var c in all ? FindObjectsOfType<Collider>() : GetComponentsInChildren<Collider>())
                {
                    result.Add(c.bounds);
                }
            }
            else
            {
                foreach (var r in all ? FindObjectsOfType<Renderer>() : GetComponentsInChildren<Renderer>())
                {
                    result.Add(r.bounds);
                }
            }
            return result;
        }
    }
}
