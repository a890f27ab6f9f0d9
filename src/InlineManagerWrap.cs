/*
 * Exposes InlineManager to Lua as a library named InlineManager that builds on the MonoBehaviour
 * bindings. Register installs the method and field tables. Each callback takes its InlineManager
 * from Lua stack slot 1, reads any further arguments from the later slots, calls the matching
 * member and pushes any result. Scripts cannot create instances and only work on ones they get
 * elsewhere. The one field, IndexSpriteInfo, can be read or replaced as a whole.
 */
using System;
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

public class InlineManagerWrap
{
	public static void Register(IntPtr L)
	{
		// Each name here becomes callable from Lua; "__eq" is the metamethod Lua uses for ==
		// between two wrapped objects.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("UpdateTextInfo", UpdateTextInfo),
			new LuaMethod("RemoveTextInfo", RemoveTextInfo),
			new LuaMethod("ClearAllSprites", ClearAllSprites),
			new LuaMethod("New", _CreateInlineManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("IndexSpriteInfo", get_IndexSpriteInfo, set_IndexSpriteInfo),
		};

		LuaScriptMgr.RegisterLib(L, "InlineManager", typeof(InlineManager), methods, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateInlineManager(IntPtr L)
	{
		// A component cannot be built with new, so New only raises a Lua error naming the class.
		LuaDLL.luaL_error(L, "InlineManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IndexSpriteInfo(IntPtr L)
	{
		InlineManager obj = (InlineManager)LuaScriptMgr.GetLuaObject(L, 1);

		// If slot 1 is a table rather than a wrapped object, the script indexed the class table
		// itself, so the error reports an unknown member; anything else, such as nil, gets the
		// nil-index message.
		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IndexSpriteInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IndexSpriteInfo on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.IndexSpriteInfo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IndexSpriteInfo(IntPtr L)
	{
		InlineManager obj = (InlineManager)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IndexSpriteInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IndexSpriteInfo on a nil value");
			}
		}

		// The new value is read from slot 3 and the whole dictionary is replaced, not merged into
		// the old one.
		obj.IndexSpriteInfo = (Dictionary<int, Dictionary<string, SpriteInforGroup>>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, Dictionary<string, SpriteInforGroup>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateTextInfo(IntPtr L)
	{
		// The count includes the receiver, so 4 means the InlineManager plus three arguments, as
		// in mgr:UpdateTextInfo(id, text, tags).
		LuaScriptMgr.CheckArgsCount(L, 4);
		InlineManager obj = (InlineManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InlineManager");
		// The int cast truncates the Lua number toward zero, so 3.7 arrives as 3; RemoveTextInfo
		// reads its index the same way.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		InlineText arg1 = (InlineText)LuaScriptMgr.GetUnityObject(L, 3, typeof(InlineText));
		List<SpriteTagInfo> arg2 = (List<SpriteTagInfo>)LuaScriptMgr.GetNetObject(L, 4, typeof(List<SpriteTagInfo>));
		obj.UpdateTextInfo(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveTextInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		InlineManager obj = (InlineManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InlineManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		InlineText arg1 = (InlineText)LuaScriptMgr.GetUnityObject(L, 3, typeof(InlineText));
		obj.RemoveTextInfo(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllSprites(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		InlineManager obj = (InlineManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InlineManager");
		obj.ClearAllSprites();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both sides are typed UnityEngine.Object, so Unity's overloaded == applies and a
		// destroyed object compares equal to nil.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(InlineManager);
}
