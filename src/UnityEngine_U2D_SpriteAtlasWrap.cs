/*
 * Exposes Unity's SpriteAtlas to Lua scripts. Register builds a table of callable methods and a
 * table of read-only properties, then hands both to LuaScriptMgr.RegisterLib under the Lua name
 * "SpriteAtlas". Each callback reads its arguments from the Lua stack, with self at index 1, and
 * calls the matching SpriteAtlas member. It then pushes the result and returns how many values it
 * pushed. The only shared state is the static classType.
 */
using System;
using LuaInterface;

public class UnityEngine_U2D_SpriteAtlasWrap
{
    public static void Register(IntPtr L)
    {
        // Each entry pairs a Lua-visible name with its callback. "New" maps to the constructor
        // wrapper, and "__eq" is the equality metamethod, so == between two wrapped objects in Lua
        // runs Lua_Eq.
        LuaMethod[] m = new LuaMethod[]
        {
            new LuaMethod("CanBindTo", CanBindTo),
            new LuaMethod("GetSprite", GetSprite),
            new LuaMethod("GetSprites", GetSprites),
            new LuaMethod("New", _CreateUnityEngine_U2D_SpriteAtlas),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };

        // The setter slot of every entry is null, so isVariant, tag and spriteCount can be read
        // but not assigned from Lua.
        LuaField[] f = new LuaField[]
        {
            new LuaField("isVariant", get_isVariant, null),
            new LuaField("tag", get_tag, null),
            new LuaField("spriteCount", get_spriteCount, null),
        };

        // The last argument, typeof(UnityEngine.Object), names the base type for the registered
        // library.
        LuaScriptMgr.RegisterLib(L, "SpriteAtlas", typeof(UnityEngine.U2D.SpriteAtlas), m, f, typeof(UnityEngine.Object));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateUnityEngine_U2D_SpriteAtlas(IntPtr L)
    {
        // Construction accepts only an empty argument list. SpriteAtlas.New() pushes one new atlas
        // and returns 1, while any argument leads to the error below.
        if (LuaDLL.lua_gettop(L) == 0)
        {
            UnityEngine.U2D.SpriteAtlas obj = new UnityEngine.U2D.SpriteAtlas();
            LuaScriptMgr.Push(L, obj);
            return 1;
        }

        LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.U2D.SpriteAtlas.New");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Pushes the static classType, the System.Type of SpriteAtlas, as a single Lua value.
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_isVariant(IntPtr L)
    {
        UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetLuaObject(L, 1);

        // When self is not a known object, the message tells a plain Lua table, reported as an
        // unknown member, apart from any other value, reported as indexing nil.
        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name isVariant");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index isVariant on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.isVariant);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_tag(IntPtr L)
    {
        UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name tag");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index tag on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.tag);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_spriteCount(IntPtr L)
    {
        UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetLuaObject(L, 1);

        if (obj == null)
        {
            if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name spriteCount");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index spriteCount on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.spriteCount);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CanBindTo(IntPtr L)
    {
        // Requires exactly two stack values: the atlas as self and a Sprite at index 2.
        LuaScriptMgr.CheckArgsCount(L, 2);
        UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.U2D.SpriteAtlas");
        UnityEngine.Sprite arg0 = (UnityEngine.Sprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Sprite));
        bool o = obj.CanBindTo(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetSprite(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.U2D.SpriteAtlas");
        // The name at index 2 is read as a Lua string and passed to GetSprite. The returned Sprite
        // is pushed as the single result.
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        UnityEngine.Sprite o = obj.GetSprite(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetSprites(IntPtr L)
    {
        // GetSprites is chosen by stack size. A count of 2 means self plus an array, and a count
        // of 3 adds a string as a further argument. Any other count raises the error at the end.
        int count = LuaDLL.lua_gettop(L);

        if (count == 2)
        {
            UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.U2D.SpriteAtlas");
            // The Lua value at index 2 is converted to a Sprite[] before the call, and the int
            // that GetSprites returns is pushed back.
            UnityEngine.Sprite[] arg0 = LuaScriptMgr.GetArrayObject<UnityEngine.Sprite>(L, 2);
            int o = obj.GetSprites(arg0);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 3)
        {
            UnityEngine.U2D.SpriteAtlas obj = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.U2D.SpriteAtlas");
            UnityEngine.Sprite[] arg0 = LuaScriptMgr.GetArrayObject<UnityEngine.Sprite>(L, 2);
            string arg1 = LuaScriptMgr.GetLuaString(L, 3);
            int o = obj.GetSprites(arg0, arg1);
            LuaScriptMgr.Push(L, o);
            return 1;
        }

        LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.U2D.SpriteAtlas.GetSprites");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // A value that is not a UnityEngine.Object becomes null through the as cast. The
        // comparison then uses the == operator of UnityEngine.Object.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Holds the System.Type that GetClassType pushes.
    /// </summary>
    static Type classType = typeof(UnityEngine.U2D.SpriteAtlas);
}
