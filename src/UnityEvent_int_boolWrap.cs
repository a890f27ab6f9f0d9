/*
 * Lets Lua scripts drive a UnityEvent<int,bool>. Register installs the static wrappers under the
 * Lua name UnityEvent_int_bool. Each wrapper reads its arguments from the Lua stack, calls the
 * matching UnityEvent method and returns how many results it pushed. For the instance methods,
 * argument 1 is always the event itself.
 */
using System;
using LuaInterface;
using UnityEngine.Events;

public class UnityEvent_int_boolWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry maps a Lua-visible name to its callback, so New is served by the constructor
		// wrapper.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("AddListener", AddListener),
			new LuaMethod("RemoveListener", RemoveListener),
			new LuaMethod("Invoke", Invoke),
			new LuaMethod("New", _CreateUnityEvent_int_bool),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UnityEvent_int_bool", typeof(UnityEvent<int,bool>), regs, fields, typeof(UnityEventBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEvent_int_bool(IntPtr L)
	{
		// Only a call with no arguments is accepted, and anything else raises a Lua error naming
		// the method.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Events.UnityEvent<int,bool>.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddListener(IntPtr L)
	{
		// Exactly two stack slots are expected: the event, then the handler delegate.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEvent<int,bool> obj = (UnityEvent<int,bool>)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Events.UnityEvent<int,bool>");
		UnityAction<int,bool> arg0 = (UnityAction<int,bool>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityAction<int,bool>));
		obj.AddListener(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveListener(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEvent<int,bool> obj = (UnityEvent<int,bool>)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Events.UnityEvent<int,bool>");
		UnityAction<int,bool> arg0 = (UnityAction<int,bool>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityAction<int,bool>));
		obj.RemoveListener(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Invoke(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEvent<int,bool> obj = (UnityEvent<int,bool>)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Events.UnityEvent<int,bool>");
		// The cast truncates a fractional Lua number, so 2.7 reaches listeners as 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.Invoke(arg0,arg1);
		return 0;
	}

	/// <summary>
	/// GetClassType reads this and pushes it to Lua.
	/// </summary>
	static Type classType = typeof(UnityEvent<int,bool>);
}
