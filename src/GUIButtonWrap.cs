/*
 * Exposes the Unity GUIButton component to Lua through LuaScriptMgr. Register builds a method
 * table and a property table of static callbacks and passes them to RegisterLib, which binds them
 * to the GUIButton type with Selectable as the Lua-side base. Property callbacks find the instance
 * in stack slot 1, and setters read the new value from slot 3. Method callbacks take self in slot
 * 1 and their arguments after it. Each callback returns the count of values it pushed back onto
 * the Lua stack.
 */
using System;
using UnityEngine;
using LuaInterface;

public class GUIButtonWrap
{
	/// <summary>
	/// Registers the "GUIButton" library on state L; the string names below are the exact keys Lua
	/// code uses, so renaming an entry changes what scripts must call.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-visible name with its callback; "New" is bound to a callback that
		// only raises an error, and "__eq" becomes the equality metamethod, so Lua == on two
		// buttons runs Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
		new LuaMethod("OnPointerDown", OnPointerDown),
		new LuaMethod("OnPointerUp", OnPointerUp),
		new LuaMethod("OnPointerExit", OnPointerExit),
		new LuaMethod("OnPointerClick", OnPointerClick),
		new LuaMethod("OnSubmit", OnSubmit),
		new LuaMethod("New", _CreateGUIButton),
		new LuaMethod("GetClassType", GetClassType),
		new LuaMethod("__eq", Lua_Eq),
		};

		// A null getter makes a field write-only from Lua (OnButtonDownEvent, OnButtonUpEvent),
		// and a null setter makes it read-only (rawImage).
		LuaField[] fields = new LuaField[]
		{
		new LuaField("Label", get_Label, set_Label),
		new LuaField("State", get_State, set_State),
		new LuaField("duration", get_duration, set_duration),
		new LuaField("IsNeedDoubleCkick", get_IsNeedDoubleCkick, set_IsNeedDoubleCkick),
		new LuaField("OnButtonDownEvent", null, set_OnButtonDownEvent),
		new LuaField("OnButtonUpEvent", null, set_OnButtonUpEvent),
		new LuaField("rawImage", get_rawImage, null),
		new LuaField("onClick", get_onClick, set_onClick),
		new LuaField("onLongPress", get_onLongPress, set_onLongPress),
		new LuaField("onDoubleClick", get_onDoubleClick, set_onDoubleClick),
		new LuaField("text", get_text, set_text),
		};

		LuaScriptMgr.RegisterLib(L, "GUIButton", typeof(GUIButton), regs, fields, typeof(UnityEngine.UI.Selectable));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGUIButton(IntPtr L)
	{
		// Calling GUIButton.New from Lua raises this error every time, so Lua cannot construct a
		// GUIButton; the return is never reached because luaL_error does not return.
		LuaDLL.luaL_error(L, "GUIButton class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Computed once when the class initializes; GetClassType pushes this same Type object on every
	/// call.
	/// </summary>
	static Type classType = typeof(GUIButton);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Label(IntPtr L)
	{
		// For a field access the indexed object sits in slot 1; if GetLuaObject gives null, the
		// check below turns that into a Lua error before obj is dereferenced.
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			// A plain Lua table in slot 1 gets the unknown-member message; any other type, such as
			// nil, gets the nil-index message.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name Label");
			else
				LuaDLL.luaL_error(L, "attempt to index Label on a nil value");
		}

		// One value is pushed, which matches the return count of 1.
		LuaScriptMgr.Push(L, obj.Label);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_State(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name State");
			else
				LuaDLL.luaL_error(L, "attempt to index State on a nil value");
		}

		LuaScriptMgr.Push(L, obj.State);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_duration(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name duration");
			else
				LuaDLL.luaL_error(L, "attempt to index duration on a nil value");
		}

		LuaScriptMgr.Push(L, obj.duration);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsNeedDoubleCkick(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name IsNeedDoubleCkick");
			else
				LuaDLL.luaL_error(L, "attempt to index IsNeedDoubleCkick on a nil value");
		}

		LuaScriptMgr.Push(L, obj.IsNeedDoubleCkick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rawImage(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rawImage");
			else
				LuaDLL.luaL_error(L, "attempt to index rawImage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.rawImage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onClick(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onClick on a nil value");
		}

		// The event members are pushed with PushObject rather than Push, the same call used for
		// onLongPress and onDoubleClick.
		LuaScriptMgr.PushObject(L, obj.onClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onLongPress(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onLongPress");
			else
				LuaDLL.luaL_error(L, "attempt to index onLongPress on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.onLongPress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onDoubleClick(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onDoubleClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onDoubleClick on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.onDoubleClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_text(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name text");
			else
				LuaDLL.luaL_error(L, "attempt to index text on a nil value");
		}

		LuaScriptMgr.Push(L, obj.text);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Label(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name Label");
			else
				LuaDLL.luaL_error(L, "attempt to index Label on a nil value");
		}

		// Slot 3 holds the assigned value, after the object in slot 1 and the key in slot 2; here
		// it is fetched as a UnityEngine.UI.Text.
		obj.Label = (UnityEngine.UI.Text)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.UI.Text));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_State(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name State");
			else
				LuaDLL.luaL_error(L, "attempt to index State on a nil value");
		}

		// The Lua number is cast straight to the ButtonState enum, so assigning 1 selects the
		// member whose underlying value is 1; C# enum casts do no range check, so an undefined
		// number is stored as it is.
		obj.State = (ButtonState)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_duration(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name duration");
			else
				LuaDLL.luaL_error(L, "attempt to index duration on a nil value");
		}

		// The Lua number is narrowed to float, so a value such as 0.1 is kept only to float
		// precision.
		obj.duration = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsNeedDoubleCkick(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name IsNeedDoubleCkick");
			else
				LuaDLL.luaL_error(L, "attempt to index IsNeedDoubleCkick on a nil value");
		}

		obj.IsNeedDoubleCkick = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OnButtonDownEvent(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name OnButtonDownEvent");
			else
				LuaDLL.luaL_error(L, "attempt to index OnButtonDownEvent on a nil value");
		}

		// This event accepts either a Lua function or a C# System.Action; a Lua function is
		// wrapped in a closure that calls it with no arguments whenever the delegate runs.
		if (LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TFUNCTION)
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			// The closure captures func, so the LuaFunction stays referenced for as long as this
			// delegate stays assigned to the button.
			obj.OnButtonDownEvent = () =>
			{
				func.Call();
			};
		}
		else
		{
			// Any value that is not a Lua function goes through GetNetObject and must convert to
			// System.Action.
			obj.OnButtonDownEvent = (System.Action)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action));
		}
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OnButtonUpEvent(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name OnButtonUpEvent");
			else
				LuaDLL.luaL_error(L, "attempt to index OnButtonUpEvent on a nil value");
		}

		// Same dual handling as OnButtonDownEvent: a Lua function becomes a no-argument closure,
		// and anything else must convert to System.Action.
		if (LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TFUNCTION)
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			obj.OnButtonUpEvent = () =>
			{
				func.Call();
			};
		}
		else
		{
			obj.OnButtonUpEvent = (System.Action)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action));
		}
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onClick(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onClick on a nil value");
		}

		// Unlike the down and up events, onClick takes no bare Lua function; the value must
		// already be a GUIButton.GUIButtonClickedEvent object, such as one read from onClick.
		obj.onClick = (GUIButton.GUIButtonClickedEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(GUIButton.GUIButtonClickedEvent));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onLongPress(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onLongPress");
			else
				LuaDLL.luaL_error(L, "attempt to index onLongPress on a nil value");
		}

		// Same rule as onClick: only a GUIButtonClickedEvent object is accepted here.
		obj.onLongPress = (GUIButton.GUIButtonClickedEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(GUIButton.GUIButtonClickedEvent));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onDoubleClick(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onDoubleClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onDoubleClick on a nil value");
		}

		obj.onDoubleClick = (GUIButton.GUIButtonClickedEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(GUIButton.GUIButtonClickedEvent));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_text(IntPtr L)
	{
		GUIButton obj = (GUIButton)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name text");
			else
				LuaDLL.luaL_error(L, "attempt to index text on a nil value");
		}

		// The string in slot 3 is assigned to the text property.
		obj.text = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPointerDown(IntPtr L)
	{
		// Exactly two arguments are required, the button as self and the event data; Lua method
		// syntax such as btn:OnPointerDown(data) supplies self automatically.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetUnityObjectSelf fetches self from slot 1 and is given the Lua class name "GUIButton".
		GUIButton obj = (GUIButton)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIButton");
		// The event data must be a C# PointerEventData object already held on the Lua side; it is
		// forwarded unchanged to the component.
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnPointerDown(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPointerUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GUIButton obj = (GUIButton)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIButton");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnPointerUp(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPointerExit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GUIButton obj = (GUIButton)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIButton");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnPointerExit(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPointerClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GUIButton obj = (GUIButton)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIButton");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnPointerClick(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSubmit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GUIButton obj = (GUIButton)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GUIButton");
		// OnSubmit takes the broader BaseEventData rather than PointerEventData, so it can forward
		// non-pointer event data.
		UnityEngine.EventSystems.BaseEventData arg0 = (UnityEngine.EventSystems.BaseEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.BaseEventData));
		obj.OnSubmit(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any value that is not a UnityEngine.Object into null, and the == below
		// is UnityEngine.Object's overloaded equality, under which a destroyed object compares
		// equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		// The boolean is the single result Lua's == operator receives.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
