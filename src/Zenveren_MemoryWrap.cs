/*
 * Exposes the static memory queries of Zenveren_Memory to Lua scripts as a library table named
 * Zenveren_Memory, along with a zero-argument constructor and a type getter. Register must run
 * before scripts use these names. Each callback checks its arguments, calls the C# method, pushes
 * one result and returns the count of values pushed.
 */
using System;
using LuaInterface;

public class Zenveren_MemoryWrap
{
	public static void Register(IntPtr L)
	{
		// Maps Lua-visible names to the callbacks below; scripts use "New" to construct an
		// instance.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("S_GetMemoryInfo", S_GetMemoryInfo),
			new LuaMethod("getMemoryInfo", getMemoryInfo),
			new LuaMethod("getCurrentProcessMemory", getCurrentProcessMemory),
			new LuaMethod("getSystemTotalMemory", getSystemTotalMemory),
			new LuaMethod("New", _CreateZenveren_Memory),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "Zenveren_Memory", typeof(Zenveren_Memory), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateZenveren_Memory(IntPtr L)
	{
		// Only the no-argument form builds an object; any argument count above zero reports a Lua
		// error instead.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			Zenveren_Memory obj = new Zenveren_Memory();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Zenveren_Memory.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the stored Type, not an instance.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_GetMemoryInfo(IntPtr L)
	{
		// Requires that the script passed no arguments before the memory query runs.
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Zenveren_Memory.S_GetMemoryInfo();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getMemoryInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Zenveren_Memory.getMemoryInfo();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getCurrentProcessMemory(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The float result reaches Lua as a number.
		float o = Zenveren_Memory.getCurrentProcessMemory();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getSystemTotalMemory(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		float o = Zenveren_Memory.getSystemTotalMemory();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Set once when the class loads, so GetClassType pushes the same Type on every call.
	/// </summary>
	static Type classType = typeof(Zenveren_Memory);
}
