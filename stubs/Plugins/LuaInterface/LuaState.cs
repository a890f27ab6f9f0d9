// Stand-in for uLua's LuaInterface.LuaState (plug-in stand-in; see README): one Lua 5.4 state with
// the standard libraries and its ObjectTranslator. Calls made from C# run under a message handler
// that adds Lua's traceback; a Lua error comes back as a LuaScriptException.
using System;
using System.Text;

namespace LuaInterface
{
    public class LuaState
    {
        public IntPtr L;
        public ObjectTranslator translator;

        public LuaState()
        {
            L = LuaDLL.luaL_newstate();
            LuaDLL.luaL_openlibs(L);
            translator = new ObjectTranslator(this, L);
            ObjectTranslator.translator = translator;
        }

        // Frees the state; LuaFunctions and LuaTables of it become no-ops afterwards.
        public void Close()
        {
            if (L != IntPtr.Zero)
            {
                LuaDLL.lua_close(L);
                L = IntPtr.Zero;
            }
        }

        // Pushes the global `name`, read raw (a strict-mode _G metatable cannot raise an error here).
        internal LuaTypes RawGetGlobal(string name)
        {
            LuaDLL.lua_rawgeti(L, LuaDLL.LUA_REGISTRYINDEX, 2);
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_rawget(L, -2);
            LuaDLL.lua_remove(L, -2);
            return LuaDLL.lua_type(L, -1);
        }

        // The global function `name`, or null when the global is not a function.
        public LuaFunction GetFunction(string name)
        {
            if (RawGetGlobal(name) != LuaTypes.LUA_TFUNCTION)
            {
                LuaDLL.lua_pop(L, 1);
                return null;
            }
            return new LuaFunction(LuaDLL.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), this);
        }

        public object[] DoString(string chunk, string chunkName)
        {
            int oldTop = LuaDLL.lua_gettop(L);
            byte[] code = Encoding.UTF8.GetBytes(chunk);
            if (LuaDLL.luaL_loadbufferx(L, code, (UIntPtr)code.Length, chunkName, null) != 0)
            {
                string msg = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_settop(L, oldTop);
                throw new LuaScriptException(msg);
            }
            return Call(oldTop, 0);
        }

        // Calls the function pushed above oldTop with its nargs arguments; returns its results.
        internal object[] Call(int oldTop, int nargs)
        {
            LuaDLL.lua_getref(L, translator.tracebackRef);
            LuaDLL.lua_rotate(L, oldTop + 1, 1);
            if (LuaDLL.lua_pcallk(L, nargs, LuaDLL.LUA_MULTRET, oldTop + 1, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                string msg = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_settop(L, oldTop);
                throw new LuaScriptException(msg);
            }
            object[] results = new object[LuaDLL.lua_gettop(L) - oldTop - 1];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = LuaScriptMgr.GetVarObject(L, oldTop + 2 + i);
            }
            LuaDLL.lua_settop(L, oldTop);
            return results;
        }

        public object getObject(int reference, object field)
        {
            LuaDLL.lua_getref(L, reference);
            LuaScriptMgr.PushVarObject(L, field);
            LuaDLL.lua_gettable(L, -2);
            object o = LuaScriptMgr.GetVarObject(L, -1);
            LuaDLL.lua_pop(L, 2);
            return o;
        }

        public void setObject(int reference, object field, object o)
        {
            LuaDLL.lua_getref(L, reference);
            LuaScriptMgr.PushVarObject(L, field);
            LuaScriptMgr.PushVarObject(L, o);
            LuaDLL.lua_settable(L, -3);
            LuaDLL.lua_pop(L, 1);
        }

        public object rawGetObject(int reference, string field)
        {
            LuaDLL.lua_getref(L, reference);
            LuaDLL.lua_pushstring(L, field);
            LuaDLL.lua_rawget(L, -2);
            object o = LuaScriptMgr.GetVarObject(L, -1);
            LuaDLL.lua_pop(L, 2);
            return o;
        }
    }
}
