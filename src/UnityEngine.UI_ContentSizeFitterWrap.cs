/*
 * Exposes Unity UI's ContentSizeFitter to Lua under the name "ContentSizeFitter", following the
 * same pattern as the other wrappers. Register builds method and property tables and passes them
 * to RegisterLib with UIBehaviour as the parent type. Scripts can read and assign horizontalFit
 * and verticalFit, call SetLayoutHorizontal and SetLayoutVertical, and compare two fitters with
 * ==, but cannot construct one. Each callback reads its target from stack slot 1 and returns the
 * count of values it pushed.
 */
using System;
using LuaInterface;
using UnityEngine.UI;

public class UnityEngine_UI_ContentSizeFitterWrap
{
	public static void Register(IntPtr L)
	{
		// The "__eq" entry routes Lua's == operator on these objects to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetLayoutHorizontal", SetLayoutHorizontal),
			new LuaMethod("SetLayoutVertical", SetLayoutVertical),
			new LuaMethod("New", _CreateUnityEngine_UI_ContentSizeFitter),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
		LuaField[] fields = new LuaField[]
		{
			new LuaField("horizontalFit", get_horizontalFit, set_horizontalFit),
			new LuaField("verticalFit", get_verticalFit, set_verticalFit),
		};
		LuaScriptMgr.RegisterLib(L, "ContentSizeFitter", typeof(UnityEngine.UI.ContentSizeFitter), regs, fields, typeof(UnityEngine.EventSystems.UIBehaviour));
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_UI_ContentSizeFitter(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UnityEngine.UI.ContentSizeFitter class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_horizontalFit(IntPtr L)
	{
		UnityEngine.UI.ContentSizeFitter obj = (UnityEngine.UI.ContentSizeFitter)LuaScriptMgr.GetLuaObject(L, 1);
		// A table at slot 1 means an unknown member name was used; any other null target is
		// reported as indexing nil.
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "horizontalFit");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "horizontalFit" + " on a nil value");
		}
		LuaScriptMgr.Push(L, obj.horizontalFit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_verticalFit(IntPtr L)
	{
		UnityEngine.UI.ContentSizeFitter obj = (UnityEngine.UI.ContentSizeFitter)LuaScriptMgr.GetLuaObject(L, 1);
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "verticalFit");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "verticalFit" + " on a nil value");
		}
		LuaScriptMgr.Push(L, obj.verticalFit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_horizontalFit(IntPtr L)
	{
		UnityEngine.UI.ContentSizeFitter obj = (UnityEngine.UI.ContentSizeFitter)LuaScriptMgr.GetLuaObject(L, 1);
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "horizontalFit");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "horizontalFit" + " on a nil value");
		}
		// Scripts pass the fit mode as a number, which is cast straight to FitMode with no range
		// check here. For example, 1 becomes the FitMode member whose underlying value is 1.
		UnityEngine.UI.ContentSizeFitter.FitMode arg0 = (UnityEngine.UI.ContentSizeFitter.FitMode)LuaScriptMgr.GetNumber(L, 3);
		obj.horizontalFit = arg0;
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_verticalFit(IntPtr L)
	{
		UnityEngine.UI.ContentSizeFitter obj = (UnityEngine.UI.ContentSizeFitter)LuaScriptMgr.GetLuaObject(L, 1);
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "verticalFit");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "verticalFit" + " on a nil value");
		}
		// Applies the same numeric conversion as horizontalFit, this time to the vertical axis.
		UnityEngine.UI.ContentSizeFitter.FitMode arg0 = (UnityEngine.UI.ContentSizeFitter.FitMode)LuaScriptMgr.GetNumber(L, 3);
		obj.verticalFit = arg0;
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLayoutHorizontal(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes only the fitter itself and runs its horizontal layout step directly from script.
		UnityEngine.UI.ContentSizeFitter obj = (UnityEngine.UI.ContentSizeFitter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.UI.ContentSizeFitter");
		obj.SetLayoutHorizontal();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLayoutVertical(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// This is the vertical counterpart of SetLayoutHorizontal and takes the same single
		// argument.
		UnityEngine.UI.ContentSizeFitter obj = (UnityEngine.UI.ContentSizeFitter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.UI.ContentSizeFitter");
		obj.SetLayoutVertical();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both operands go through "as", so any value that is not a UnityEngine.Object becomes
		// null, and == then uses Unity's own Object equality. For example, comparing two plain Lua
		// tables turns both into null and yields true.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(UnityEngine.UI.ContentSizeFitter);
}
