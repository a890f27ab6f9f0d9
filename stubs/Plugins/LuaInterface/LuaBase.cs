// Stand-in for uLua's LuaInterface.LuaBase, LuaFunction and LuaTable (plug-in stand-in; see
// README): C# handles on Lua values held through registry references.
using System;
using System.Collections;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaBase : IDisposable
    {
        protected int _Reference;
        protected LuaState _Interpreter;
        protected ObjectTranslator translator;
        bool disposed;

        public LuaBase()
        {
        }

        protected bool Alive
        {
            get { return !disposed && _Interpreter != null && _Interpreter.L != IntPtr.Zero; }
        }

        public void Dispose()
        {
            if (Alive && _Reference > 0)
            {
                LuaDLL.luaL_unref(_Interpreter.L, LuaDLL.LUA_REGISTRYINDEX, _Reference);
            }
            disposed = true;
        }

        public void Release()
        {
            Dispose();
        }

        public bool isDisposed()
        {
            return disposed;
        }

        public void PushArgs(IntPtr L, object o)
        {
            LuaScriptMgr.PushVarObject(L, o);
        }

        internal virtual void PushSelf(IntPtr L)
        {
            LuaDLL.lua_getref(L, _Reference);
        }
    }

    public class LuaFunction : LuaBase
    {
        readonly LuaCSFunction function;

        public LuaFunction(int reference, LuaState interpreter)
        {
            _Reference = reference;
            _Interpreter = interpreter;
            translator = interpreter.translator;
        }

        /// <summary>
        /// The L argument is ignored. The function is bound to the interpreter of
        /// ObjectTranslator.translator, which LuaState's constructor sets to the most recently
        /// created state. uLua's constructor finds the translator from L instead.
        /// </summary>
        public LuaFunction(int reference, IntPtr L) : this(reference, ObjectTranslator.translator.interpreter)
        {
        }

        public LuaFunction(LuaCSFunction function, LuaState interpreter)
        {
            this.function = function;
            _Interpreter = interpreter;
            translator = interpreter.translator;
        }

        internal override void PushSelf(IntPtr L)
        {
            if (function != null)
            {
                LuaDLL.lua_pushstdcallcfunction(L, function);
            }
            else
            {
                base.PushSelf(L);
            }
        }

        // Returns the Lua results (numbers as double); a Lua error throws LuaScriptException.
        // A released function, or one whose state was closed, does nothing and returns null.
        public object[] Call(params object[] args)
        {
            if (!Alive)
            {
                return null;
            }
            IntPtr L = _Interpreter.L;
            int oldTop = LuaDLL.lua_gettop(L);
            int n = args == null ? 0 : args.Length;
            LuaDLL.lua_checkstack(L, n + 3);
            PushSelf(L);
            for (int i = 0; i < n; i++)
            {
                PushArgs(L, args[i]);
            }
            return _Interpreter.Call(oldTop, n);
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaState interpreter)
        {
            _Reference = reference;
            _Interpreter = interpreter;
            translator = interpreter.translator;
        }

        public ICollection Keys
        {
            get { return Entries(-2); }
        }

        public ICollection Values
        {
            get { return Entries(-1); }
        }

        // Keys (slot -2) or values (slot -1) in lua_next order, so both lists pair up.
        List<object> Entries(int slot)
        {
            List<object> list = new List<object>();
            if (!Alive)
            {
                return list;
            }
            IntPtr L = _Interpreter.L;
            PushSelf(L);
            LuaDLL.lua_pushnil(L);
            while (LuaDLL.lua_next(L, -2) != 0)
            {
                list.Add(LuaScriptMgr.GetVarObject(L, slot));
                LuaDLL.lua_pop(L, 1);
            }
            LuaDLL.lua_pop(L, 1);
            return list;
        }
    }
}
