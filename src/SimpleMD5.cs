/// <summary>
/// 数据的MD5(小写十六进制)
/// </summary>
public static class SimpleMD5
{
    public static string md5(byte[] data)
    {
        // Same result as Util.md5: an MD5 digest as 32 lower-case hex characters.
        return Util.md5(data);
    }
}
