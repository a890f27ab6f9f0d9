// Stand-in for uLua's LuaInterface.ObjectTranslator (plug-in stand-in; see README). One per Lua
// state. C# objects reach Lua as 4-byte userdata holding an id; `objects` maps the id to the object
// and keeps it alive until the userdata's __gc. Pushing the same object again gives the same
// userdata while Lua still holds it (a weak table id -> userdata). A userdata's metatable is the
// class table of its type: the one a wrap registered (LuaScriptMgr.RegisterLib), else a reflected
// class (see ObjectTranslator.Reflect.cs); arrays get the array metatable.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    public partial class ObjectTranslator
    {
        public static ObjectTranslator translator;
        // Light userdata key that marks the metatables of object userdata (see luanet_rawnetobj).
        internal static readonly IntPtr NetKey = new IntPtr(0x6E6574);
        static int lastId;

        // Runs once per state: the error wrapper and its marker (used by LuaDLL), the __index and
        // __newindex of class tables (methods, then `.get`/`.set` accessors, then the `.base`
        // class), the traceback message handler of calls from C#, and the weak userdata cache.
        const string Boot = @"
local MARK = {}
local error, rawget, rawset, getmetatable, type, tostring = error, rawget, rawset, getmetatable, type, tostring
local traceback = debug.traceback
local function pass(...)
    if ... == MARK then
        local _, msg = ...
        error(msg, 2)
    end
    return ...
end
local function wrap(f)
    return function(...) return pass(f(...)) end
end
local function index(o, k)
    local c = getmetatable(o)
    while c do
        local v = rawget(c, k)
        if v ~= nil then return v end
        local g = rawget(c, '.get')
        g = g and g[k]
        if g then return g(o, k) end
        local r = rawget(c, '.reflect')
        if r then
            local found, rv = r(c, o, k)
            if found then return rv end
        end
        c = rawget(c, '.base')
    end
end
local function newindex(o, k, v)
    local c = getmetatable(o)
    while c do
        local s = rawget(c, '.set')
        s = s and s[k]
        if s then return s(o, k, v) end
        local g = rawget(c, '.get')
        if g and g[k] then break end
        s = rawget(c, '.reflectset')
        if s and s(c, o, k, v) then return end
        c = rawget(c, '.base')
    end
    if type(o) == 'table' and not c then return rawset(o, k, v) end
    error('field or property ' .. tostring(k) .. ' does not exist or is read-only', 2)
end
local function handler(m)
    return traceback(tostring(m), 2)
end
return wrap, MARK, index, newindex, handler, setmetatable({}, {__mode = 'v'})";

        public LuaState interpreter;
        public Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> unlinkedBases = new Dictionary<Type, Type>();
        readonly int indexRef, newindexRef, cacheRef, arrayMetaRef;
        internal readonly int tracebackRef;

        public ObjectTranslator(LuaState interpreter, IntPtr L)
        {
            this.interpreter = interpreter;
            byte[] boot = Encoding.UTF8.GetBytes(Boot);
            if (LuaDLL.luaL_loadbufferx(L, boot, (UIntPtr)boot.Length, "=luanet", null) != 0
                || LuaDLL.lua_pcallk(L, 0, 6, 0, IntPtr.Zero, IntPtr.Zero) != 0)
            {
                throw new LuaScriptException(LuaDLL.lua_tostring(L, -1));
            }
            cacheRef = Ref(L);
            tracebackRef = Ref(L);
            newindexRef = Ref(L);
            indexRef = Ref(L);
            LuaDLL.lua_setfield(L, LuaDLL.LUA_REGISTRYINDEX, "luanet.mark");
            LuaDLL.lua_setfield(L, LuaDLL.LUA_REGISTRYINDEX, "luanet.wrap");

            NewMetatable(L);
            PushFunction(L, "__index", ArrayIndex);
            PushFunction(L, "__len", ArrayLength);
            arrayMetaRef = Ref(L);
        }

        static int Ref(IntPtr L)
        {
            return LuaDLL.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        // t[key] = value without metamethods; the table is at -2 below the value.
        static void RawSetField(IntPtr L, string key)
        {
            LuaDLL.lua_pushstring(L, key);
            LuaDLL.lua_rotate(L, -2, 1);
            LuaDLL.lua_rawset(L, -3);
        }

        static void PushFunction(IntPtr L, string key, LuaCSFunction f)
        {
            LuaDLL.lua_pushstdcallcfunction(L, f);
            RawSetField(L, key);
        }

        void NewMetatable(IntPtr L)
        {
            LuaDLL.lua_createtable(L, 0, 8);
            LuaDLL.lua_pushboolean(L, true);
            LuaDLL.lua_rawsetp(L, -2, NetKey);
            PushFunction(L, "__gc", Collect);
            PushFunction(L, "__tostring", ToText);
            PushFunction(L, "__eq", AreEqual);
        }

        // Leaves a new class table on the stack and makes it the global `name`. The table is its own
        // metatable (static members) and the metatable of instances of `t` and of its subclasses
        // that no wrap registers.
        internal void NewClass(IntPtr L, string name, Type t, Type baseType)
        {
            ClassTable(L, name, t);
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_rawset(L, (int)LuaIndexes.LUA_GLOBALSINDEX);
            if (baseType != null)
            {
                unlinkedBases[t] = baseType;
            }
            // A base type may be registered before or after its subclasses.
            foreach (KeyValuePair<Type, Type> link in new List<KeyValuePair<Type, Type>>(unlinkedBases))
            {
                if (classRefs.ContainsKey(link.Value))
                {
                    SetBase(L, link.Key, classRefs[link.Value]);
                }
            }
        }

        // After all wraps are registered: a base type that no wrap registers gets a reflected class.
        internal void LinkBases(IntPtr L)
        {
            foreach (KeyValuePair<Type, Type> link in new List<KeyValuePair<Type, Type>>(unlinkedBases))
            {
                SetBase(L, link.Key, MetaRef(L, link.Value));
            }
        }

        void SetBase(IntPtr L, Type derived, int parent)
        {
            LuaDLL.lua_getref(L, classRefs[derived]);
            LuaDLL.lua_getref(L, parent);
            RawSetField(L, ".base");
            LuaDLL.lua_pop(L, 1);
            unlinkedBases.Remove(derived);
        }

        void ClassTable(IntPtr L, string name, Type t)
        {
            NewMetatable(L);
            LuaDLL.lua_getref(L, indexRef);
            RawSetField(L, "__index");
            LuaDLL.lua_getref(L, newindexRef);
            RawSetField(L, "__newindex");
            LuaDLL.lua_pushstring(L, name);
            RawSetField(L, ".name");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_pushvalue(L, -1);
            classRefs[t] = Ref(L);
        }

        int MetaRef(IntPtr L, Type t)
        {
            int r;
            if (classRefs.TryGetValue(t, out r))
            {
                return r;
            }
            if (t.IsArray)
            {
                return arrayMetaRef;
            }
            ReflectedClass(L, t);
            LuaDLL.lua_pop(L, 1);
            return classRefs[t];
        }

        internal void PushObject(IntPtr L, object o)
        {
            bool byRef = !o.GetType().IsValueType;
            int id;
            if (byRef && ids.TryGetValue(o, out id))
            {
                LuaDLL.lua_getref(L, cacheRef);
                if (LuaDLL.lua_rawgeti(L, -1, id) == (int)LuaTypes.LUA_TUSERDATA)
                {
                    LuaDLL.lua_remove(L, -2);
                    return;
                }
                LuaDLL.lua_pop(L, 2);
            }
            // A new userdata always gets a new id, so a late __gc of an old one frees only its own id.
            id = ++lastId;
            objects[id] = o;
            if (byRef)
            {
                ids[o] = id;
            }
            Marshal.WriteInt32(LuaDLL.lua_newuserdatauv(L, 4, 0), id);
            LuaDLL.lua_getref(L, MetaRef(L, o.GetType()));
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_getref(L, cacheRef);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_rawseti(L, -2, id);
            LuaDLL.lua_pop(L, 1);
        }

        internal object GetObject(IntPtr L, int index)
        {
            int id = LuaDLL.luanet_rawnetobj(L, index);
            object o;
            return id != -1 && objects.TryGetValue(id, out o) ? o : null;
        }

        public LuaTable getTable(IntPtr L, int index)
        {
            LuaDLL.lua_pushvalue(L, index);
            return new LuaTable(Ref(L), interpreter);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int Collect(IntPtr L)
        {
            int id = LuaDLL.luanet_rawnetobj(L, 1);
            object o;
            if (id != -1 && objects.TryGetValue(id, out o))
            {
                objects.Remove(id);
                int current;
                if (!o.GetType().IsValueType && ids.TryGetValue(o, out current) && current == id)
                {
                    ids.Remove(o);
                }
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int ToText(IntPtr L)
        {
            object o = GetObject(L, 1);
            if (o == null)
            {
                // A class table prints as its Lua name.
                LuaDLL.lua_pushstring(L, ".name");
                LuaDLL.lua_rawget(L, 1);
                return 1;
            }
            LuaDLL.lua_pushstring(L, o.ToString());
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int AreEqual(IntPtr L)
        {
            object a = GetObject(L, 1);
            LuaDLL.lua_pushboolean(L, a != null && a.Equals(GetObject(L, 2)));
            return 1;
        }

        // Arrays index from 0 like C#; `Length` and the # operator give the length.
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int ArrayIndex(IntPtr L)
        {
            Array a = (Array)GetObject(L, 1);
            if (LuaDLL.lua_type(L, 2) == LuaTypes.LUA_TNUMBER)
            {
                int i = (int)LuaDLL.lua_tonumber(L, 2);
                if (i < 0 || i >= a.Length)
                {
                    LuaDLL.luaL_error(L, "array index " + i + " out of range (length " + a.Length + ")");
                }
                LuaScriptMgr.PushVarObject(L, a.GetValue(i));
            }
            else if (LuaDLL.lua_tostring(L, 2) == "Length")
            {
                LuaDLL.lua_pushinteger(L, a.Length);
            }
            else
            {
                LuaDLL.lua_pushnil(L);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int ArrayLength(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, ((Array)GetObject(L, 1)).Length);
            return 1;
        }
    }
}
