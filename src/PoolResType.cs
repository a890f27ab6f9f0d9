/// <summary>
/// gameobject池物体类型
/// </summary>
public enum PoolResType
{
    /// <summary>
    /// Zero is the default value, so an unset field reads as None.
    /// </summary>
    None = 0,
    /// <summary>
    /// 特效
    /// </summary>
    Effect = 1,
    /// <summary>
    /// 模型
    /// </summary>
    Model = 2
}
