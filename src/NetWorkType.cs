///<summary>
/// 网络类型
///</summary>
public enum NetWorkType
{
    /// <summary>
    /// 未检测到网络
    /// </summary>
    None = 0,
    /// <summary>
    /// 移动流量网络
    /// </summary>
    Mobile = 1,
    /// <summary>
    /// wifi 网络
    /// </summary>
    WiFi = 2,
    /// <summary>
    /// 断网状态
    /// </summary>
    NetworkCutDown = 3
}
