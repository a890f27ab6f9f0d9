/*
 * Exposes a vertical recycling scroll list to Lua as the library LoopVerticalScrollRect. Register
 * maps Lua names to the static callbacks below. Each callback reads its arguments from the Lua
 * stack, with index 1 holding the target object, then calls the Unity component and returns how
 * many values it pushed back. New always raises a Lua error, so scripts must work with existing
 * instances instead of creating them.
 */
using System;
using LuaInterface;

public class UnityEngine_UI_LoopVerticalScrollRectWrap
{
	static Type classType = typeof(UnityEngine.UI.LoopVerticalScrollRect);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("RestItems", RestItems),
			new LuaMethod("RefillCells", RefillCells),
			new LuaMethod("New", _CreateUnityEngine_UI_LoopVerticalScrollRect),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "LoopVerticalScrollRect", typeof(UnityEngine.UI.LoopVerticalScrollRect), regs, fields, typeof(UnityEngine.UI.LoopScrollRect));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_UI_LoopVerticalScrollRect(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UnityEngine.UI.LoopVerticalScrollRect class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RestItems(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.UI.LoopVerticalScrollRect gen_to_be_invoked = (UnityEngine.UI.LoopVerticalScrollRect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.UI.LoopVerticalScrollRect");
		gen_to_be_invoked.RestItems();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RefillCells(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.UI.LoopVerticalScrollRect gen_to_be_invoked = (UnityEngine.UI.LoopVerticalScrollRect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.UI.LoopVerticalScrollRect");
		// The int cast truncates the Lua number, so passing 3.7 refills the list with 3 items.
		int _newCount = (int)LuaScriptMgr.GetNumber(L, 2);
		gen_to_be_invoked.RefillCells(_newCount);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// The as casts give null for any value that is not a UnityEngine.Object, and Unity's
		// overloaded == treats a destroyed object as equal to null.
		bool equal = left == right;
		LuaScriptMgr.Push(L, equal);
		return 1;
	}
}
