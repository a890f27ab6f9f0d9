// Stand-in for uLua's LuaInterface.LuaDLL (plug-in stand-in; see README): the Lua C API, imported
// from KeraLua's native Lua 5.4 library "lua54", with the Lua 5.1-style calls of the scripts mapped
// onto Lua 5.4. C# callbacks never let a Lua error longjmp through managed frames: luaL_error
// throws, and every LuaCSFunction handed to Lua runs through a trampoline that catches any
// exception and returns a marker plus the message, which a small Lua wrapper (installed by
// ObjectTranslator as registry["luanet.wrap"]) turns into error(msg).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    public static class LuaDLL
    {
        const string LIB = "lua54";
        public const int LUA_REGISTRYINDEX = (int)LuaIndexes.LUA_REGISTRYINDEX;
        public const int LUA_MULTRET = -1;

        sealed class LuaErrorException : Exception
        {
            public LuaErrorException(string message) : base(message)
            {
            }
        }

        // Number of C# callbacks running right now (LuaScriptMgr only replaces a state at depth 0).
        internal static int callDepth;
        /// <summary>
        /// Caches one trampoline per callback delegate for the life of the process, so the delegate
        /// behind each function pointer handed to Lua stays reachable. uLua's own
        /// lua_pushstdcallcfunction passes the callback's pointer straight to lua_pushcclosure and
        /// keeps nothing.
        /// </summary>
        static readonly Dictionary<LuaCSFunction, LuaCSFunction> trampolines = new Dictionary<LuaCSFunction, LuaCSFunction>();

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr luaL_newstate();
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void luaL_openlibs(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_close(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_gettop(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_settop(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_checkstack(IntPtr L, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_type")]
        static extern int lua_type_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern double lua_tonumberx(IntPtr L, int idx, out int isnum);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_toboolean")]
        static extern int lua_toboolean_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushnil(IntPtr L);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_pushboolean")]
        static extern void lua_pushboolean_(IntPtr L, int b);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_gettable")]
        static extern int lua_gettable_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_settable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_getfield(IntPtr L, int idx, string k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_setfield(IntPtr L, int idx, string k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_rawset")]
        static extern void lua_rawset_(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "lua_rawgeti")]
        static extern int lua_rawgeti_(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_rawgetp(IntPtr L, int idx, IntPtr p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_rawsetp(IntPtr L, int idx, IntPtr p);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong lua_rawlen(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_next(IntPtr L, int idx);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr size, string name, string mode);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl, EntryPoint = "luaL_ref")]
        static extern int luaL_ref_(IntPtr L, int t);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        public static extern void luaL_unref(IntPtr L, int t, int r);

        public static LuaTypes lua_type(IntPtr L, int idx)
        {
            return (LuaTypes)lua_type_(L, idx);
        }

        public static double lua_tonumber(IntPtr L, int idx)
        {
            int isnum;
            return lua_tonumberx(L, idx, out isnum);
        }

        public static bool lua_toboolean(IntPtr L, int idx)
        {
            return lua_toboolean_(L, idx) != 0;
        }

        public static void lua_pushboolean(IntPtr L, bool b)
        {
            lua_pushboolean_(L, b ? 1 : 0);
        }

        // Lua strings are read and written as UTF-8; a null string is pushed as nil.
        public static string lua_tostring(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            return p == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(p, (int)len);
        }

        // The raw bytes of a Lua string (or number), or null.
        public static byte[] lua_tobytes(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero)
            {
                return null;
            }
            byte[] bytes = new byte[(int)len];
            Marshal.Copy(p, bytes, 0, bytes.Length);
            return bytes;
        }

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
            {
                lua_pushnil(L);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
        }

        public static void lua_pop(IntPtr L, int n)
        {
            lua_settop(L, -n - 1);
        }

        public static void lua_remove(IntPtr L, int idx)
        {
            lua_rotate(L, idx, -1);
            lua_pop(L, 1);
        }

        public static void lua_gettable(IntPtr L, int idx)
        {
            lua_gettable_(L, idx);
        }

        public static int lua_rawgeti(IntPtr L, int idx, int n)
        {
            return lua_rawgeti_(L, idx, n);
        }

        // lua_rawset also accepts Lua 5.1's LUA_GLOBALSINDEX: [key, value] go into the globals table.
        public static void lua_rawset(IntPtr L, int idx)
        {
            if (idx == (int)LuaIndexes.LUA_GLOBALSINDEX)
            {
                // Lua 5.4 keeps the globals table at registry index 2 (LUA_RIDX_GLOBALS). It is
                // pushed, rotated below key and value, filled by the raw set at -3 and then
                // popped, so key and value leave the stack as with Lua 5.1's pseudo-index.
                lua_rawgeti_(L, LUA_REGISTRYINDEX, 2);
                lua_rotate(L, -3, 1);
                lua_rawset_(L, -3);
                lua_pop(L, 1);
                return;
            }
            lua_rawset_(L, idx);
        }

        public static void lua_getref(IntPtr L, int reference)
        {
            lua_rawgeti_(L, LUA_REGISTRYINDEX, reference);
        }

        public static int luaL_ref(IntPtr L, LuaIndexes t)
        {
            return luaL_ref_(L, (int)t);
        }

        // Never returns: the C# exception unwinds to the trampoline of the running callback.
        public static int luaL_error(IntPtr L, string message)
        {
            throw new LuaErrorException(message);
        }

        // The object id inside a userdata that ObjectTranslator made, or -1 for any other value.
        public static int luanet_rawnetobj(IntPtr L, int idx)
        {
            if (lua_type_(L, idx) != (int)LuaTypes.LUA_TUSERDATA || lua_getmetatable(L, idx) == 0)
            {
                return -1;
            }
            int isNet = lua_rawgetp(L, -1, ObjectTranslator.NetKey);
            lua_pop(L, 2);
            return isNet == (int)LuaTypes.LUA_TBOOLEAN ? Marshal.ReadInt32(lua_touserdata(L, idx)) : -1;
        }

        // Pushes a C# function as a Lua function (cdecl here; the name is uLua's): the trampoline
        // with n upvalues taken from the stack, wrapped by registry["luanet.wrap"].
        public static void lua_pushstdcallcfunction(IntPtr L, LuaCSFunction function, int n = 0)
        {
            // uLua pushes the callback as a plain closure with no upvalues and runs no Lua code.
            // Here n upvalues are taken from the stack and the wrapper runs through lua_pcallk
            // while pushing, so a missing or failing registry["luanet.wrap"] throws
            // LuaScriptException at this point.
            LuaCSFunction t;
            if (!trampolines.TryGetValue(function, out t))
            {
                t = Trampoline(function);
                trampolines[function] = t;
            }
            lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(t), n);
            lua_getfield(L, LUA_REGISTRYINDEX, "luanet.wrap");
            lua_rotate(L, -2, 1);
            if (lua_pcallk(L, 1, 1, 0, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                string msg = lua_tostring(L, -1);
                lua_pop(L, 1);
                throw new LuaScriptException(msg);
            }
        }

        static LuaCSFunction Trampoline(LuaCSFunction function)
        {
            return delegate (IntPtr L)
            {
                callDepth++;
                try
                {
                    return function(L);
                }
                catch (Exception e)
                {
                    // On any exception the callback's stack is emptied and two values are
                    // returned: the registry["luanet.mark"] value and a message. Errors from
                    // luaL_error or LuaScriptException send only their text, and other exceptions
                    // send their full ToString with the C# stack trace.
                    lua_settop(L, 0);
                    lua_getfield(L, LUA_REGISTRYINDEX, "luanet.mark");
                    lua_pushstring(L, e is LuaErrorException || e is LuaScriptException ? e.Message : e.ToString());
                    return 2;
                }
                finally
                {
                    callDepth--;
                }
            };
        }
    }
}
