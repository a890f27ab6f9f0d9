// Stand-in for the small LuaInterface types of the uLua plug-in (LuaTypes, LuaIndexes, LuaMethod,
// LuaField, LuaScriptException, the callback attributes) (plug-in stand-in; see README).
using System;

namespace LuaInterface
{
    // Lua's type tags (the same numbers in Lua 5.1 and 5.4).
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    // LUA_REGISTRYINDEX is Lua 5.4's pseudo-index; LUA_GLOBALSINDEX keeps Lua 5.1's value and is
    // mapped by LuaDLL onto the globals table (Lua 5.4 has no such pseudo-index).
    public enum LuaIndexes
    {
        LUA_REGISTRYINDEX = -1001000,
        LUA_GLOBALSINDEX = -10002,
    }

    public class LuaMethod
    {
        public string name;
        public LuaCSFunction func;

        public LuaMethod(string name, LuaCSFunction func)
        {
            this.name = name;
            this.func = func;
        }
    }

    public class LuaField
    {
        public string name;
        public LuaCSFunction getter;
        public LuaCSFunction setter;

        public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter)
        {
            this.name = name;
            this.getter = getter;
            this.setter = setter;
        }
    }

    // A Lua error raised in a call made from C#: the Lua message, then Lua's stack traceback.
    public class LuaScriptException : Exception
    {
        public LuaScriptException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}

// Marks members that the wrap generator leaves out; it has no effect at run time.
public class NoToLuaAttribute : Attribute
{
}
