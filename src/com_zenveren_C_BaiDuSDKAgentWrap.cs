/*
 * Lets Lua scripts report player events through com.zenveren.C_BaiDuSDKAgent. A script gets an
 * agent from GetInstance or New, then calls Init and the Send methods on it with colon syntax.
 * Each of those callbacks therefore finds the agent as self at stack index 1 and its single
 * argument at index 2. Only New, GetInstance and GetClassType push a value back, and every
 * callback returns the number of values it pushed.
 */
using System;
using LuaInterface;

public class com_zenveren_C_BaiDuSDKAgentWrap
{
	static Type classType = typeof(com.zenveren.C_BaiDuSDKAgent);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetInstance", GetInstance),
			new LuaMethod("Init", Init),
			new LuaMethod("SendRegister", SendRegister),
			new LuaMethod("SendLogin", SendLogin),
			new LuaMethod("SendCreateRole", SendCreateRole),
			new LuaMethod("SendUpLevel", SendUpLevel),
			new LuaMethod("SendPay", SendPay),
			new LuaMethod("New", _Createcom_zenveren_C_BaiDuSDKAgent),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		// The library is published under the class name without its namespace, with object as its
		// base type and no fields.
		LuaScriptMgr.RegisterLib(L, "C_BaiDuSDKAgent", typeof(com.zenveren.C_BaiDuSDKAgent), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _Createcom_zenveren_C_BaiDuSDKAgent(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 0)
		{
			com.zenveren.C_BaiDuSDKAgent obj = new com.zenveren.C_BaiDuSDKAgent();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: com.zenveren.C_BaiDuSDKAgent.New");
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
	static int GetInstance(IntPtr L)
	{
		// Takes no arguments, so Lua calls GetInstance with a dot; the returned agent is pushed as
		// an object that later colon calls hand back as self.
		LuaScriptMgr.CheckArgsCount(L, 0);
		com.zenveren.C_BaiDuSDKAgent o = com.zenveren.C_BaiDuSDKAgent.GetInstance();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Init takes only self, so the expected count is 1; a dot call with no agent fails the
		// count check before any cast.
		com.zenveren.C_BaiDuSDKAgent obj = (com.zenveren.C_BaiDuSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_BaiDuSDKAgent");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendRegister(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_BaiDuSDKAgent obj = (com.zenveren.C_BaiDuSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_BaiDuSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendRegister(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_BaiDuSDKAgent obj = (com.zenveren.C_BaiDuSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_BaiDuSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendLogin(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendCreateRole(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_BaiDuSDKAgent obj = (com.zenveren.C_BaiDuSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_BaiDuSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendCreateRole(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendUpLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_BaiDuSDKAgent obj = (com.zenveren.C_BaiDuSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_BaiDuSDKAgent");
		// The Lua number is cast to int, which drops any fraction toward zero: a level of 12.9
		// reaches the agent as 12.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SendUpLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_BaiDuSDKAgent obj = (com.zenveren.C_BaiDuSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_BaiDuSDKAgent");
		// The payment amount is truncated the same way, so 6.5 arrives as 6.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SendPay(arg0);
		return 0;
	}
}
