/// <summary>
/// 可比较对象
/// </summary>
public interface I_IComparable
{

    /// <summary> 堆索引 </summary>
    int heapIndex
    {
        // Both accessors are required, so an implementer's stored heap index can be both read and
        // reassigned.
        get;
        set;
    }

    /// <summary>
    /// 比较
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    int CompareTo(I_IComparable other);

}
