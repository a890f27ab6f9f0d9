/// <summary>
/// 自定义屏幕触摸类型
/// </summary>
public enum TouchEventType
{
    /// <summary>
    /// 手按下
    /// </summary>
    Began = 0,
    /// <summary>
    /// 手滑动
    /// </summary>
    Moved,
    /// <summary>
    /// 手滑起
    /// </summary>
    Ended,
}
