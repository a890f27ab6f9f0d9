/// <summary>
/// 物体释放方式
/// </summary>
public enum DestroyType
{
    /// <summary>
    /// 物理摧毁
    /// </summary>
    Destroy,
    /// <summary>
    /// Gameobject池
    /// </summary>
    Pool,
    /// <summary>
    /// 销毁方法
    /// </summary>
    Active
}
