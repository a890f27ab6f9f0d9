/*
 * Exposes the static sprite and prefab helpers of WW.UtilPic to Lua. Register builds a table
 * pairing names with callbacks. Each callback reads its arguments from the Lua stack, calls the
 * matching helper, pushes any result back, and returns how many values it pushed.
 */
using System;
using LuaInterface;

public class WW_UtilPicWrap
{
	static Type classType = typeof(WW.UtilPic);

	public static void Register(IntPtr L)
	{
		// Lua sees these exact strings, so renaming one breaks every script that calls it, while
		// the C# method names behind them can change freely.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetGUISpriteByAtlas", GetGUISpriteByAtlas),
			new LuaMethod("UnloadSprite", UnloadSprite),
			new LuaMethod("addPerfabByAllPathName", addPerfabByAllPathName),
			new LuaMethod("New", _CreateWW_UtilPic),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UtilPic", typeof(WW.UtilPic), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateWW_UtilPic(IntPtr L)
	{
		// New accepts no arguments at all; any value on the stack makes it raise a Lua error
		// instead of building an object.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			WW.UtilPic obj = new WW.UtilPic();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: WW.UtilPic.New");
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
	static int GetGUISpriteByAtlas(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Sprite o = WW.UtilPic.GetGUISpriteByAtlas(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnloadSprite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		WW.UtilPic.UnloadSprite();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int addPerfabByAllPathName(IntPtr L)
	{
		// The helper is static, so Lua calls it with a dot and no self: the path string sits at
		// index 1 and the GameObject at index 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject o = WW.UtilPic.addPerfabByAllPathName(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
