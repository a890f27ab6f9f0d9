/*
 * Static factory slot for path obstacles. S_GetNewObj delegates to the installed obstacleObj
 * prototype. When none is installed, it logs an error and returns null, so callers must handle
 * null.
 */
using UnityEngine;

namespace Module.SeekPath {
    public abstract class Path_SeekPathObstacle {
        public static I_SeekPathObstacle obstacleObj;
        public static I_SeekPathObstacle S_GetNewObj(GameObject go, E_ObcType type, float[] centerOffect, float[] areaScale) {
            if (obstacleObj!=null) {
                return Path_SeekPathObstacle.obstacleObj.S_GetNewObj(   go,   type,   centerOffect,   areaScale);
            }            
            Debug.LogErrorFormat("寻路障碍物无法创建........obstacleObj==null..");
            return null;
        }
    }

}
