/*
 * Exposes the GUIEmojiText component to Lua: Register maps method and property names to static
 * callbacks and registers them as "GUIEmojiText", with UnityEngine.UI.Text as the Lua-side base.
 * Instance properties take the object from slot 1 and setters read the new value from slot 3. The
 * two static members are read without any instance, and the methods take self in slot 1 and push
 * no results.
 */
using System;
using UnityEngine;
using LuaInterface;

public class GUIEmojiTextWrap
{
	public static void Register(IntPtr L)
	{
		// "New" only raises a Lua error, so scripts cannot construct a GUIEmojiText.
		LuaMethod[] regs = new LuaMethod[]
		{
		new LuaMethod("SetVerticesDirty", SetVerticesDirty),
		new LuaMethod("OnPointerClick", OnPointerClick),
		new LuaMethod("New", _CreateGUIEmojiText),
		new LuaMethod("GetClassType", GetClassType),
		new LuaMethod("__eq", Lua_Eq),
		};

		// s_FaceId and s_HrefRegex have no setter, so Lua can read these static members but not
		// replace them.
		LuaField[] fields = new LuaField[]
		{
		new LuaField("s_FaceId", get_s_FaceId, null),
		new LuaField("s_HrefRegex", get_s_HrefRegex, null),
		new LuaField("onClick", get_onClick, set_onClick),
		new LuaField("Attach", get_Attach, set_Attach),
		};

		LuaScriptMgr.RegisterLib(L, "GUIEmojiText", typeof(GUIEmojiText), regs, fields, typeof(UnityEngine.UI.Text));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGUIEmojiText(IntPtr L)
	{
		LuaDLL.luaL_error(L, "GUIEmojiText class does not have a constructor function");
		return 0;
	}

	static Type classType = typeof(GUIEmojiText);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_s_FaceId(IntPtr L)
	{
		// The stack arguments are ignored, and the class-wide static value is pushed with no
		// instance lookup.
		LuaScriptMgr.PushObject(L, GUIEmojiText.s_FaceId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_s_HrefRegex(IntPtr L)
	{
		// Like s_FaceId, this pushes the shared static value without checking slot 1.
		LuaScriptMgr.PushObject(L, GUIEmojiText.s_HrefRegex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onClick(IntPtr L)
	{
		GUIEmojiText obj = (GUIEmojiText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			// A Lua table in slot 1 gets the unknown-member message; nil or any other type gets
			// the nil-index message.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onClick on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.onClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Attach(IntPtr L)
	{
		GUIEmojiText obj = (GUIEmojiText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name Attach");
			else
				LuaDLL.luaL_error(L, "attempt to index Attach on a nil value");
		}

		LuaScriptMgr.Push(L, obj.Attach);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onClick(IntPtr L)
	{
		GUIEmojiText obj = (GUIEmojiText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onClick on a nil value");
		}

		// onClick must be given an existing GUIEmojiTextClickedEvent object; a bare Lua function
		// is not wrapped here.
		obj.onClick = (GUIEmojiText.GUIEmojiTextClickedEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(GUIEmojiText.GUIEmojiTextClickedEvent));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Attach(IntPtr L)
	{
		GUIEmojiText obj = (GUIEmojiText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name Attach");
			else
				LuaDLL.luaL_error(L, "attempt to index Attach on a nil value");
		}

		// Attach is assigned the string in slot 3.
		obj.Attach = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVerticesDirty(IntPtr L)
	{
		// Only self is expected, because SetVerticesDirty is called with no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GUIEmojiText obj = (GUIEmojiText)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIEmojiText");
		obj.SetVerticesDirty();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPointerClick(IntPtr L)
	{
		// Self plus a PointerEventData are required; the data is passed to the component's
		// OnPointerClick unchanged.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GUIEmojiText obj = (GUIEmojiText)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIEmojiText");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnPointerClick(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both operands are cast with as to UnityEngine.Object, so a non-Unity value becomes null
		// before the overloaded == compares them.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
