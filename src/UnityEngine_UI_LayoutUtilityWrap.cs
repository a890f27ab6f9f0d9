/*
 * Exposes Unity UI's static LayoutUtility methods to Lua scripts as a library table named
 * "LayoutUtility". Register pairs each Lua-visible name with a static callback and hands the list
 * to LuaScriptMgr.RegisterLib, so it must run on a Lua state before scripts can call these
 * functions. Each callback reads its arguments from the Lua stack by position, forwards them to
 * the matching LayoutUtility method, pushes the result back and returns how many values it pushed.
 * The only shared state is the cached Type returned by GetClassType.
 */
using System;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
public class UnityEngine_UI_LayoutUtilityWrap
{
	public static void Register(IntPtr L)
	{
		// The strings are the keys Lua code calls; "New" maps to a callback that only raises an
		// error, since LayoutUtility has no constructor to call.
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("GetMinSize", GetMinSize),
			new LuaMethod("GetPreferredSize", GetPreferredSize),
			new LuaMethod("GetFlexibleSize", GetFlexibleSize),
			new LuaMethod("GetMinWidth", GetMinWidth),
			new LuaMethod("GetPreferredWidth", GetPreferredWidth),
			new LuaMethod("GetFlexibleWidth", GetFlexibleWidth),
			new LuaMethod("GetMinHeight", GetMinHeight),
			new LuaMethod("GetPreferredHeight", GetPreferredHeight),
			new LuaMethod("GetFlexibleHeight", GetFlexibleHeight),
			new LuaMethod("GetLayoutProperty", GetLayoutProperty),
			new LuaMethod("New", _CreateUnityEngine_UI_LayoutUtility),
			new LuaMethod("GetClassType", GetClassType),
		};LuaScriptMgr.RegisterLib(L, "LayoutUtility", regs);
	}
	/// <summary>
	/// Each callback carries this attribute so it can be handed to the native Lua library as a
	/// LuaCSFunction delegate.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_UI_LayoutUtility(IntPtr L)
	{
		// luaL_error raises a Lua error instead of returning normally; the return below only
		// satisfies the C# signature.
		LuaDLL.luaL_error(L, "UnityEngine.UI.LayoutUtility class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Held once so GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(UnityEngine.UI.LayoutUtility);
    
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// The return value tells Lua how many values were pushed onto the stack as results.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetMinSize(IntPtr L)
	{
		// Exactly two arguments are required, the RectTransform and the axis, where LayoutUtility
		// treats 0 as horizontal and 1 as vertical.
		LuaScriptMgr.CheckArgsCount(L, 2);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		// The Lua number is cast to int, which truncates toward zero, so 1.9 becomes axis 1.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = UnityEngine.UI.LayoutUtility.GetMinSize(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPreferredSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = UnityEngine.UI.LayoutUtility.GetPreferredSize(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFlexibleSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		float o = UnityEngine.UI.LayoutUtility.GetFlexibleSize(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetMinWidth(IntPtr L)
	{
		// The width and height variants take only the RectTransform, because the axis is fixed by
		// the method chosen.
		LuaScriptMgr.CheckArgsCount(L, 1);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float o = UnityEngine.UI.LayoutUtility.GetMinWidth(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPreferredWidth(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float o = UnityEngine.UI.LayoutUtility.GetPreferredWidth(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFlexibleWidth(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float o = UnityEngine.UI.LayoutUtility.GetFlexibleWidth(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetMinHeight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float o = UnityEngine.UI.LayoutUtility.GetMinHeight(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPreferredHeight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float o = UnityEngine.UI.LayoutUtility.GetPreferredHeight(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFlexibleHeight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float o = UnityEngine.UI.LayoutUtility.GetFlexibleHeight(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLayoutProperty(IntPtr L)
	{
		// This overload is chosen by argument count: three arguments pick the plain overload, and
		// four pick the one with an out parameter.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
			// The selector is read as a .NET object of the exact Func type and cast to it, so the
			// caller must supply a value of that delegate type.
			System.Func<UnityEngine.UI.ILayoutElement, float> arg1 = (System.Func<UnityEngine.UI.ILayoutElement,float>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Func<UnityEngine.UI.ILayoutElement,float>));
			// The third argument is the value handed to LayoutUtility as the default.
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			float o = UnityEngine.UI.LayoutUtility.GetLayoutProperty(arg0,arg1,arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			// Only the first three arguments are read; the fourth only selects this branch and its
			// value is ignored.
			RectTransform arg0 = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
			System.Func<UnityEngine.UI.ILayoutElement, float> arg1 = (System.Func<UnityEngine.UI.ILayoutElement,float>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Func<UnityEngine.UI.ILayoutElement,float>));
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			
			UnityEngine.UI.ILayoutElement o;
			float r = UnityEngine.UI.LayoutUtility.GetLayoutProperty(arg0,arg1,arg2,out o);
			// Lua receives two results in order: first the property value, then the layout element
			// it came from.
			LuaScriptMgr.Push(L, r);	LuaScriptMgr.PushObject(L, o);
			return 2;
		}
		else
		{
			// Any other count, such as two or five arguments, raises a Lua error naming the
			// method.
			LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.UI.LayoutUtility.GetLayoutProperty");
			return 0;
		}
	}
}
