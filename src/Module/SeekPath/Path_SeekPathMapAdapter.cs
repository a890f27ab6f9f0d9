/*
 * Static front for map setup. It forwards grid creation and bounds to the I_SeekPathMapAdapter in
 * o_mapAgent, which must be installed before either call. The Bounds overload logs the values and
 * passes on the centre and size.
 */
using UnityEngine;

namespace Module.SeekPath {
    public class Path_SeekPathMapAdapter {

        public static I_SeekPathMapAdapter o_mapAgent;

        public static void S_CreateGrid(byte gridType = 1) 
        {
            o_mapAgent.S_CreateGrid(gridType);
        }

        public static void S_SetBounde(Bounds bounds) 
        {
            Debug.LogErrorFormat("寻路.地形数据...生成......{0}.........{1}", bounds.center, bounds.size);
            Path_SeekPathMapAdapter.S_SetBounde( bounds.center,  bounds.size);
        }

        public static void S_SetBounde(Vector3 core, Vector3 size) {
            o_mapAgent.S_SetBounde(core, size);
        }
    }

}
