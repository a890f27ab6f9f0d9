/*
 * Splits a text command into words and sends the "deviceInfo" group to a getter chosen by the
 * second word; every unknown, malformed or failing command yields an empty string.
 */
using System;
using UnityEngine;

public class LuaCS
{
    public static string cmd(string command)
    {
        if (string.IsNullOrEmpty(command))
        {
            return "";
        }
        string[] cmds;
        try
        {
            // Dots and spaces both split words and empty pieces are dropped, so "deviceInfo..imei"
            // and "deviceInfo imei" both give ["deviceInfo", "imei"].
            cmds = command.Split(new char[] { '.', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (cmds.Length < 1)
            {
                return "";
            }
            string key = cmds[0];
            if (key == "deviceInfo")
            {
                // A null from the getter becomes an empty string.
                return deviceInfo(cmds) ?? "";
            }
            return "";
        }
        catch (Exception e)
        {
            // Exceptions, including those from the device getters, are logged and then swallowed.
            Debug.LogError("cmd..错误.." + command + "____" + e.Message + "____" + e.StackTrace);
            return "";
        }
    }

    private static string deviceInfo(string[] cmds)
    {
        if (cmds.Length < 2)
        {
            return "";
        }
        // Matching is exact and case-sensitive, and words after the second are ignored.
        switch (cmds[1])
        {
            case "idfa":
                return com.zenveren.common.C_DeviceInfo.GetInstance().idfa();
            case "imei":
                return com.zenveren.common.C_DeviceInfo.GetInstance().imei();
            case "oaid":
                return com.zenveren.common.C_DeviceInfo.GetInstance().oaid();
            case "android_id":
                return com.zenveren.common.C_DeviceInfo.GetInstance().android_id();
            case "mac":
                return com.zenveren.common.C_DeviceInfo.GetInstance().mac();
            default:
                return "";
        }
    }
}
