/*
 * Obstacle shape kinds, numbered from 1, so zero matches no member.
 */
using UnityEngine;

namespace Module.SeekPath
{

    /// <summary>
    /// 数据文件格式类型
    /// </summary>
    public enum E_ObcType
    {

        Rectangle = 1,

        Circle = 2,

        CustomMesh = 3,

    }

}
