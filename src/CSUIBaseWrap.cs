/*
 * Registers CSUIBase with Lua in the same way, but with no fields of its own and only New,
 * GetClassType and __eq. Because CSLuaComponent is named as its base type, CSUIBase objects get
 * the component's fields and methods from that registration.
 */
using System;
using LuaInterface;

public class CSUIBaseWrap
{
	static Type classType = typeof(CSUIBase);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateCSUIBase),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "CSUIBase", typeof(CSUIBase), regs, fields, typeof(CSLuaComponent));
	}

	/// <summary>
	/// As with CSLuaComponent, New always raises a Lua error, so no instance can be created from
	/// Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCSUIBase(IntPtr L)
	{
		LuaDLL.luaL_error(L, "CSUIBase class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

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
