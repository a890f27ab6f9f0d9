/*
 * Gives Lua scripts the event-reporting calls of com.zenveren.C_GuangDianTongSDKAgent, using the
 * same stack pattern as the other agent binding: the agent comes first as self and the event data
 * follows. Unlike that binding, it adds separate registration-finish and login-finish reports and
 * a payment-way report. Its payment call carries three strings plus an integer instead of one
 * number.
 */
using System;
using LuaInterface;

public class com_zenveren_C_GuangDianTongSDKAgentWrap
{
	static Type classType = typeof(com.zenveren.C_GuangDianTongSDKAgent);

	public static void Register(IntPtr L)
	{
		// Every name here becomes a field of the Lua library table; SendRegister and
		// SendRegisterFinish are distinct entries that each forward to their own agent method.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetInstance", GetInstance),
			new LuaMethod("Init", Init),
			new LuaMethod("SendRegister", SendRegister),
			new LuaMethod("SendRegisterFinish", SendRegisterFinish),
			new LuaMethod("SendLoginFinish", SendLoginFinish),
			new LuaMethod("SendCreateRole", SendCreateRole),
			new LuaMethod("SendUpLevel", SendUpLevel),
			new LuaMethod("SendPayWay", SendPayWay),
			new LuaMethod("SendPay", SendPay),
			new LuaMethod("New", _Createcom_zenveren_C_GuangDianTongSDKAgent),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "C_GuangDianTongSDKAgent", typeof(com.zenveren.C_GuangDianTongSDKAgent), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _Createcom_zenveren_C_GuangDianTongSDKAgent(IntPtr L)
	{
		// Only an empty stack builds an agent; New(x) raises a Lua error naming
		// com.zenveren.C_GuangDianTongSDKAgent.New.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			com.zenveren.C_GuangDianTongSDKAgent obj = new com.zenveren.C_GuangDianTongSDKAgent();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: com.zenveren.C_GuangDianTongSDKAgent.New");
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
		// GetInstance is static on the agent class, so it expects zero arguments and pushes
		// whatever instance that method returns.
		LuaScriptMgr.CheckArgsCount(L, 0);
		com.zenveren.C_GuangDianTongSDKAgent o = com.zenveren.C_GuangDianTongSDKAgent.GetInstance();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObjectSelf reads index 1 as the agent, checked against the full type name; a dot
		// call without the agent never gets here because the count check fails first.
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendRegister(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendRegister(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendRegisterFinish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendRegisterFinish(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendLoginFinish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendLoginFinish(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendCreateRole(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendCreateRole(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendUpLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		// The level is cast from the Lua number to int, so 30.7 becomes 30.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SendUpLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPayWay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		// Takes one string after self, so the count is 2 even though the script passes only one
		// value in its argument list.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SendPayWay(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPay(IntPtr L)
	{
		// Needs five stack slots: self, three strings at indices 2 to 4, and an integer at 5. For
		// example, agent:SendPay("a", "b", "c", 6) gives a top of 5, while leaving any argument
		// off fails the count.
		LuaScriptMgr.CheckArgsCount(L, 5);
		com.zenveren.C_GuangDianTongSDKAgent obj = (com.zenveren.C_GuangDianTongSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_GuangDianTongSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		// Only the last argument is numeric, and it is truncated toward zero, so 9.99 arrives as
		// 9.
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
		obj.SendPay(arg0, arg1, arg2, arg3);
		return 0;
	}
}
