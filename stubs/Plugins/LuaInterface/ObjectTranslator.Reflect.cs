// Stand-in for the wraps that uLua ships for engine and library types (plug-in stand-in; see
// README): a type that no *Wrap.cs registers gets a reflected class table, made the first time an
// object of it reaches Lua or a wrap names it as its base. Its public fields, properties and
// methods (inherited ones included) are found by name; a method picks the overload whose
// parameters fit the Lua arguments (called with ':' it may be an instance method, else a static
// one). A delegate object can be called like a function. The class of the type's base type is its
// `.base`.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LuaInterface
{
    public partial class ObjectTranslator
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        readonly List<Type> reflected = new List<Type>();

        // Leaves the class table of t on the stack.
        void ReflectedClass(IntPtr L, Type t)
        {
            ClassTable(L, t.FullName, t);
            LuaDLL.lua_pushinteger(L, reflected.Count);
            RawSetField(L, ".typeid");
            reflected.Add(t);
            PushFunction(L, ".reflect", ReflectGet);
            PushFunction(L, ".reflectset", ReflectSet);
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                PushFunction(L, "__call", CallDelegate);
            }
            if (t.BaseType != null)
            {
                LuaDLL.lua_getref(L, MetaRef(L, t.BaseType));
                RawSetField(L, ".base");
            }
        }

        Type ReflectedType(IntPtr L, int classTable)
        {
            LuaDLL.lua_pushstring(L, ".typeid");
            LuaDLL.lua_rawget(L, classTable);
            Type t = reflected[(int)LuaDLL.lua_tonumber(L, -1)];
            LuaDLL.lua_pop(L, 1);
            return t;
        }

        // The object behind the userdata at pos (null for a class table); a destroyed one is an error.
        object Target(IntPtr L, int pos, Type t)
        {
            object o = GetObject(L, pos);
            if (o is UnityEngine.Object && (UnityEngine.Object)o == null)
            {
                LuaDLL.luaL_error(L, string.Format("the {0} object has been destroyed", t.Name));
            }
            return o;
        }

        // (class, object or class, key) -> found, value. Methods are cached in the class table.
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int ReflectGet(IntPtr L)
        {
            Type t = ReflectedType(L, 1);
            MemberInfo[] ms = LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TSTRING ? t.GetMember(LuaDLL.lua_tostring(L, 3), Members) : new MemberInfo[0];
            object target = ms.Length > 0 && !(ms[0] is MethodInfo) ? Target(L, 2, t) : null;
            FieldInfo f = ms.Length > 0 ? ms[0] as FieldInfo : null;
            PropertyInfo p = ms.Length > 0 ? ms[0] as PropertyInfo : null;
            if (f != null && (f.IsStatic || target != null))
            {
                LuaDLL.lua_pushboolean(L, true);
                LuaScriptMgr.PushVarObject(L, f.GetValue(target));
            }
            else if (p != null && p.CanRead && p.GetIndexParameters().Length == 0 && (p.GetMethod.IsStatic || target != null))
            {
                LuaDLL.lua_pushboolean(L, true);
                LuaScriptMgr.PushVarObject(L, p.GetValue(target));
            }
            else if (ms.Length > 0 && ms[0] is MethodInfo)
            {
                LuaDLL.lua_pushboolean(L, true);
                LuaDLL.lua_pushvalue(L, 3);
                LuaDLL.lua_pushinteger(L, reflected.IndexOf(t));
                LuaDLL.lua_pushvalue(L, 3);
                LuaDLL.lua_pushstdcallcfunction(L, CallMethod, 2);
                LuaDLL.lua_pushvalue(L, -1);
                LuaDLL.lua_rotate(L, -3, 1);
                LuaDLL.lua_rawset(L, 1);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, false);
                return 1;
            }
            return 2;
        }

        // (class, object or class, key, value) -> whether the class has that field or property.
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int ReflectSet(IntPtr L)
        {
            Type t = ReflectedType(L, 1);
            MemberInfo[] ms = LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TSTRING ? t.GetMember(LuaDLL.lua_tostring(L, 3), Members) : new MemberInfo[0];
            FieldInfo f = ms.Length > 0 ? ms[0] as FieldInfo : null;
            PropertyInfo p = ms.Length > 0 ? ms[0] as PropertyInfo : null;
            bool writable = f != null ? !f.IsInitOnly && !f.IsLiteral : p != null && p.CanWrite && p.GetIndexParameters().Length == 0;
            if ((f != null || p != null) && !writable)
            {
                LuaDLL.luaL_error(L, string.Format("{0}.{1} is read-only", t.Name, ms[0].Name));
            }
            object target = writable ? Target(L, 2, t) : null;
            if (!writable || (!(f != null ? f.IsStatic : p.SetMethod.IsStatic) && target == null))
            {
                LuaDLL.lua_pushboolean(L, false);
                return 1;
            }
            Type vt = f != null ? f.FieldType : p.PropertyType;
            if (!LuaScriptMgr.CheckTypes(L, 4, vt))
            {
                LuaDLL.luaL_error(L, string.Format("bad value for {0}.{1} ({2} expected)", t.Name, ms[0].Name, vt.Name));
            }
            if (f != null)
            {
                f.SetValue(target, Arg(L, 4, vt));
            }
            else
            {
                p.SetValue(target, Arg(L, 4, vt));
            }
            LuaDLL.lua_pushboolean(L, true);
            return 1;
        }

        // A reflected method: upvalues are the type id and the method name.
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int CallMethod(IntPtr L)
        {
            Type t = reflected[(int)LuaDLL.lua_tonumber(L, (int)LuaIndexes.LUA_REGISTRYINDEX - 1)];
            string name = LuaDLL.lua_tostring(L, (int)LuaIndexes.LUA_REGISTRYINDEX - 2);
            int n = LuaDLL.lua_gettop(L);
            object self = GetObject(L, 1);
            bool hasSelf = self != null && t.IsInstanceOfType(self);
            MethodInfo best = null;
            int bestScore = -1, bestFirst = 1;
            foreach (MemberInfo member in t.GetMember(name, MemberTypes.Method, Members))
            {
                MethodInfo m = (MethodInfo)member;
                int first = m.IsStatic ? 1 : 2;
                int score = m.IsGenericMethodDefinition || (!m.IsStatic && !hasSelf) ? -1 : Fit(L, m.GetParameters(), first, n);
                if (score > bestScore)
                {
                    best = m;
                    bestScore = score;
                    bestFirst = first;
                }
            }
            if (best == null)
            {
                LuaDLL.luaL_error(L, string.Format("no overload of {0}.{1} fits these {2} arguments", t.Name, name, n));
            }
            if (!best.IsStatic)
            {
                Target(L, 1, t);
            }
            object r = best.Invoke(best.IsStatic ? null : self, BindingFlags.DoNotWrapExceptions, null, Args(L, best.GetParameters(), bestFirst, n), null);
            if (best.ReturnType == typeof(void))
            {
                return 0;
            }
            LuaScriptMgr.PushVarObject(L, r);
            return 1;
        }

        // Calling a delegate object from Lua: delegate(args...).
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        int CallDelegate(IntPtr L)
        {
            Delegate d = GetObject(L, 1) as Delegate;
            if (d == null)
            {
                LuaDLL.luaL_error(L, "attempt to call a delegate class");
            }
            MethodInfo invoke = d.GetType().GetMethod("Invoke");
            ParameterInfo[] ps = invoke.GetParameters();
            int n = LuaDLL.lua_gettop(L);
            if (Fit(L, ps, 2, n) < 0)
            {
                LuaDLL.luaL_error(L, string.Format("{0} takes {1} arguments of types that do not fit", d.GetType().Name, ps.Length));
            }
            object r = invoke.Invoke(d, BindingFlags.DoNotWrapExceptions, null, Args(L, ps, 2, n), null);
            if (invoke.ReturnType == typeof(void))
            {
                return 0;
            }
            LuaScriptMgr.PushVarObject(L, r);
            return 1;
        }

        // -1 when the Lua arguments first..n do not fit the parameters (missing ones must be
        // optional), else a score: 2 for each argument whose parameter is not `object`.
        static int Fit(IntPtr L, ParameterInfo[] ps, int first, int n)
        {
            int count = n - first + 1;
            if (count > ps.Length || (count < ps.Length && !ps[Math.Max(count, 0)].IsOptional))
            {
                return -1;
            }
            int score = 0;
            for (int i = 0; i < count; i++)
            {
                Type pt = ps[i].ParameterType;
                if (pt.IsByRef || !LuaScriptMgr.CheckTypes(L, first + i, pt))
                {
                    return -1;
                }
                score += pt == typeof(object) ? 1 : 2;
            }
            return score;
        }

        static object[] Args(IntPtr L, ParameterInfo[] ps, int first, int n)
        {
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                args[i] = first + i <= n ? Arg(L, first + i, ps[i].ParameterType) : ps[i].DefaultValue;
            }
            return args;
        }

        // The Lua value at pos as a value of type t (CheckTypes said it fits).
        static object Arg(IntPtr L, int pos, Type t)
        {
            LuaTypes lt = LuaDLL.lua_type(L, pos);
            if (t == typeof(object))
            {
                return LuaScriptMgr.GetVarObject(L, pos);
            }
            if (t == typeof(UnityEngine.Vector2))
            {
                return LuaScriptMgr.GetVector2(L, pos);
            }
            if (t == typeof(UnityEngine.Vector3))
            {
                return LuaScriptMgr.GetVector3(L, pos);
            }
            if (t == typeof(UnityEngine.Quaternion))
            {
                return LuaScriptMgr.GetQuaternion(L, pos);
            }
            if (t == typeof(UnityEngine.Color))
            {
                return LuaScriptMgr.GetColor(L, pos);
            }
            if (t == typeof(string))
            {
                return LuaScriptMgr.GetLuaString(L, pos);
            }
            if (t == typeof(bool))
            {
                return LuaDLL.lua_toboolean(L, pos);
            }
            if (lt == LuaTypes.LUA_TNUMBER && (t.IsPrimitive || t.IsEnum))
            {
                double d = LuaDLL.lua_tonumber(L, pos);
                return t.IsEnum ? Enum.ToObject(t, (long)d) : Convert.ChangeType(d, t);
            }
            if (lt == LuaTypes.LUA_TTABLE && t.IsArray)
            {
                int table = LuaDLL.lua_absindex(L, pos);
                Array a = Array.CreateInstance(t.GetElementType(), (int)LuaDLL.lua_rawlen(L, table));
                for (int i = 0; i < a.Length; i++)
                {
                    LuaDLL.lua_rawgeti(L, table, i + 1);
                    a.SetValue(Arg(L, LuaDLL.lua_gettop(L), t.GetElementType()), i);
                    LuaDLL.lua_pop(L, 1);
                }
                return a;
            }
            if (t == typeof(LuaTable))
            {
                return LuaScriptMgr.GetLuaTable(L, pos);
            }
            return t == typeof(LuaFunction) ? LuaScriptMgr.GetLuaFunction(L, pos) : LuaScriptMgr.GetNetObject(L, pos, t);
        }
    }
}
