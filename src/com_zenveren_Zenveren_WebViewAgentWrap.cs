/*
 * Exposes com.zenveren.Zenveren_WebViewAgent to Lua under the name Zenveren_WebViewAgent. It
 * follows the same pattern of static stack-reading callbacks handed to LuaScriptMgr.RegisterLib,
 * with the agent at index 1 for instance methods. Scripts can get an agent with GetInstance or
 * New, register a five-argument callback with S_SetCallback, and open a URL inside a given Rect
 * with S_OpenUrl.
 */
using LuaInterface;
using System;

public class com_zenveren_Zenveren_WebViewAgentWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] arrayLuaMethod = new LuaMethod[] {
			new LuaMethod("GetInstance", GetInstance),
			new LuaMethod("S_SetCallback", S_SetCallback),
			new LuaMethod("S_OpenUrl", S_OpenUrl),
			new LuaMethod("New",_Createcom_zenveren_Zenveren_WebViewAgent),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaField[] arrayLuaField = new LuaField[] {
			new LuaField("isUse", get_isUse, set_isUse),
		};
		LuaScriptMgr.RegisterLib(L, "Zenveren_WebViewAgent", typeof(com.zenveren.Zenveren_WebViewAgent), arrayLuaMethod, arrayLuaField, typeof(System.Object));
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _Createcom_zenveren_Zenveren_WebViewAgent(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 0)
		{
			com.zenveren.Zenveren_WebViewAgent obj = new com.zenveren.Zenveren_WebViewAgent();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: com.zenveren.Zenveren_WebViewAgent.New");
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
	static int get_isUse(IntPtr L)
	{
		// isUse is static on the agent class, so unlike instance fields no object at index 1 is
		// looked up or validated.
		LuaScriptMgr.Push(L, com.zenveren.Zenveren_WebViewAgent.isUse);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isUse(IntPtr L)
	{
		// The assigned value is at index 3 because Lua passes the table and the key first, even
		// though the key is not read here.
		com.zenveren.Zenveren_WebViewAgent.isUse = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		com.zenveren.Zenveren_WebViewAgent obj = com.zenveren.Zenveren_WebViewAgent.GetInstance();
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_SetCallback(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.Zenveren_WebViewAgent obj = (com.zenveren.Zenveren_WebViewAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.Zenveren_WebViewAgent");
		// Index 2 must hold a value that LuaScriptMgr converts to an Action taking an int and four
		// strings. The cast throws if it yields some other delegate type.
		System.Action<int, string, string, string, string> arg0 = (System.Action<int, string, string, string, string>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<int, string, string, string, string>));
		obj.S_SetCallback(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_OpenUrl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		com.zenveren.Zenveren_WebViewAgent obj = (com.zenveren.Zenveren_WebViewAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.Zenveren_WebViewAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The Rect is fetched as an object and unboxed, so index 3 must carry a wrapped
		// UnityEngine.Rect rather than a plain Lua table.
		UnityEngine.Rect arg1 = (UnityEngine.Rect)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.Rect));
		obj.S_OpenUrl(arg0, arg1);
		return 0;
	}

	static Type classType = typeof(com.zenveren.Zenveren_WebViewAgent);
}
