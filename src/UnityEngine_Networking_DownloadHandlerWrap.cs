/*
 * Lets Lua scripts inspect a web download handler: Register publishes Dispose plus the fields
 * isDone, data and text under the name DownloadHandler. Each getter takes the handler from stack
 * slot 1, raises a Lua error when it is missing, and pushes one value back. Dispose releases the
 * handler through a colon call.
 */
using System;
using LuaInterface;

public class UnityEngine_Networking_DownloadHandlerWrap
{
	static Type classType = typeof(UnityEngine.Networking.DownloadHandler);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Dispose", Dispose),
			new LuaMethod("New", _CreateUnityEngine_Networking_DownloadHandler),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaField[] fields = new LuaField[]
		{
			new LuaField("isDone", get_isDone, null),
			new LuaField("data", get_data, null),
			new LuaField("text", get_text, null),
		};

		LuaScriptMgr.RegisterLib(L, "DownloadHandler", typeof(UnityEngine.Networking.DownloadHandler), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_Networking_DownloadHandler(IntPtr L)
	{
		// No constructor is exposed; New always raises a Lua error.
		LuaDLL.luaL_error(L, "UnityEngine.Networking.DownloadHandler class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isDone(IntPtr L)
	{
		UnityEngine.Networking.DownloadHandler o = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetLuaObject(L, 1);

		// A plain Lua table here means the field was looked up on the wrong object, anything else
		// means indexing nil. luaL_error does not return, so o.isDone is only read on a real
		// handler.
		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isDone");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isDone on a nil value");
			}
		}

		bool arg0 = o.isDone;
		LuaScriptMgr.Push(L, arg0);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_data(IntPtr L)
	{
		UnityEngine.Networking.DownloadHandler o = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name data");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index data on a nil value");
			}
		}

		// Unlike the scalar getters, the bytes go through PushArray, still counting as one result.
		LuaScriptMgr.PushArray(L, o.data);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_text(IntPtr L)
	{
		UnityEngine.Networking.DownloadHandler o = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetLuaObject(L, 1);

		// Same null handling as get_isDone, with the message naming text.
		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name text");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index text on a nil value");
			}
		}

		string arg0 = o.text;
		LuaScriptMgr.Push(L, arg0);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Dispose(IntPtr L)
	{
		// The handler must be argument 1, fetched as self, so scripts call handler:Dispose().
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Networking.DownloadHandler obj = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.DownloadHandler");
		obj.Dispose();
		return 0;
	}
}
