/*
 * Exposes the AssetPacker component to Lua through the LuaInterface binding layer. Register builds
 * one table of method callbacks and one of field getter/setter pairs, then hands both to
 * LuaScriptMgr.RegisterLib under the Lua name "AssetPacker", with MonoBehaviour as its base type.
 * Each callback reads its arguments from the Lua stack, calls the C# object, pushes any result,
 * and returns how many values it pushed. Slot 1 holds the instance for instance members, and
 * setters read the new value from slot 3. Lua cannot construct instances, because "New" raises a
 * Lua error.
 */
using System;
using LuaInterface;
using UnityEngine;

public class DaVikingCode_AssetPacker_AssetPackerWrap
{
    public static void Register(IntPtr L)
    {
        // Method names as Lua sees them; "__eq" is the equality metamethod, so Lua's == on two
        // packers goes through Lua_Eq.
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddTextureToPack", AddTextureToPack),
            new LuaMethod("AddTexturesToPack", AddTexturesToPack),
            new LuaMethod("Dispose", Dispose),
            new LuaMethod("GetSprite", GetSprite),
            new LuaMethod("GetSprites", GetSprites),
            new LuaMethod("New", _CreateDaVikingCode_AssetPacker_AssetPacker),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };

        // Each entry pairs a getter with a setter; atlasSize is static on AssetPacker, so its
        // accessors never read an instance from the stack.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("OnProcessCompleted", get_OnProcessCompleted, set_OnProcessCompleted),
            new LuaField("pixelsPerUnit", get_pixelsPerUnit, set_pixelsPerUnit),
            new LuaField("cacheVersion", get_cacheVersion, set_cacheVersion),
            new LuaField("deletePreviousCacheVersion", get_deletePreviousCacheVersion, set_deletePreviousCacheVersion),
            new LuaField("atlasSize", get_atlasSize, set_atlasSize),
        };

        // The table of methods, the table of fields, the C# type and the MonoBehaviour base type
        // are registered together in a single call.
        LuaScriptMgr.RegisterLib(L, "AssetPacker", typeof(DaVikingCode.AssetPacker.AssetPacker), regs, fields, typeof(UnityEngine.MonoBehaviour));
    }

    /// <summary>
    /// Marks the static method as a callback that native Lua code can invoke, which AOT platforms
    /// need for delegates passed to native code.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateDaVikingCode_AssetPacker_AssetPacker(IntPtr L)
    {
        // luaL_error raises a Lua error and does not return normally, so the return below only
        // satisfies the C# signature.
        LuaDLL.luaL_error(L, "DaVikingCode.AssetPacker.AssetPacker class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Pushes the cached typeof from classType, giving Lua the System.Type of the wrapped
        // class.
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_OnProcessCompleted(IntPtr L)
    {
        // GetLuaObject yields null when slot 1 is not a mapped C# object, for example a plain Lua
        // table or nil.
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            // The message depends on what was indexed: a table means the member name is unknown to
            // it, anything else is reported as a nil index.
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name OnProcessCompleted");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index OnProcessCompleted on a nil value");
            }
        }

        // One value is pushed, so the callback returns 1.
        LuaScriptMgr.Push(L, obj.OnProcessCompleted);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_pixelsPerUnit(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name pixelsPerUnit");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index pixelsPerUnit on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.pixelsPerUnit);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_cacheVersion(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name cacheVersion");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index cacheVersion on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.cacheVersion);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_deletePreviousCacheVersion(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name deletePreviousCacheVersion");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index deletePreviousCacheVersion on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.deletePreviousCacheVersion);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_atlasSize(IntPtr L)
    {
        // No instance check, since the value is static and slot 1 is not consulted.
        LuaScriptMgr.Push(L, DaVikingCode.AssetPacker.AssetPacker.atlasSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_OnProcessCompleted(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name OnProcessCompleted");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index OnProcessCompleted on a nil value");
            }
        }

        // Lua assignment arrives as (object, key, value), so "packer.OnProcessCompleted = f" puts
        // f in slot 3.
        if (LuaDLL.lua_type(L, 3) != LuaTypes.LUA_TFUNCTION)
        {
            // A value that is not a Lua function is converted as an existing .NET System.Action.
            obj.OnProcessCompleted = (System.Action)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action));
        }
        else
        {
            // A Lua function is wrapped in a closure, so each completion callback calls it with no
            // arguments.
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            obj.OnProcessCompleted = delegate () { func.Call(); };
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_pixelsPerUnit(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name pixelsPerUnit");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index pixelsPerUnit on a nil value");
            }
        }

        // GetNumber returns a Lua number, which is narrowed to float here.
        obj.pixelsPerUnit = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_cacheVersion(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name cacheVersion");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index cacheVersion on a nil value");
            }
        }

        // The double-to-int cast truncates toward zero, so assigning 2.9 stores 2.
        obj.cacheVersion = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_deletePreviousCacheVersion(IntPtr L)
    {
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name deletePreviousCacheVersion");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index deletePreviousCacheVersion on a nil value");
            }
        }

        // GetBoolean converts the value in slot 3 to a C# bool.
        obj.deletePreviousCacheVersion = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_atlasSize(IntPtr L)
    {
        // The field is static, so the assignment changes the value for every AssetPacker, and slot
        // 1 is ignored.
        DaVikingCode.AssetPacker.AssetPacker.atlasSize = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddTextureToPack(IntPtr L)
    {
        // Colon-call syntax such as packer:AddTextureToPack(a, b) gives three slots: self plus two
        // strings.
        LuaScriptMgr.CheckArgsCount(L, 3);
        // GetUnityObjectSelf fetches slot 1 as the instance; the type name string is passed along
        // with it.
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DaVikingCode.AssetPacker.AssetPacker");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        string arg1 = LuaScriptMgr.GetLuaString(L, 3);
        obj.AddTextureToPack(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddTexturesToPack(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DaVikingCode.AssetPacker.AssetPacker");
        // Both Lua arguments are converted to string arrays before being passed on together.
        string[] arg0 = LuaScriptMgr.GetArrayString(L, 2);
        string[] arg1 = LuaScriptMgr.GetArrayString(L, 3);
        obj.AddTexturesToPack(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Dispose(IntPtr L)
    {
        // Only the instance is expected, so any extra argument fails the count check.
        LuaScriptMgr.CheckArgsCount(L, 1);
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DaVikingCode.AssetPacker.AssetPacker");
        obj.Dispose();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetSprite(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DaVikingCode.AssetPacker.AssetPacker");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        // The sprite found for the given name is pushed back as the single return value.
        UnityEngine.Sprite o = obj.GetSprite(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetSprites(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        DaVikingCode.AssetPacker.AssetPacker obj = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DaVikingCode.AssetPacker.AssetPacker");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        UnityEngine.Sprite[] o = obj.GetSprites(arg0);
        // PushArray sends the whole Sprite array back to Lua as one value.
        LuaScriptMgr.PushArray(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // The "as" casts give null for anything that is not a UnityEngine.Object, so two such
        // non-Unity values both become null and compare equal.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        // UnityEngine.Object overloads ==, so a destroyed object compares equal to null here.
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Cached type used by GetClassType, so the typeof is taken once per class load.
    /// </summary>
    static Type classType = typeof(DaVikingCode.AssetPacker.AssetPacker);
}
