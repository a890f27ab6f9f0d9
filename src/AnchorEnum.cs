/// <summary>
/// LuaHelper.SetAchorPos的锚点位置
/// </summary>
public enum AnchorEnum
{
    /// <summary>
    /// Values count up from None at 0, in the order listed.
    /// </summary>
    None,
    CenterAndUICanvasWight,
    UpLeft,
    Up,
    UpRight,
    Left,
    Center,
    Right,
    BottomLeft,
    Bottom,
    MidBottom,
    BottomRight,
}
