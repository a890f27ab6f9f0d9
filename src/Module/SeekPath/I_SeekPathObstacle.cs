using UnityEngine;

namespace Module.SeekPath
{
    /// <summary>
    /// 障碍物起源点
    /// </summary>
    public interface I_SeekPathObstacle
    {

        /// <summary>
        /// 获取一个新的克隆对象
        /// </summary>
        /// <param name="go"></param>
        /// <param name="type"></param>
        /// <param name="centerOffect"> 中心偏移  如果为null,那就是 外部保证 go 有 SeekPathObstacle 组件  </param>
        /// <param name="areaScale"></param>
        /// <returns></returns>
        I_SeekPathObstacle S_GetNewObj(GameObject go, E_ObcType type, float[] centerOffect, float[] areaScale);


        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="posi"></param>
		void S_SetCorePosi(Vector3 posi);

    }

}
