using System;

using UnityEngine;

namespace Module.SeekPath
{
    /// <summary>
    /// 角色寻路-主角
    /// </summary>
    public interface I_RoleSeekPathAgent
    {


        /// <summary>
        /// 获取一个新对象
        /// </summary>
        /// <returns></returns>
        I_RoleSeekPathAgent S_GetNewObj();


        /// <summary>
        /// 设置角色Transform
        /// </summary>
        /// <param name="roleRoot"></param>
        void S_SetRoleRoot(Transform roleRoot);


        /// <summary>
        /// 设置寻径起始点
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="targetPoint"></param>
        void S_StartSeekPath(Vector3 startPoint, Vector3 targetPoint);


        //计算要摆脱障碍物要作的偏移
        /// <summary>
        /// 获取在反弹时 要来的位置偏移
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="targetPoint"></param>
        /// <param name="safetyDistance">安全距离 可用于碰撞时的距离缩放 因为 碰撞是有 宽度的  </param>
        /// <param name="roleFrameSpeed">角色 帧 的 移动距离</param>
        /// <returns></returns>
        Vector3 S_GetWallReboundOffect(Vector3 startPoint, Vector3 targetPoint, float safetyDistance, float roleFrameSpeed);


        /// <summary>
        /// 设置得到 路径 的回调
        /// </summary>
        /// <param name="d_GetPathsEvent"> 回调的参数 表示 路径的世界坐标  </param>
        void S_GetPathCallback(Action<Vector3[]> d_GetPathsEvent);


        /// <summary>
        /// 回收
        /// </summary>
		void S_Romove();


    }

}
