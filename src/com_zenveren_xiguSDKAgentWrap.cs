/*
 * Exposes com.zenveren.xiguSDKAgent to Lua under the name xiguSDKAgent. It uses the same
 * registration scheme as the other wrappers: Register lists the callbacks and a static isUse
 * accessor pair, then LuaScriptMgr.RegisterLib binds them. Every instance callback checks the
 * exact stack size and takes the agent from index 1. It reads the remaining positions as strings
 * or numbers, forwards them unchanged in order, and pushes nothing back. The methods cover a
 * callback setter, login and its cancellation, role upload, and separate Android and iOS payment
 * entry points with different argument counts.
 */
using LuaInterface;
using System;

public class com_zenveren_xiguSDKAgentWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] arrayLuaMethod = new LuaMethod[] {
			new LuaMethod("GetInstance", GetInstance),
			new LuaMethod("S_SetCallback", S_SetCallback),
			new LuaMethod("S_login", S_login),
			new LuaMethod("S_UploadRole", S_UploadRole),
			new LuaMethod("S_AndroidPay", S_AndroidPay),
			new LuaMethod("S_IosPay", S_IosPay),
			new LuaMethod("S_CancelLogin", S_CancelLogin),
			new LuaMethod("New",_Createcom_zenveren_xiguSDKAgent),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaField[] arrayLuaField = new LuaField[] {
			new LuaField("isUse", get_isUse, set_isUse),
		};
		LuaScriptMgr.RegisterLib(L, "xiguSDKAgent", typeof(com.zenveren.xiguSDKAgent), arrayLuaMethod, arrayLuaField, typeof(System.Object));
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _Createcom_zenveren_xiguSDKAgent(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 0)
		{
			com.zenveren.xiguSDKAgent obj = new com.zenveren.xiguSDKAgent();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: com.zenveren.xiguSDKAgent.New");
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
		LuaScriptMgr.Push(L, com.zenveren.xiguSDKAgent.isUse);
		// Reads the static flag directly, so the call works whatever value is at index 1.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isUse(IntPtr L)
	{
		// Lua passes table, key and value for an assignment, so the new flag is read from index 3.
		// GetBoolean converts it to bool.
		com.zenveren.xiguSDKAgent.isUse = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		com.zenveren.xiguSDKAgent obj = com.zenveren.xiguSDKAgent.GetInstance();
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_SetCallback(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.xiguSDKAgent obj = (com.zenveren.xiguSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.xiguSDKAgent");
		// The delegate at index 2 must convert to Action with an int and four strings. That is the
		// same signature Zenveren_WebViewAgent.S_SetCallback takes.
		System.Action<int, string, string, string, string> arg0 = (System.Action<int, string, string, string, string>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<int, string, string, string, string>));
		obj.S_SetCallback(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_login(IntPtr L)
	{
		// A count of 1 means only the agent itself, so agent:S_login() with any extra argument
		// fails the check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		com.zenveren.xiguSDKAgent obj = (com.zenveren.xiguSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.xiguSDKAgent");
		obj.S_login();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_UploadRole(IntPtr L)
	{
		// Seven slots are the agent plus six strings, read from indices 2 through 7 and passed in
		// that order.
		LuaScriptMgr.CheckArgsCount(L, 7);
		com.zenveren.xiguSDKAgent obj = (com.zenveren.xiguSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.xiguSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		string arg5 = LuaScriptMgr.GetLuaString(L, 7);
		obj.S_UploadRole(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_AndroidPay(IntPtr L)
	{
		// Eleven slots are the agent plus ten arguments. Only index 4 is numeric and is truncated
		// to int, so 6.0 gives 6 and 6.99 also gives 6, while all the others are read as strings.
		LuaScriptMgr.CheckArgsCount(L, 11);
		com.zenveren.xiguSDKAgent obj = (com.zenveren.xiguSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.xiguSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		string arg5 = LuaScriptMgr.GetLuaString(L, 7);
		string arg6 = LuaScriptMgr.GetLuaString(L, 8);
		string arg7 = LuaScriptMgr.GetLuaString(L, 9);
		string arg8 = LuaScriptMgr.GetLuaString(L, 10);
		string arg9 = LuaScriptMgr.GetLuaString(L, 11);
		obj.S_AndroidPay(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_IosPay(IntPtr L)
	{
		// Nine slots are the agent plus eight arguments. The layout matches S_AndroidPay up to
		// index 9 but stops two strings earlier, so passing the Android argument list here fails
		// the count check.
		LuaScriptMgr.CheckArgsCount(L, 9);
		com.zenveren.xiguSDKAgent obj = (com.zenveren.xiguSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.xiguSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		string arg5 = LuaScriptMgr.GetLuaString(L, 7);
		string arg6 = LuaScriptMgr.GetLuaString(L, 8);
		string arg7 = LuaScriptMgr.GetLuaString(L, 9);
		obj.S_IosPay(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_CancelLogin(IntPtr L)
	{
		// Like S_login, it accepts only the agent, so the call must be agent:S_CancelLogin() with
		// no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		com.zenveren.xiguSDKAgent obj = (com.zenveren.xiguSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.xiguSDKAgent");
		obj.S_CancelLogin();
		return 0;
	}

	/// <summary>
	/// Returned by GetClassType so scripts can reach the wrapped System.Type of xiguSDKAgent.
	/// </summary>
	static Type classType = typeof(com.zenveren.xiguSDKAgent);
}
