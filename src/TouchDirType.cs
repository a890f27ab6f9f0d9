/// <summary>
/// 刺探屏幕触摸方式
/// </summary>
public enum TouchDirType
{
    /// <summary>
    /// 未知
    /// </summary>
    Empty = 0,
    /// <summary>
    /// 向左
    /// </summary>
    Left = 1,
    /// <summary>
    /// 向右
    /// </summary>
    Right = 2
}
