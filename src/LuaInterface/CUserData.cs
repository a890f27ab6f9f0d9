/*
 * Wraps a Lua value kept alive by a registry reference, so C# can read and write its fields
 * through the owning interpreter.
 */
using System;
using LuaInterface;
// Type passed by ref
namespace LuaInterface {
    public class CUserData : LuaBase {
        public CUserData(int reference, LuaState interpreter) {
            _Reference = reference;
            _Interpreter = interpreter;
            translator = interpreter.translator;
        }

        /// <summary>
        /// L is not used; the translator and interpreter come from the static
        /// ObjectTranslator.translator.
        /// </summary>
        public CUserData(int reference, IntPtr L) {
            _Reference = reference;
            translator = ObjectTranslator.translator;
            _Interpreter = translator.interpreter;
        }
        public object this[string field] {
            get {
                return _Interpreter.getObject(_Reference, field); ;
            }

            set {
                _Interpreter.setObject(_Reference, field, value);
            }
        }

        public object this[object field] {
            get {
                return _Interpreter.getObject(_Reference, field); ;
            }

            set {
                _Interpreter.setObject(_Reference, field, value);
            }
        }

        /// <summary>
        /// Pushes the referenced value, the key and the value, then stores with lua_rawset,
        /// bypassing metamethods, into the value at -3; settop then restores the old stack top.
        /// </summary>
        public void Set(string key, object o) {
            IntPtr top = _Interpreter.L;
            int oldTop = LuaDLL.lua_gettop(top);
            push(top);
            LuaDLL.lua_pushstring(top, key);
            PushArgs(top, o);
            LuaDLL.lua_rawset(top, -3);
            LuaDLL.lua_settop(top, oldTop);
        }
        
        internal object rawget(string field) {
            return _Interpreter.rawGetObject(_Reference, field);
        }

        /// <summary>
        /// A C# function stored in the field is wrapped as a LuaFunction; other values come back as
        /// they are.
        /// </summary>
        internal object rawgetFunction(string field) {
            object obj = _Interpreter.rawGetObject(_Reference, field);
            if (obj is LuaCSFunction) {
                return new LuaFunction((LuaCSFunction)obj, _Interpreter);
            } else
                return obj;
        }

        /// <summary>
        /// Reads with lua_gettable, which may run __index. A function result is pinned in the
        /// registry by luaL_ref and wrapped, anything else gives null, and settop returns the stack
        /// to oldTop either way.
        /// </summary>
        public LuaFunction RawGetFunc(string field) {
            IntPtr top = _Interpreter.L;
            LuaFunction func = null;
            int oldTop = LuaDLL.lua_gettop(top);
            LuaDLL.lua_getref(top, _Reference);
            LuaDLL.lua_pushstring(top, field);
            LuaDLL.lua_gettable(top, -2);
            if (LuaDLL.lua_type(top, -1) == LuaTypes.LUA_TFUNCTION) {
                func = new LuaFunction(LuaDLL.luaL_ref(top, LuaIndexes.LUA_REGISTRYINDEX), top);
            }
            LuaDLL.lua_settop(top, oldTop);
            return func;
        }
        
        /// <summary>
        /// Leaves the referenced value on top of the given stack for the caller to use and pop.
        /// </summary>
        internal void push(IntPtr luaState) {
            LuaDLL.lua_getref(luaState, _Reference);
        }
        
        public override string ToString() {
            return "cuserdata";
        }
        
        public int GetReference() {
            return _Reference;
        }
    }
}
