/*
 * Turns a GameObject into a carving navigation-mesh obstacle for the seek-path module. S_GetNewObj
 * reuses the object's NavMeshObstacle or adds one, sizes it from two-element arrays and returns a
 * new wrapper around it.
 */
using UnityEngine;
using UnityEngine.AI;
using Module.SeekPath;

namespace CC_NavMesh {
    class C_NavMeshObstacle : I_SeekPathObstacle {
        private NavMeshObstacle navMeshObstacle;

        public I_SeekPathObstacle S_GetNewObj(GameObject go, E_ObcType type, float[] centerOffect, float[] areaScale) 
        {
            var obj = new C_NavMeshObstacle();
            obj.navMeshObstacle = go.GetComponent<NavMeshObstacle>();
            if (obj.navMeshObstacle == null) {
                obj.navMeshObstacle = go.AddComponent<NavMeshObstacle>();
            }

            // Index 0 maps to X and index 1 maps to Z, with the height fixed at 1, so both arrays
            // need at least two entries.
            obj.navMeshObstacle.size = new Vector3(areaScale[0], 1, areaScale[1]);
            obj.navMeshObstacle.center = new Vector3(centerOffect[0], 0, centerOffect[1]);
            obj.navMeshObstacle.carving = true;
            

            return obj;
        }

        public void S_SetCorePosi(Vector3 posi) 
        {
        }
    }

}
