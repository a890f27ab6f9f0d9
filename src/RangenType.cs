/// <summary>
/// 矩阵生成规则配置类型
/// </summary>
public enum RangenType
{
    /// <summary>
    /// 无内部封闭区域
    /// </summary>
    OuterCircle = 0,
    /// <summary>
    /// 内部方形封闭区域
    /// </summary>
    OuterCircle_InnerCube = 1,
    /// <summary>
    /// 内部扇形封闭区域
    /// </summary>
    OuterCircle_InnerSector = 2,
    /// <summary>
    /// 内部圆形封闭区域区域
    /// </summary>
    OuterCircle_InnerCircle = 3,
    /// <summary>
    /// 内部随机方形定位对象生成区域
    /// </summary>
    InnerCube = 4
}
