/*
 * Gives Lua a LuaCS library: cmd passes one string to the static LuaCS.cmd and returns its string
 * reply to the script, and New creates a plain LuaCS instance.
 */
using System;
using LuaInterface;

public class LuaCSWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("cmd", cmd),
			new LuaMethod("New", _CreateLuaCS),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "LuaCS", typeof(LuaCS), methods, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaCS(IntPtr L)
	{
		// New accepts only zero arguments; LuaCS.New(1) raises an error instead.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			LuaCS obj = new LuaCS();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaCS.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int cmd(IntPtr L)
	{
		// cmd is static and expects exactly one argument, so call it as LuaCS.cmd(s); the colon
		// form LuaCS:cmd(s) also passes the table and fails this count.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = LuaCS.cmd(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(LuaCS);
}
