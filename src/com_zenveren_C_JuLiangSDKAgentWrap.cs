/*
 * Exposes com.zenveren.C_JuLiangSDKAgent to Lua under the global name C_JuLiangSDKAgent. Register
 * gathers static callbacks and one get/set accessor pair into arrays and passes them to
 * LuaScriptMgr.RegisterLib, which must run against a state before any script uses that name. Each
 * callback reads its arguments from the Lua stack by position and converts them to .NET types. It
 * then calls the agent method of the same name and returns how many values it pushed back.
 * Instance methods expect the agent object at stack index 1, so scripts call them with colon
 * syntax, and that object counts toward every argument check.
 */
using LuaInterface;
using System;

public class com_zenveren_C_JuLiangSDKAgentWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] arrayLuaMethod = new LuaMethod[] {
			new LuaMethod("GetInstance", GetInstance),
			new LuaMethod("S_Init", S_Init),
			new LuaMethod("S_Register", S_Register),
			new LuaMethod("S_Pay", S_Pay),
			new LuaMethod("S_Pay2", S_Pay2),
			new LuaMethod("S_Login", S_Login),
			new LuaMethod("S_PredefinedEvent", S_PredefinedEvent),
			new LuaMethod("S_CustomEvent", S_CustomEvent),
			new LuaMethod("New",_Createcom_zenveren_C_JuLiangSDKAgent),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaField[] arrayLuaField = new LuaField[] {
			new LuaField("o_appid", get_o_appid, set_o_appid),
		};
		LuaScriptMgr.RegisterLib(L, "C_JuLiangSDKAgent", typeof(com.zenveren.C_JuLiangSDKAgent), arrayLuaMethod, arrayLuaField, typeof(System.Object));
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _Createcom_zenveren_C_JuLiangSDKAgent(IntPtr L)
	{
		// New builds an agent only when called with no arguments, as in C_JuLiangSDKAgent.New().
		// Calling it with colon syntax puts the class table at index 1, so the call reaches
		// luaL_error instead.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			com.zenveren.C_JuLiangSDKAgent obj = new com.zenveren.C_JuLiangSDKAgent();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: com.zenveren.C_JuLiangSDKAgent.New");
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
	static int get_o_appid(IntPtr L)
	{
		// Index 1 holds the value being indexed. It comes back null when that value does not wrap
		// a .NET object, and the error text then depends on whether it was a plain table or
		// something else such as nil.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_appid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_appid on a nil value");
			}
		}

		com.zenveren.C_JuLiangSDKAgent o_appid = (com.zenveren.C_JuLiangSDKAgent)obj;
		LuaScriptMgr.Push(L, o_appid.o_appid);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_o_appid(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_appid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_appid on a nil value");
			}
		}

		com.zenveren.C_JuLiangSDKAgent o_appid = (com.zenveren.C_JuLiangSDKAgent)obj;
		// For a field assignment Lua passes the object, the key and the new value, so the value
		// sits at index 3 while index 2 holds the name o_appid.
		o_appid.o_appid = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		// Takes no arguments, so scripts must call it with a dot. A colon call adds the class
		// table and fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		com.zenveren.C_JuLiangSDKAgent obj = com.zenveren.C_JuLiangSDKAgent.GetInstance();
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_Init(IntPtr L)
	{
		// Three slots are the agent at index 1 plus the two strings passed to S_Init, so a call
		// like agent:S_Init(a, b) passes the check.
		LuaScriptMgr.CheckArgsCount(L, 3);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.S_Init(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_Register(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.S_Register(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_Pay(IntPtr L)
	{
		// Nine slots are the agent plus eight arguments. The numbers at indices 5 and 9 arrive as
		// doubles, and the int cast truncates toward zero, so 12.9 becomes 12 and -3.7 becomes -3.
		LuaScriptMgr.CheckArgsCount(L, 9);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		string arg5 = LuaScriptMgr.GetLuaString(L, 7);
		bool arg6 = LuaScriptMgr.GetBoolean(L, 8);
		int arg7 = (int)LuaScriptMgr.GetNumber(L, 9);
		obj.S_Pay(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_Pay2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.S_Pay2(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_Login(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.S_Login(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_PredefinedEvent(IntPtr L)
	{
		// No fixed count check is done here, because every slot from index 3 upward is packed into
		// the object array. For example, agent:S_PredefinedEvent("name", 1, "x") leaves 4 on the
		// stack and gives a two-element array. Passing only the name gives count - 2 = 0.
		int count = LuaDLL.lua_gettop(L);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		object[] arg1 = LuaScriptMgr.GetParamsObject(L, 3, count - 2);
		obj.S_PredefinedEvent(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_CustomEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		com.zenveren.C_JuLiangSDKAgent obj = (com.zenveren.C_JuLiangSDKAgent)LuaScriptMgr.GetNetObjectSelf(L, 1, "com.zenveren.C_JuLiangSDKAgent");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Indices 3 and 4 must each hold a Lua array that converts to string[]. The two arrays are
		// passed on as separate parameters.
		string[] arg1 = LuaScriptMgr.GetArrayString(L, 3);
		string[] arg2 = LuaScriptMgr.GetArrayString(L, 4);
		obj.S_CustomEvent(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Returned by GetClassType so scripts can obtain the wrapped System.Type.
	/// </summary>
	static Type classType = typeof(com.zenveren.C_JuLiangSDKAgent);
}
