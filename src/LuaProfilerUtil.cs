/*
 * Holds a static profile callback and two time values, shared globally.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LuaProfilerUtil
{
    
    public static Action luaProfile = null;
    public static float currentTime = 0;
    public static float deltaTime;
   
}
