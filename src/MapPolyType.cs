/// <summary>
/// 地图八边形区域类型
/// </summary>
public enum MapPolyType
{
    /// <summary>
    /// 未知区域
    /// </summary>
    None = 0,
    /// <summary>
    /// 传送区域
    /// </summary>
    TransferPoint = 1,
    /// <summary>
    /// 安全区域
    /// </summary>
    SafetyArea = 2,
    /// <summary>
    /// 碰撞区域
    /// </summary>
    CollisionArea = 3,
    /// <summary>
    /// 半透
    /// </summary>
    HalfTransparentArea = 4
}
