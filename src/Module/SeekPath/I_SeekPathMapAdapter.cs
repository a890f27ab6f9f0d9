using UnityEngine;

namespace Module.SeekPath
{
    /// <summary>
    /// 寻径地图适配器
    /// </summary>
    public interface I_SeekPathMapAdapter
    {

        /// <summary>
        /// 创建网格
        /// </summary>
        /// <param name="gridType"></param>
        void S_CreateGrid(byte gridType);


        /// <summary>
        /// 设置边界
        /// </summary>
        /// <param name="core"></param>
        /// <param name="size"></param>
        void S_SetBounde(Vector3 core, Vector3 size);

    }

}
