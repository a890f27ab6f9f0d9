/*
 * Exposes InlineText to Lua as a library named InlineText, registered on top of the
 * UnityEngine.UI.Text bindings. Method callbacks take the InlineText from stack slot 1, check the
 * argument count and forward to the matching member. Field getters and setters resolve the same
 * object from slot 1, turn a missing object into a Lua error, then read or write the link-click
 * handler, the text colour, or the read-only preferred size. Scripts cannot construct instances.
 */
using System;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InlineTextWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("ActiveText", ActiveText),
			new LuaMethod("SetVerticesDirty", SetVerticesDirty),
			new LuaMethod("OnPointerClick", OnPointerClick),
			new LuaMethod("New", _CreateInlineText),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field maps a Lua member name to a getter and a setter; preferredWidth and
		// preferredHeight pass null as the setter, so scripts can read them but not assign them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("OnHrefClick", get_OnHrefClick, set_OnHrefClick),
			new LuaField("itColor", get_itColor, set_itColor),
			new LuaField("preferredWidth", get_preferredWidth, null),
			new LuaField("preferredHeight", get_preferredHeight, null),
		};

		// Text is given as the base type, so this registration sits on top of the Text bindings.
		LuaScriptMgr.RegisterLib(L, "InlineText", typeof(InlineText), methods, fields, typeof(UnityEngine.UI.Text));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateInlineText(IntPtr L)
	{
		// A component cannot be built with new, so New only raises a Lua error naming the class.
		LuaDLL.luaL_error(L, "InlineText class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OnHrefClick(IntPtr L)
	{
		InlineText obj = (InlineText)LuaScriptMgr.GetLuaObject(L, 1);

		// If slot 1 is a table, the script indexed the class table itself, so the error names an
		// unknown member; a nil or other value gets the nil-index message instead. Every getter
		// and setter below follows this pattern.
		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnHrefClick");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnHrefClick on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.OnHrefClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itColor(IntPtr L)
	{
		InlineText obj = (InlineText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itColor");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itColor on a nil value");
			}
		}

		// itColor is a string, the same type set_itColor assigns, so it reaches Lua as a Lua
		// string.
		LuaScriptMgr.Push(L, obj.itColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_preferredWidth(IntPtr L)
	{
		InlineText obj = (InlineText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preferredWidth");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preferredWidth on a nil value");
			}
		}

		// Only a getter is registered for this field; the value is pushed as a Lua number.
		LuaScriptMgr.Push(L, obj.preferredWidth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_preferredHeight(IntPtr L)
	{
		InlineText obj = (InlineText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preferredHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preferredHeight on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.preferredHeight);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OnHrefClick(IntPtr L)
	{
		InlineText obj = (InlineText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnHrefClick");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnHrefClick on a nil value");
			}
		}

		// The handler is read from slot 3 as an InlineText.HrefClickEvent and replaces the current
		// one outright.
		obj.OnHrefClick = (InlineText.HrefClickEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(InlineText.HrefClickEvent));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itColor(IntPtr L)
	{
		InlineText obj = (InlineText)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itColor");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itColor on a nil value");
			}
		}

		// GetString reads slot 3 as text, so the colour is handed to InlineText as a string.
		obj.itColor = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActiveText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		InlineText obj = (InlineText)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InlineText");
		obj.ActiveText();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVerticesDirty(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		InlineText obj = (InlineText)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InlineText");
		// SetVerticesDirty is the Graphic call that marks the mesh for rebuilding, so a script can
		// force a redraw after changing the text's data.
		obj.SetVerticesDirty();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPointerClick(IntPtr L)
	{
		// A count of two covers the receiver and the event data, so a script can run the click
		// handling directly with a PointerEventData it supplies.
		LuaScriptMgr.CheckArgsCount(L, 2);
		InlineText obj = (InlineText)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InlineText");
		PointerEventData arg0 = (PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(PointerEventData));
		obj.OnPointerClick(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == applies because both sides are typed UnityEngine.Object.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(InlineText);
}
