/*
 * Thin static wrappers over static methods of an Android Java class, which is created once in the
 * static constructor. Each call goes to the Java method of the same name and returns its string or
 * float.
 */
using UnityEngine;

public class Zenveren_Memory
{
    private static AndroidJavaClass ja;

    static Zenveren_Memory()
    {
        ja = new AndroidJavaClass("com.zenveren.common.devices.C_Memory");
    }

    public static string S_GetMemoryInfo()
    {
        return ja.CallStatic<string>("S_GetMemoryInfo");
    }

    public static string getMemoryInfo()
    {
        return ja.CallStatic<string>("getMemoryInfo");
    }


    public static float getCurrentProcessMemory()
    {
        return ja.CallStatic<float>("getCurrentProcessMemory");
    }

    public static float getSystemTotalMemory()
    {
        return ja.CallStatic<float>("getSystemTotalMemory");
    }

}
