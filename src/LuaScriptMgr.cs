/*
 * Owns the Lua state and the helpers that every *Wrap.cs calls to register classes and to move
 * values between C# and Lua.
 *
 * Names shared with the Lua side:
 *   entry script   the module "main": Start runs `require "main"`.
 *   loader         a package searcher ahead of Lua's own: module "a.b" is the file "a/b.lua", read
 *                  with ResourceManager.LoadLuaFileContent (dots become '/', ".lua" is appended).
 *   globals read   LuaSendEvent(id, ...), LuaError(msg), LuaApplicationQuit(), LuaLateOverUpdate():
 *                  looked up after "main" ran, after OnBundleLoaded and, while missing, every Update.
 *   frames         Update(deltaTime, unscaledDeltaTime), LateUpdate(), FixedUpdate(fixedDeltaTime),
 *                  called each frame when defined.
 *   OnBundleLoaded the global function OnBundleLoaded(), when defined; GameMain.DoStart then calls
 *                  the global LuaEntry(uiRoot, uiCamera, mainCamera, dropItemParent).
 *
 * Values: nil is null, a number read from Lua is a double (whole numbers are pushed as integers),
 * Vector2/Vector3/Quaternion are tables {x=, y=, z=, w=}, Color is {r=, g=, b=, a=}, a Lua table is
 * a LuaTable and a function a LuaFunction. Other C# objects are userdata (see ObjectTranslator); a
 * destroyed UnityEngine.Object is pushed as nil. A class registered by RegisterLib is a global
 * table: its methods, `.get`/`.set` accessors for fields and properties, and `.base`, the class of
 * the base type it names. A type that no wrap registers (an engine type, or a base type that a wrap
 * names) gets a reflected class: its public members are found by name (see ObjectTranslator).
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using LuaInterface;
using UnityEngine;

/// <summary>
/// One instance, made by create and held in Instance, drives the frames. The state and three cached
/// Lua functions are static, so the conversion and registration helpers below work for any wrap
/// without an instance.
/// </summary>
public class LuaScriptMgr
{
    /// <summary>
    /// Set only by create; SendEventToLua does nothing while it is null.
    /// </summary>
    public static LuaScriptMgr Instance;
    /// <summary>
    /// Null before the first Start and between Close and the new Start in RestartIfCleared; the
    /// frame calls and ReadGlobals check for null before using it.
    /// </summary>
    public static LuaState lua;
    /// <summary>
    /// These four are filled lazily by ReadGlobals and set back to null by Clear, so they hold
    /// functions of the current state or null.
    /// </summary>
    public static LuaFunction LuaSendEvent;
    public static LuaFunction LuaError;
    public static LuaFunction LuaApplicationQuit;
    public LuaFunction LuaLateOverUpdate;

    // Set by Clear: the state is closed and started again by the next frame call made outside Lua.
    private bool restartPending;

    /// <summary>
    /// Only builds the object; no Lua state exists until Start is called on Instance.
    /// </summary>
    public static void create()
    {
        Instance = new LuaScriptMgr();
    }

    /// <summary>
    /// Order matters: every wrap class must exist before LinkBases joins bases, the loader must be
    /// in package.searchers before require 'main', and ReadGlobals finds the functions only once
    /// main has run.
    /// </summary>
    public void Start()
    {
        // Cleared first because Start also runs from RestartIfCleared, and ReadGlobals at the end
        // would skip everything while the flag was still set.
        restartPending = false;
        lua = new LuaState();
        IntPtr L = lua.L;
        LuaBinder.Bind(L);
        lua.translator.LinkBases(L);
        SysCall.registerFunc(L, lua.translator);
        // The loader is kept in the registry rather than as a global, and the next DoString
        // reaches it through debug.getregistry.
        LuaDLL.lua_pushstdcallcfunction(L, LoadModule);
        LuaDLL.lua_setfield(L, LuaDLL.LUA_REGISTRYINDEX, "luanet.loader");
        // Index 2 follows Lua's preload searcher and comes before its file searchers, so a module
        // in package.preload still wins but files come from ResourceManager first.
        lua.DoString("table.insert(package.searchers, 2, debug.getregistry()['luanet.loader'])", "=start");
        // A chunk name beginning with '=' is shown as written in error messages, here as "start".
        lua.DoString("require 'main'", "=start");
        ReadGlobals();
    }

    /// <summary>
    /// Functions already cached are kept; ReadGlobals afterwards only fills in those still missing,
    /// such as ones OnBundleLoaded defined.
    /// </summary>
    public void OnBundleLoaded()
    {
        CallGlobal("OnBundleLoaded");
        ReadGlobals();
    }

    public void Update()
    {
        // The restart happens before the lookups and the call, so this frame already runs on the
        // new state.
        RestartIfCleared();
        // Retries every function still null, so a global that Lua defines later is picked up on
        // the next Update; it costs one lookup per missing name per frame.
        ReadGlobals();
        CallGlobal("Update", Time.deltaTime, Time.unscaledDeltaTime);
    }

    public void LateUpdate()
    {
        RestartIfCleared();
        CallGlobal("LateUpdate");
    }

    public void FixedUpdate()
    {
        RestartIfCleared();
        CallGlobal("FixedUpdate", Time.fixedDeltaTime);
    }

    // Drops the Lua side; it may run inside a Lua call (LuaHelper.ClientReset), so the state is
    // only replaced (closed, then Start again) by the next frame call made outside Lua.
    public void Clear()
    {
        // Nulling at once stops SendEventToLua and other callers from reaching the old state's
        // functions before that state is closed.
        LuaSendEvent = null;
        LuaError = null;
        LuaApplicationQuit = null;
        LuaLateOverUpdate = null;
        restartPending = true;
    }

    /// <summary>
    /// Before main defines LuaSendEvent, and after Clear until the restart, the event is dropped
    /// without an error.
    /// </summary>
    public static void SendEventToLua(params object[] args)
    {
        if (Instance != null && LuaSendEvent != null)
        {
            LuaSendEvent.Call(args);
        }
    }

    private void RestartIfCleared()
    {
        // With lua null, a Clear before the first Start does nothing here; the flag then stays set
        // and keeps ReadGlobals and CallGlobal idle until Start runs.
        if (restartPending && lua != null && LuaDLL.callDepth == 0)
        {
            // The new state runs require 'main' from scratch, so every Lua global and table of the
            // old state is gone.
            lua.Close();
            lua = null;
            Start();
        }
    }

    private void ReadGlobals()
    {
        // Skipping while a restart is pending keeps functions of the state about to close out of
        // the cache.
        if (lua == null || restartPending)
        {
            return;
        }
        // The ?? operator looks a name up only while its field is null; once found, a function
        // stays cached until Clear, even if Lua later assigns a new value to that global.
        LuaSendEvent = LuaSendEvent ?? lua.GetFunction("LuaSendEvent");
        LuaError = LuaError ?? lua.GetFunction("LuaError");
        LuaApplicationQuit = LuaApplicationQuit ?? lua.GetFunction("LuaApplicationQuit");
        LuaLateOverUpdate = LuaLateOverUpdate ?? lua.GetFunction("LuaLateOverUpdate");
    }

    private void CallGlobal(string name, params object[] args)
    {
        if (lua == null || restartPending)
        {
            return;
        }
        IntPtr L = lua.L;
        // The top is recorded so the stack can be restored when the global is not a function, and
        // it is handed to lua.Call as the base of the call.
        int oldTop = LuaDLL.lua_gettop(L);
        // A missing or non-function global, such as a script with no Update, is skipped silently
        // rather than raising an error.
        if (lua.RawGetGlobal(name) != LuaTypes.LUA_TFUNCTION)
        {
            LuaDLL.lua_settop(L, oldTop);
            return;
        }
        foreach (object arg in args)
        {
            PushVarObject(L, arg);
        }
        // Example: for Update with an empty stack, oldTop is 0, the function sits at 1, the two
        // delta times at 2 and 3, and Call gets (0, 2).
        lua.Call(oldTop, args.Length);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int LoadModule(IntPtr L)
    {
        string file = LuaDLL.lua_tostring(L, 1).Replace('.', '/') + ".lua";
        byte[] code;
        try
        {
            code = ResourceManager.LoadLuaFileContent(file);
        }
        catch (Exception e)
        {
            // A searcher that cannot find a module returns a string, which require gathers into
            // its error message; so require fails with this message only if no later searcher
            // finds the module.
            LuaDLL.lua_pushstring(L, "\n\t" + e.Message);
            return 1;
        }
        // These three bytes are the UTF-8 byte-order mark; stripping them lets a file saved with a
        // BOM compile, since the Lua parser does not accept them in a buffer.
        if (code.Length >= 3 && code[0] == 0xEF && code[1] == 0xBB && code[2] == 0xBF)
        {
            code = code[3..];
        }
        // The "@" prefix makes Lua treat the chunk name as a file name in errors and tracebacks; a
        // null mode accepts both text and precompiled chunks.
        if (LuaDLL.luaL_loadbufferx(L, code, (UIntPtr)code.Length, "@" + file, null) != 0)
        {
            // A compile error is raised rather than returned as a string, so require stops here
            // instead of trying later searchers.
            LuaDLL.luaL_error(L, LuaDLL.lua_tostring(L, -1));
        }
        // The loader function and the file name are the two results; require passes the file name
        // to the loader as its second argument.
        LuaDLL.lua_pushstring(L, file);
        return 2;
    }

    #region registration

    /// <summary>
    /// NewClass leaves the class table on top; the .get and .set tables are built beside it and
    /// stored into it by raw sets, and the final pop removes the class table.
    /// </summary>
    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
    {
        ObjectTranslator.translator.NewClass(L, libName, t, baseType);
        SetFunctions(L, regs);
        LuaDLL.lua_pushstring(L, ".get");
        LuaDLL.lua_createtable(L, 0, fields.Length);
        LuaDLL.lua_pushstring(L, ".set");
        LuaDLL.lua_createtable(L, 0, fields.Length);
        // Stack here: class -5, ".get" -4, get table -3, ".set" -2, set table -1. A null getter or
        // setter leaves that name absent, so a field without a setter has no .set entry.
        foreach (LuaField f in fields)
        {
            SetFunction(L, -3, f.name, f.getter);
            SetFunction(L, -1, f.name, f.setter);
        }
        // Sets class[".set"] and pops two, which moves the get table and its key to -1 and -2 for
        // the next raw set into the class, now at -3.
        LuaDLL.lua_rawset(L, -5);
        LuaDLL.lua_rawset(L, -3);
        LuaDLL.lua_pop(L, 1);
    }

    // A static library: a plain global table of functions.
    public static void RegisterLib(IntPtr L, string libName, LuaMethod[] regs)
    {
        // An existing global of the same name is replaced.
        LuaDLL.lua_pushstring(L, libName);
        LuaDLL.lua_createtable(L, 0, regs.Length);
        SetFunctions(L, regs);
        LuaDLL.lua_rawset(L, (int)LuaIndexes.LUA_GLOBALSINDEX);
    }

    private static void SetFunctions(IntPtr L, LuaMethod[] regs)
    {
        foreach (LuaMethod m in regs)
        {
            SetFunction(L, -1, m.name, m.func);
        }
    }

    /// <summary>
    /// table is the target's index before the two pushes and must be negative, since it is shifted
    /// by -2 to allow for them.
    /// </summary>
    private static void SetFunction(IntPtr L, int table, string name, LuaCSFunction f)
    {
        if (f != null)
        {
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_pushstdcallcfunction(L, f);
            LuaDLL.lua_rawset(L, table - 2);
        }
    }

    #endregion

    #region checks

    /// <summary>
    /// For a method called with ':' the count includes self, so a one-parameter instance method
    /// expects 2.
    /// </summary>
    public static void CheckArgsCount(IntPtr L, int count)
    {
        int n = LuaDLL.lua_gettop(L);
        if (n != count)
        {
            LuaDLL.luaL_error(L, string.Format("no overload for method takes '{0}' arguments", n));
        }
    }

    /// <summary>
    /// types[0] is checked at position begin, types[1] at begin + 1 and so on; the first mismatch
    /// returns false, and values past the last type are not looked at.
    /// </summary>
    public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            if (!CheckType(L, types[i], begin + i))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The tests run in order and the first that applies decides: bool is tested before IsPrimitive
    /// because bool is itself primitive, and the four table value types come before the table rule
    /// that accepts only arrays.
    /// </summary>
    private static bool CheckType(IntPtr L, Type t, int pos)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        if (t == typeof(object))
        {
            // Any value, nil included, matches object; only an absent argument fails.
            return lt != LuaTypes.LUA_TNONE;
        }
        if (t == typeof(LuaTable) || IsTableValue(t))
        {
            return lt == LuaTypes.LUA_TTABLE;
        }
        if (t == typeof(string))
        {
            // nil stands for a null string.
            return lt == LuaTypes.LUA_TSTRING || lt == LuaTypes.LUA_TNIL;
        }
        if (t == typeof(bool))
        {
            return lt == LuaTypes.LUA_TBOOLEAN;
        }
        if (t.IsPrimitive)
        {
            return lt == LuaTypes.LUA_TNUMBER;
        }
        // An enum also matches a number; any other value for an enum falls through to the object
        // test at the end.
        if (t.IsEnum && lt == LuaTypes.LUA_TNUMBER)
        {
            return true;
        }
        if (lt == LuaTypes.LUA_TFUNCTION)
        {
            return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
        }
        if (lt == LuaTypes.LUA_TTABLE)
        {
            return t.IsArray;
        }
        if (lt == LuaTypes.LUA_TNIL)
        {
            // nil matches only reference types, so a struct or Nullable parameter rejects it.
            return !t.IsValueType;
        }
        object o = GetLuaObject(L, pos);
        return o != null && t.IsInstanceOfType(o);
    }

    private static bool IsTableValue(Type t)
    {
        return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color);
    }

    private static void ArgError(IntPtr L, int pos, string expected)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        object o = GetLuaObject(L, pos);
        // Example: when no C# object is found for a table argument, LUA_TTABLE loses its
        // five-character prefix and is lowered to "table".
        string got = o != null ? o.GetType().Name : lt.ToString().Substring(5).ToLower();
        LuaDLL.luaL_error(L, string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, got));
    }

    #endregion

    #region readers

    public static object GetLuaObject(IntPtr L, int pos)
    {
        return ObjectTranslator.translator.GetObject(L, pos);
    }

    // Any Lua value as a C# object.
    public static object GetVarObject(IntPtr L, int pos)
    {
        switch (LuaDLL.lua_type(L, pos))
        {
            case LuaTypes.LUA_TNUMBER:
                return LuaDLL.lua_tonumber(L, pos);
            case LuaTypes.LUA_TSTRING:
                return LuaDLL.lua_tostring(L, pos);
            case LuaTypes.LUA_TBOOLEAN:
                return LuaDLL.lua_toboolean(L, pos);
            case LuaTypes.LUA_TTABLE:
                return ObjectTranslator.translator.getTable(L, pos);
            case LuaTypes.LUA_TFUNCTION:
                return ToLuaFunction(L, pos);
            case LuaTypes.LUA_TUSERDATA:
                return GetLuaObject(L, pos);
            // Light userdata comes back as its raw IntPtr; nil, none and any other type give null.
            case LuaTypes.LUA_TLIGHTUSERDATA:
                return LuaDLL.lua_touserdata(L, pos);
            default:
                return null;
        }
    }

    public static object[] GetParamsObject(IntPtr L, int start, int count)
    {
        // A negative count gives an empty array; e.g. start 2 and count 3 read positions 2, 3 and
        // 4.
        object[] list = new object[Math.Max(count, 0)];
        for (int i = 0; i < list.Length; i++)
        {
            list[i] = GetVarObject(L, start + i);
        }
        return list;
    }

    public static string GetLuaString(IntPtr L, int pos)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        if (lt == LuaTypes.LUA_TSTRING || lt == LuaTypes.LUA_TNUMBER)
        {
            // A copy, so that a number argument stays a number on the stack.
            LuaDLL.lua_pushvalue(L, pos);
            string s = LuaDLL.lua_tostring(L, -1);
            LuaDLL.lua_pop(L, 1);
            return s;
        }
        if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
        {
            return null;
        }
        // Userdata is turned into text with ToString; a value the translator maps to no object
        // raises an argument error.
        object o = GetLuaObject(L, pos);
        if (o == null)
        {
            ArgError(L, pos, "string");
        }
        return o.ToString();
    }

    public static string GetString(IntPtr L, int pos)
    {
        return GetLuaString(L, pos);
    }

    public static double GetNumber(IntPtr L, int pos)
    {
        int isnum;
        // lua_tonumberx also accepts a string that reads as a number, so "12" gives 12; an enum
        // object gives its underlying value.
        double d = LuaDLL.lua_tonumberx(L, pos, out isnum);
        if (isnum == 0)
        {
            object o = GetLuaObject(L, pos);
            if (o is Enum)
            {
                return Convert.ToDouble(o);
            }
            ArgError(L, pos, "number");
        }
        return d;
    }

    public static bool GetBoolean(IntPtr L, int pos)
    {
        // There is no truthiness here: nil or 0 is an error, not false.
        if (LuaDLL.lua_type(L, pos) != LuaTypes.LUA_TBOOLEAN)
        {
            ArgError(L, pos, "boolean");
        }
        return LuaDLL.lua_toboolean(L, pos);
    }

    // A userdata object, a Lua value of type t, or a Lua function turned into a delegate of type t.
    public static object GetNetObject(IntPtr L, int pos, Type t)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        // nil for a value type does not return here; it reaches the type test below and raises an
        // argument error.
        if ((lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE) && !t.IsValueType)
        {
            return null;
        }
        if (lt == LuaTypes.LUA_TFUNCTION && typeof(Delegate).IsAssignableFrom(t))
        {
            return ToDelegate(ToLuaFunction(L, pos), t);
        }
        // The value must already be of type t: a Lua number comes back as a double, so for t of
        // int the test fails and raises an error.
        object o = lt == LuaTypes.LUA_TUSERDATA ? GetLuaObject(L, pos) : GetVarObject(L, pos);
        if (o == null || !t.IsInstanceOfType(o))
        {
            ArgError(L, pos, t.Name);
        }
        return o;
    }

    public static T GetNetObject<T>(IntPtr L, int pos)
    {
        return (T)GetNetObject(L, pos, typeof(T));
    }

    // Null for nil and for a destroyed object.
    public static UnityEngine.Object GetUnityObject(IntPtr L, int pos, Type t)
    {
        // The comparison uses UnityEngine.Object's == operator, which is true for a destroyed
        // object, so such an object comes back as a real null.
        UnityEngine.Object o = (UnityEngine.Object)GetNetObject(L, pos, t);
        return o == null ? null : o;
    }

    public static object GetNetObjectSelf(IntPtr L, int pos, string typeName)
    {
        object o = GetLuaObject(L, pos);
        if (o == null)
        {
            // The hint names ':' because a call with '.' leaves out self, so position 1 then holds
            // the first real argument or nothing.
            LuaDLL.luaL_error(L, string.Format("expected a {0} object as self (call methods with ':')", typeName));
        }
        return o;
    }

    public static object GetUnityObjectSelf(IntPtr L, int pos, string typeName)
    {
        object o = GetNetObjectSelf(L, pos, typeName);
        // The cast needs o to be a UnityEngine.Object, so only engine object types may be read
        // this way; the == then catches a destroyed object.
        if ((UnityEngine.Object)o == null)
        {
            LuaDLL.luaL_error(L, string.Format("the {0} object has been destroyed", typeName));
        }
        return o;
    }

    public static Type GetTypeObject(IntPtr L, int pos)
    {
        return (Type)GetNetObject(L, pos, typeof(Type));
    }

    public static LuaFunction GetLuaFunction(IntPtr L, int pos)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
        {
            return null;
        }
        if (lt != LuaTypes.LUA_TFUNCTION)
        {
            ArgError(L, pos, "function");
        }
        return ToLuaFunction(L, pos);
    }

    public static LuaFunction ToLuaFunction(IntPtr L, int pos)
    {
        // luaL_ref pops the copy and stores it in the registry, so the value at pos stays in place
        // and the LuaFunction holds the reference.
        LuaDLL.lua_pushvalue(L, pos);
        return new LuaFunction(LuaDLL.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), ObjectTranslator.translator.interpreter);
    }

    public static LuaTable GetLuaTable(IntPtr L, int pos)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
        {
            return null;
        }
        if (lt != LuaTypes.LUA_TTABLE)
        {
            ArgError(L, pos, "table");
        }
        return ObjectTranslator.translator.getTable(L, pos);
    }

    public static Vector2 GetVector2(IntPtr L, int pos)
    {
        int t = TableArg(L, pos, "Vector2");
        return new Vector2(Field(L, t, "x", 0), Field(L, t, "y", 0));
    }

    public static Vector3 GetVector3(IntPtr L, int pos)
    {
        int t = TableArg(L, pos, "Vector3");
        return new Vector3(Field(L, t, "x", 0), Field(L, t, "y", 0), Field(L, t, "z", 0));
    }

    public static Quaternion GetQuaternion(IntPtr L, int pos)
    {
        int t = TableArg(L, pos, "Quaternion");
        // Missing or non-number fields read as 0, except w, which reads as 1, so an empty table
        // gives the identity rotation (0, 0, 0, 1).
        return new Quaternion(Field(L, t, "x", 0), Field(L, t, "y", 0), Field(L, t, "z", 0), Field(L, t, "w", 1));
    }

    public static Color GetColor(IntPtr L, int pos)
    {
        int t = TableArg(L, pos, "Color");
        // Alpha defaults to 1, so {r=1} gives opaque red (1, 0, 0, 1).
        return new Color(Field(L, t, "r", 0), Field(L, t, "g", 0), Field(L, t, "b", 0), Field(L, t, "a", 1));
    }

    private static int TableArg(IntPtr L, int pos, string expected)
    {
        if (LuaDLL.lua_type(L, pos) != LuaTypes.LUA_TTABLE)
        {
            ArgError(L, pos, expected);
        }
        // An absolute index is returned because Field pushes values, which would make a negative
        // index point at the wrong slot.
        return LuaDLL.lua_absindex(L, pos);
    }

    // table[key] read raw, or def when it is not a number.
    private static float Field(IntPtr L, int table, string key, float def)
    {
        LuaDLL.lua_pushstring(L, key);
        // A raw read skips any metatable, so a field supplied only through __index reads as the
        // default.
        LuaDLL.lua_rawget(L, table);
        int isnum;
        double d = LuaDLL.lua_tonumberx(L, -1, out isnum);
        LuaDLL.lua_pop(L, 1);
        return isnum != 0 ? (float)d : def;
    }

    // An array from a Lua table (t[1] .. t[#t]) or from a userdata array; a Lua string gives its
    // bytes as byte[].
    public static T[] GetArrayNumber<T>(IntPtr L, int pos)
    {
        if (typeof(T) == typeof(byte) && LuaDLL.lua_type(L, pos) == LuaTypes.LUA_TSTRING)
        {
            return (T[])(object)LuaDLL.lua_tobytes(L, pos);
        }
        return GetArray<T>(L, pos, typeof(T).Name + "[]", delegate (int i)
        {
            // Each element goes through GetNumber and Convert.ChangeType, which rounds to the
            // nearest integer with ties to even: 2.7 gives 3, 2.5 gives 2.
            return (T)Convert.ChangeType(GetNumber(L, i), typeof(T));
        });
    }

    public static T[] GetArrayObject<T>(IntPtr L, int pos)
    {
        return GetArray<T>(L, pos, typeof(T).Name + "[]", delegate (int i)
        {
            return (T)GetNetObject(L, i, typeof(T));
        });
    }

    public static string[] GetArrayString(IntPtr L, int pos)
    {
        return GetArray<string>(L, pos, "string[]", delegate (int i)
        {
            return GetLuaString(L, i);
        });
    }

    private static T[] GetArray<T>(IntPtr L, int pos, string expected, Func<int, T> read)
    {
        LuaTypes lt = LuaDLL.lua_type(L, pos);
        if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE)
        {
            return null;
        }
        if (lt == LuaTypes.LUA_TTABLE)
        {
            int t = LuaDLL.lua_absindex(L, pos);
            // The length is the table's raw length, so t[1] to t[#t] are read and keys such as n
            // or 0 are ignored.
            T[] array = new T[(int)LuaDLL.lua_rawlen(L, t)];
            for (int i = 0; i < array.Length; i++)
            {
                LuaDLL.lua_rawgeti(L, t, i + 1);
                // The element is pushed, read at its absolute top index and popped, so read must
                // leave the stack as it found it.
                array[i] = read(LuaDLL.lua_gettop(L));
                LuaDLL.lua_pop(L, 1);
            }
            return array;
        }
        // Otherwise only a userdata holding an array of that element type is accepted; anything
        // else raises an argument error naming the array type, e.g. "Int32[]".
        T[] o = GetLuaObject(L, pos) as T[];
        if (o == null)
        {
            ArgError(L, pos, expected);
        }
        return o;
    }

    // A delegate of type t that calls the Lua function; a result converts to t's return type.
    private static Delegate ToDelegate(LuaFunction func, Type t)
    {
        // Each parameter is boxed into an object[] passed to func.Call; e.g. for Action<int,
        // string> the body is func.Call(new object[] { (object)a, (object)b }).
        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterExpression[] ps = Array.ConvertAll(invoke.GetParameters(), p => Expression.Parameter(p.ParameterType, p.Name));
        Expression call = Expression.Call(Expression.Constant(func), typeof(LuaFunction).GetMethod("Call"),
            Expression.NewArrayInit(typeof(object), Array.ConvertAll(ps, p => (Expression)Expression.Convert(p, typeof(object)))));
        if (invoke.ReturnType != typeof(void))
        {
            call = Expression.Convert(Expression.Call(typeof(LuaScriptMgr).GetMethod("FirstResult", BindingFlags.NonPublic | BindingFlags.Static),
                call, Expression.Constant(invoke.ReturnType)), invoke.ReturnType);
        }
        // Each call compiles a new delegate, so two conversions of the same Lua function give
        // delegates that are not equal.
        return Expression.Lambda(t, call, ps).Compile();
    }

    private static object FirstResult(object[] results, Type t)
    {
        // Only the first Lua result is used; no result or nil gives the type's default, so 0 for
        // int and false for bool.
        object r = results != null && results.Length > 0 ? results[0] : null;
        if (r == null)
        {
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
        // Primitive targets are converted, so a Lua 3.0 becomes int 3; other targets get the
        // object as is and rely on the cast that follows the call.
        return r is IConvertible && t.IsPrimitive ? Convert.ChangeType(r, t) : r;
    }

    #endregion

    #region writers

    public static void Push(IntPtr L, object o)
    {
        PushVarObject(L, o);
    }

    // Without it a UnityEngine.Object would pick Push(bool) through its implicit bool conversion
    // (generic, so that Push(L, null) still means Push(object)).
    public static void Push<T>(IntPtr L, T o) where T : UnityEngine.Object
    {
        PushVarObject(L, o);
    }

    public static void Push(IntPtr L, string s)
    {
        // Each single push first makes sure the Lua stack has free slots.
        LuaDLL.lua_checkstack(L, 2);
        LuaDLL.lua_pushstring(L, s);
    }

    public static void Push(IntPtr L, bool b)
    {
        LuaDLL.lua_checkstack(L, 2);
        LuaDLL.lua_pushboolean(L, b);
    }

    public static void Push(IntPtr L, int n)
    {
        LuaDLL.lua_checkstack(L, 2);
        LuaDLL.lua_pushinteger(L, n);
    }

    public static void Push(IntPtr L, long n)
    {
        LuaDLL.lua_checkstack(L, 2);
        LuaDLL.lua_pushinteger(L, n);
    }

    public static void Push(IntPtr L, ulong n)
    {
        LuaDLL.lua_checkstack(L, 2);
        // A ulong goes through a double, so values above 2^53 may not reach Lua exactly.
        PushNumber(L, n);
    }

    public static void Push(IntPtr L, float n)
    {
        LuaDLL.lua_checkstack(L, 2);
        PushNumber(L, n);
    }

    public static void Push(IntPtr L, double n)
    {
        LuaDLL.lua_checkstack(L, 2);
        PushNumber(L, n);
    }

    // Whole numbers go to Lua 5.4 as integers, so that they print as Lua 5.1 printed them ("3").
    private static void PushNumber(IntPtr L, double d)
    {
        // Below 2^53 every whole double is exact and fits in a long: 3.0 goes as integer 3, while
        // 2.5 and 1e20 go as floats, and NaN or infinity fail the test and go as floats too.
        if (d == Math.Floor(d) && Math.Abs(d) < 9007199254740992.0)
        {
            LuaDLL.lua_pushinteger(L, (long)d);
        }
        else
        {
            LuaDLL.lua_pushnumber(L, d);
        }
    }

    public static void Push(IntPtr L, IntPtr p)
    {
        LuaDLL.lua_checkstack(L, 2);
        LuaDLL.lua_pushlightuserdata(L, p);
    }

    public static void Push(IntPtr L, Vector2 v)
    {
        // A new table is made on each push, so changing it in Lua does not change the C# value.
        PushFields(L, "x", v.x, "y", v.y);
    }

    public static void Push(IntPtr L, Vector3 v)
    {
        PushFields(L, "x", v.x, "y", v.y, "z", v.z);
    }

    public static void Push(IntPtr L, Quaternion q)
    {
        PushFields(L, "x", q.x, "y", q.y, "z", q.z, "w", q.w);
    }

    public static void Push(IntPtr L, Color c)
    {
        PushFields(L, "r", c.r, "g", c.g, "b", c.b, "a", c.a);
    }

    // A new table from name/number pairs.
    private static void PushFields(IntPtr L, params object[] pairs)
    {
        LuaDLL.lua_checkstack(L, 3);
        LuaDLL.lua_createtable(L, 0, pairs.Length / 2);
        for (int i = 0; i < pairs.Length; i += 2)
        {
            // Values must be boxed floats, since the unboxing cast throws for a boxed double;
            // whole components such as 1f arrive in Lua as the integer 1.
            PushNumber(L, (float)pairs[i + 1]);
            LuaDLL.lua_setfield(L, -2, (string)pairs[i]);
        }
    }

    public static void PushObject(IntPtr L, object o)
    {
        PushVarObject(L, o);
    }

    public static void PushValue(IntPtr L, object o)
    {
        PushVarObject(L, o);
    }

    public static void PushArray(IntPtr L, Array array)
    {
        PushVarObject(L, array);
    }

    // Any C# value, converted by its run-time type.
    public static void PushVarObject(IntPtr L, object o)
    {
        LuaDLL.lua_checkstack(L, 4);
        // This test runs first so that a destroyed object, which the overloaded == reports as
        // null, becomes nil and not a userdata.
        if (o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null))
        {
            LuaDLL.lua_pushnil(L);
        }
        else if (o is string)
        {
            LuaDLL.lua_pushstring(L, (string)o);
        }
        else if (o is bool)
        {
            LuaDLL.lua_pushboolean(L, (bool)o);
        }
        else if (o is int || o is long || o is short || o is byte || o is sbyte || o is ushort || o is uint)
        {
            // uint fits in a long, so these all become exact Lua integers; ulong and decimal are
            // left to PushNumber since they may not fit.
            LuaDLL.lua_pushinteger(L, Convert.ToInt64(o));
        }
        else if (o is float || o is double || o is ulong || o is decimal)
        {
            PushNumber(L, Convert.ToDouble(o));
        }
        else if (o is IntPtr)
        {
            LuaDLL.lua_pushlightuserdata(L, (IntPtr)o);
        }
        else if (o is LuaBase)
        {
            ((LuaBase)o).PushSelf(L);
        }
        else if (o is Vector2)
        {
            Push(L, (Vector2)o);
        }
        else if (o is Vector3)
        {
            Push(L, (Vector3)o);
        }
        else if (o is Quaternion)
        {
            Push(L, (Quaternion)o);
        }
        else if (o is Color)
        {
            Push(L, (Color)o);
        }
        else
        {
            // An enum or a char matches none of the tests above and is handed to the translator as
            // well.
            ObjectTranslator.translator.PushObject(L, o);
        }
    }

    // Replaces the object behind the userdata at pos (a changed struct written back by a setter).
    public static void SetValueObject(IntPtr L, int pos, object o)
    {
        // A position that holds no translator object gives -1 and nothing changes; otherwise every
        // Lua reference to that userdata now sees o.
        int id = LuaDLL.luanet_rawnetobj(L, pos);
        if (id != -1)
        {
            ObjectTranslator.translator.objects[id] = o;
        }
    }

    #endregion
}
