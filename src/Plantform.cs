/// <summary>
/// Platform kinds, with a single member WeiXin explicitly set to 1.
/// </summary>
public enum Plantform
{
    WeiXin = 1,
};
