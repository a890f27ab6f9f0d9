/*
 * Navigation-mesh backend for the seek-path module. S_UseInit creates the singleton and installs
 * it, an obstacle prototype and a role-agent prototype into the module's static slots. S_SetBounde
 * creates the surface object once, then rebuilds the mesh from objects inside a box of the given
 * size centred on core0.
 */
using UnityEngine;
using UnityEngine.AI;

namespace CC_NavMesh {
    public class Path_NavMeshAgent : Module.SeekPath.I_SeekPathMapAdapter
    {
        public static Path_NavMeshAgent current;
        internal NavMeshSurface navMeshSurface;
        
        public static void S_UseInit()
        {
            Debug.LogErrorFormat("寻路.......Path_NavMeshAgent.S_UseInit().........");
            current = new Path_NavMeshAgent();

            Module.SeekPath.Path_SeekPathMapAdapter.o_mapAgent = current;
            Module.SeekPath.Path_SeekPathObstacle.obstacleObj = new C_NavMeshObstacle();
            Module.SeekPath.Path_RoleSeekPathAdapter.seekPathAgent = new C_RoleNavMeshAgent();
        }

        /// <summary>
        /// Left empty because this backend builds no grid.
        /// </summary>
        public void S_CreateGrid(byte gridType)
        {
        }

        public void S_SetBounde(Vector3 core0, Vector3 size)
        {                
            if (navMeshSurface==null) {
                GameObject mapGo = new GameObject("pathMap_navMesh");
                navMeshSurface = mapGo.AddComponent<NavMeshSurface>();
            }           
            navMeshSurface.transform.position = core0;
            
            navMeshSurface.collectObjects = CollectObjects.Volume;

            navMeshSurface.center = Vector3.zero;
            navMeshSurface.size = size;

            // Rebuilds the mesh on every call, so changing the bounds replaces the previous mesh.
            navMeshSurface.BuildNavMesh();
        }
    }
}
