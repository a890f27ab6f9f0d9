/*
 * Exposes the GUIToggleGroup component to Lua scripts by registering a library of static callbacks
 * under the name "GUIToggleGroup". Each callback reads its arguments from the Lua stack (the
 * object in slot 1), calls the matching member on the C# object, pushes any result and returns how
 * many values it pushed. Property getters and setters are bound as fields, methods are bound as
 * functions, and Register must run against a Lua state before scripts can use any of them.
 */
using System;
using LuaInterface;


public class GUIToggleGroupWrap
{
	public static void Register(IntPtr L)
	{
		// Method table: each name is what Lua scripts call, paired with the static callback below
		// that handles it.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("NotifyToggleOn", NotifyToggleOn),
			new LuaMethod("NotifyToggleOff", NotifyToggleOff),
			new LuaMethod("UnregisterToggle", UnregisterToggle),
			new LuaMethod("RegisterToggle", RegisterToggle),
			new LuaMethod("AnyTogglesOn", AnyTogglesOn),
			new LuaMethod("ActiveToggles", ActiveToggles),
			new LuaMethod("SetToggleIsOnByIndex", SetToggleIsOnByIndex),
			new LuaMethod("SetToggleIsOnByIndexCall", SetToggleIsOnByIndexCall),
			new LuaMethod("SetAllTogglesOff", SetAllTogglesOff),
			new LuaMethod("GetToggleGroup", GetToggleGroup),
			new LuaMethod("New", _CreateGUIToggleGroup),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Properties exposed to Lua, each bound to one getter and one setter callback.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("onValueChanged", get_onValueChanged, set_onValueChanged),
			new LuaField("allowSwitchOff", get_allowSwitchOff, set_allowSwitchOff),
			new LuaField("choiceType", get_choiceType, set_choiceType),
		};

		// Passing UIBehaviour as the base type lets lookups that miss here fall through to that
		// type's registered members.
		LuaScriptMgr.RegisterLib(L, "GUIToggleGroup", typeof(GUIToggleGroup), regs, fields, typeof(UnityEngine.EventSystems.UIBehaviour));
	}

	/// <summary>
	/// Bound as "New", so calling GUIToggleGroup.New from Lua always raises an error; instances
	/// come from existing objects instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGUIToggleGroup(IntPtr L)
	{
		LuaDLL.luaL_error(L, "GUIToggleGroup class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Cached once and returned by GetClassType on every call.
	/// </summary>
	static Type classType = typeof(GUIToggleGroup);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// If slot 1 is not a GUIToggleGroup, the error text tells apart a Lua table (a member name it
	/// does not know) from anything else (indexing nil). The same check opens every getter and
	/// setter below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onValueChanged(IntPtr L)
	{
		GUIToggleGroup obj = (GUIToggleGroup)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onValueChanged");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onValueChanged on a nil value");
			}
		}

		// Pushed as an object reference, so Lua holds the event instance itself and can add
		// listeners to it.
		LuaScriptMgr.PushObject(L, obj.onValueChanged);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_allowSwitchOff(IntPtr L)
	{
		GUIToggleGroup obj = (GUIToggleGroup)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name allowSwitchOff");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index allowSwitchOff on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.allowSwitchOff);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_choiceType(IntPtr L)
	{
		GUIToggleGroup obj = (GUIToggleGroup)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name choiceType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index choiceType on a nil value");
			}
		}

		// Boxing to Enum selects the Push overload for enum values rather than the one for plain
		// numbers.
		LuaScriptMgr.Push(L, (Enum)obj.choiceType);
		return 1;
	}

	/// <summary>
	/// Setters receive the object in slot 1 and the new value in slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onValueChanged(IntPtr L)
	{
		GUIToggleGroup obj = (GUIToggleGroup)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onValueChanged");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onValueChanged on a nil value");
			}
		}

		obj.onValueChanged = (GUIToggleGroup.GUIToggleGroupEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(GUIToggleGroup.GUIToggleGroupEvent));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_allowSwitchOff(IntPtr L)
	{
		GUIToggleGroup obj = (GUIToggleGroup)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name allowSwitchOff");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index allowSwitchOff on a nil value");
			}
		}

		obj.allowSwitchOff = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_choiceType(IntPtr L)
	{
		GUIToggleGroup obj = (GUIToggleGroup)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name choiceType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index choiceType on a nil value");
			}
		}

		// A Lua number such as 1 becomes the enum value whose underlying number is 1; a number
		// with no named member is not rejected here.
		obj.choiceType = (GUIToggleGroup.ChoiceType)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// The count of 3 includes the object itself, so a Lua call written as
	/// group:NotifyToggleOn(toggle, true) fills exactly slots 1 to 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NotifyToggleOn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		GUIToggle arg0 = (GUIToggle)LuaScriptMgr.GetUnityObject(L, 2, typeof(GUIToggle));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.NotifyToggleOn(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NotifyToggleOff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		GUIToggle arg0 = (GUIToggle)LuaScriptMgr.GetUnityObject(L, 2, typeof(GUIToggle));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.NotifyToggleOff(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnregisterToggle(IntPtr L)
	{
		// Two slots: the group and the toggle to remove from it.
		LuaScriptMgr.CheckArgsCount(L, 2);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		GUIToggle arg0 = (GUIToggle)LuaScriptMgr.GetUnityObject(L, 2, typeof(GUIToggle));
		obj.UnregisterToggle(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterToggle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		GUIToggle arg0 = (GUIToggle)LuaScriptMgr.GetUnityObject(L, 2, typeof(GUIToggle));
		obj.RegisterToggle(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only the group and pushes one boolean back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AnyTogglesOn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		Boolean o = obj.AnyTogglesOn();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActiveToggles(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		System.Collections.Generic.IEnumerable < GUIToggle> o = obj.ActiveToggles();
		// The sequence goes to Lua as one object and is not turned into a Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetToggleIsOnByIndex(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		// The Lua number is cast to Int32, so a value such as 2.7 arrives as 2.
		Int32 arg0 = (Int32)LuaScriptMgr.GetNumber(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.SetToggleIsOnByIndex(arg0,arg1);
		return 0;
	}

	/// <summary>
	/// Same stack layout as SetToggleIsOnByIndex; only the C# method called differs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetToggleIsOnByIndexCall(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		Int32 arg0 = (Int32)LuaScriptMgr.GetNumber(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.SetToggleIsOnByIndexCall(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAllTogglesOff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		obj.SetAllTogglesOff();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetToggleGroup(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		var obj = (GUIToggleGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIToggleGroup");
		GUIToggle[] o = obj.GetToggleGroup();
		// Unlike ActiveToggles, the array is pushed with PushArray, which handles it as an array
		// rather than as a single opaque object.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	/// <summary>
	/// Bound as the __eq metamethod, so Lua's == on two wrapped objects runs this instead of
	/// comparing references.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not UnityEngine.Object become null here, so two such values compare
		// equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's own ==, under which a destroyed object counts as equal to
		// null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
