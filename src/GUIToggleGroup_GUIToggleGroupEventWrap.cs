/*
 * Makes GUIToggleGroup.GUIToggleGroupEvent available to Lua as "GUIToggleGroupEvent", offering a
 * zero-argument constructor and its type object. Registering UnityEvent<Int32, Boolean> as the
 * base type lets Lua reach the inherited event members through that type's binding.
 */
using System;
using LuaInterface;


public class GUIToggleGroup_GUIToggleGroupEventWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateGUIToggleGroup_GUIToggleGroupEvent),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "GUIToggleGroupEvent", typeof(GUIToggleGroup.GUIToggleGroupEvent), regs, fields, typeof(UnityEngine.Events.UnityEvent<Int32, Boolean>));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGUIToggleGroup_GUIToggleGroupEvent(IntPtr L)
	{
		// New accepts only a call with no arguments; any argument raises an error.
		if (LuaDLL.lua_gettop(L) == 0)
		{
		{
			GUIToggleGroup.GUIToggleGroupEvent obj = new GUIToggleGroup.GUIToggleGroupEvent();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: GUIToggleGroup.GUIToggleGroupEvent.New");
		}

		return 0;
	}

	static Type classType = typeof(GUIToggleGroup.GUIToggleGroupEvent);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
}
