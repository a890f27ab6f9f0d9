/// <summary>
/// 按钮状态
/// </summary>
public enum ButtonState
{
	/// <summary>
	/// 点击
	/// </summary>
    Normal = 0,
	/// <summary>
	/// 禁用
	/// </summary>
    Disabled,
}
