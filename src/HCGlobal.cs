/*
 * Keeps one static string map shared by all callers: setGlobalValue adds or overwrites a key, and
 * getGlobalValue returns its value, or null when the key was never set.
 */
using System.Collections.Generic;

/// <summary>
/// Lua与C#共用的全局字符串表(cs.GetGlobalString / cs.SetGlobalString)
/// </summary>
public class HCGlobal
{
    private static Dictionary<string, string> values = new Dictionary<string, string>();

    public static string getGlobalValue(string key)
    {
        string value;
        values.TryGetValue(key, out value);
        return value;
    }

    public static void setGlobalValue(string key, string value)
    {
        values[key] = value;
    }
}
