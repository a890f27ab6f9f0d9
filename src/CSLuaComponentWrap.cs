/*
 * Exposes CSLuaComponent to Lua by pairing Lua-side names with static callbacks and handing them
 * to LuaScriptMgr.RegisterLib. Each callback receives the Lua state and returns how many values it
 * pushed back. Field getters find the target object in stack slot 1. Setters also take the new
 * value from slot 3. Method callbacks check the argument count, fetch self from slot 1 and forward
 * the remaining slots to the component. The only shared state is the cached class type and the
 * static PreLuaScript.
 */
using System;
using LuaInterface;
using System.Collections.Generic;

public class CSLuaComponentWrap
{
	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(CSLuaComponent);

	/// <summary>
	/// Must run against a live Lua state before scripts use CSLuaComponent; the string passed to
	/// RegisterLib is the name scripts see.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each Lua name maps to one callback below; "New" is the constructor entry and "__eq" is
		// the equality metamethod used when two wrapped objects are compared with == in Lua.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Awake", Awake),
			new LuaMethod("callLuaFunction", callLuaFunction),
			new LuaMethod("OnDisable", OnDisable),
			new LuaMethod("DragReveive", DragReveive),
			new LuaMethod("OnDestroy", OnDestroy),
			new LuaMethod("New", _CreateCSLuaComponent),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
			
		};

		// Each field pairs a getter with a setter; a name missing here cannot be read or assigned
		// from Lua through this library.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("PreLuaScript", get_PreLuaScript, set_PreLuaScript),
			new LuaField("luaScriptName", get_luaScriptName, set_luaScriptName),
			new LuaField("argObjs", get_argObjs, set_argObjs),
			new LuaField("path", get_path, set_path),
			new LuaField("luaScript", get_luaScript, set_luaScript),
			new LuaField("luaTag", get_luaTag, set_luaTag),
			new LuaField("dic", get_dic, set_dic),
			new LuaField("luaComponentObject", get_luaComponentObject, set_luaComponentObject),
			new LuaField("luaFullTypeName", get_luaFullTypeName, set_luaFullTypeName),
			new LuaField("awakeDone", get_awakeDone, set_awakeDone),
		};

		// MonoBehaviour is given as the base type, and CSUIBaseWrap in turn names CSLuaComponent
		// as its own base.
		LuaScriptMgr.RegisterLib(L, "CSLuaComponent", typeof(CSLuaComponent), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Always raises a Lua error, so scripts cannot create instances through New; luaL_error does
	/// not return normally, so the return below is never reached.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCSLuaComponent(IntPtr L)
	{
		LuaDLL.luaL_error(L, "CSLuaComponent class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Pushes one value, the cached Type, so scripts can obtain the C# type of the component.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// PreLuaScript is static, so this getter ignores slot 1 and every instance reads the same
	/// value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PreLuaScript(IntPtr L)
	{
		LuaScriptMgr.Push(L, CSLuaComponent.PreLuaScript);
		return 1;
	}

	/// <summary>
	/// Shared by all instance getters: slot 1 holds the object being indexed. If it does not map to
	/// a CSLuaComponent, the message depends on its Lua type: a table gets "unknown member name",
	/// anything else is reported as indexing nil. luaL_error does not return, so the push below
	/// only runs with a non-null obj.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaScriptName(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaScriptName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaScriptName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.luaScriptName);
		return 1;
	}

	/// <summary>
	/// The list goes out through PushObject, the general object path, and not through a typed Push
	/// overload; dic below is handled the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_argObjs(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name argObjs");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index argObjs on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.argObjs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_path(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name path");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index path on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.path);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaScript(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaScript");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaScript on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.luaScript);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaTag(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaTag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaTag on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.luaTag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dic(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dic on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dic);
		return 1;
	}

	/// <summary>
	/// Although the name suggests an object, this field holds a number, and its setter reads it
	/// with GetNumber.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaComponentObject(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaComponentObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaComponentObject on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.luaComponentObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFullTypeName(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaFullTypeName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaFullTypeName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.luaFullTypeName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_awakeDone(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name awakeDone");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index awakeDone on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.awakeDone);
		return 1;
	}

	/// <summary>
	/// Setters receive the object in slot 1, the key in slot 2 and the new value in slot 3. This
	/// one is static and ignores slot 1, so assigning it through any instance changes the value
	/// every instance sees.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PreLuaScript(IntPtr L)
	{
		CSLuaComponent.PreLuaScript = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	/// <summary>
	/// Runs the same null check as the getters before assigning, so a bad target raises a Lua error
	/// and leaves the field unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaScriptName(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaScriptName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaScriptName on a nil value");
			}
		}

		obj.luaScriptName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	/// <summary>
	/// Replaces the whole list reference with the object read from slot 3, cast to
	/// List&lt;LuaObjArgs&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_argObjs(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name argObjs");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index argObjs on a nil value");
			}
		}

		obj.argObjs = (List<LuaObjArgs>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<LuaObjArgs>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_path(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name path");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index path on a nil value");
			}
		}

		obj.path = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaScript(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaScript");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaScript on a nil value");
			}
		}

		obj.luaScript = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaTag(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaTag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaTag on a nil value");
			}
		}

		obj.luaTag = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dic(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dic on a nil value");
			}
		}

		// Replaces the whole dictionary reference with the object read from slot 3.
		obj.dic = (Dictionary<string, UnityEngine.Object>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<string, UnityEngine.Object>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaComponentObject(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaComponentObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaComponentObject on a nil value");
			}
		}

		// Lua numbers arrive as double and are stored unchanged.
		obj.luaComponentObject = (double)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFullTypeName(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaFullTypeName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaFullTypeName on a nil value");
			}
		}

		obj.luaFullTypeName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_awakeDone(IntPtr L)
	{
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name awakeDone");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index awakeDone on a nil value");
			}
		}

		// Only sets the flag from a Lua boolean; Awake itself is not run by this assignment.
		obj.awakeDone = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Shared by the method callbacks: CheckArgsCount raises a Lua error unless exactly the
	/// expected number of values, self included, was passed. For example, obj:Awake() passes one
	/// value. GetUnityObjectSelf then reads self from slot 1 and is given the type name for its
	/// error message.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Awake(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CSLuaComponent");
		obj.Awake();
		return 0;
	}

	/// <summary>
	/// Expects three values: self and two strings. For example, obj:callLuaFunction("a", "b")
	/// forwards "a" and "b" in that order and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int callLuaFunction(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CSLuaComponent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.callLuaFunction(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDisable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CSLuaComponent");
		obj.OnDisable();
		return 0;
	}

	/// <summary>
	/// Expects self plus a DragItem in slot 2, which is read as a Unity object and cast before
	/// being passed on.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DragReveive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CSLuaComponent");
		DragItem arg0 = (DragItem)LuaScriptMgr.GetUnityObject(L, 2, typeof(DragItem));
		obj.DragReveive(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDestroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CSLuaComponent obj = (CSLuaComponent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CSLuaComponent");
		obj.OnDestroy();
		return 0;
	}

	/// <summary>
	/// Each side is read and cast with as, so any value that is not a UnityEngine.Object becomes
	/// null. The comparison uses UnityEngine.Object's == operator, so a wrapper whose object has
	/// been destroyed compares equal to null, as Unity defines it. Pushes one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
