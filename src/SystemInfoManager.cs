/*
 * Reports device memory, operating system name, screen size and network reachability through the
 * shared Singleton instance.
 */
using UnityEngine;

public class SystemInfoManager : Singleton<SystemInfoManager>
{
    public int GetSystemMemorySize()
    {
        return SystemInfo.systemMemorySize;
    }
    public string GetOperatingSystem()
    {
        return SystemInfo.operatingSystem;
    }

    public Rect GetScreenSizeDelta()
    {
        return new Rect(0, 0, Screen.width, Screen.height);
    }
    private static NetWorkType mCurNetworkType = NetWorkType.WiFi;
    public void setCurNetworkType(NetWorkType type)
    {
        mCurNetworkType = type;
    }
    /// <summary>
    /// 获取当前网络类型
    /// </summary>
    /// <returns>1：wifi ，2：移动网络 ，3：无网络 , 0：未知</returns>
    public int GetNetWorkType()
    {
        // Reads Application.internetReachability on each call and maps it to a number: local
        // network gives 1, carrier data gives 2, not reachable gives 3, and 0 is returned only if
        // none of these match.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) 
        {
            return 1;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return 2;
           
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return 3;
            
        }

        return 0;
    }
}
