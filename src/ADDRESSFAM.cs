/// <summary>
/// 地址族(IPManager.GetIP)
/// </summary>
public enum ADDRESSFAM
{
    IPv4,
    IPv6,
}
