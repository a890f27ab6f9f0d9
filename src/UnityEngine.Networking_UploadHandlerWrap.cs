/*
 * Exposes Unity's UploadHandler to Lua scripts. Register builds a method table and a property
 * table and hands both to LuaScriptMgr.RegisterLib under the name "UploadHandler". Each callback
 * receives the Lua state and reads the target object from stack slot 1. It then touches one
 * member, pushes any result and returns how many values it pushed. Scripts can read data,
 * contentType and progress, assign contentType and call Dispose, but cannot construct an
 * UploadHandler.
 */
using System;
using LuaInterface;

public class UnityEngine_Networking_UploadHandlerWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Dispose", Dispose),
			new LuaMethod("New", _CreateUnityEngine_Networking_UploadHandler),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaField[] fields = new LuaField[]
		{
			new LuaField("data", get_data, null),
			new LuaField("contentType", get_contentType, set_contentType),
			new LuaField("progress", get_progress, null),
		};
		LuaScriptMgr.RegisterLib(L, "UploadHandler", typeof(UnityEngine.Networking.UploadHandler), regs, fields, typeof(object));
	}
	
	/// <summary>
	/// "New" is mapped to this callback so that a script trying to construct an UploadHandler gets
	/// a Lua error instead; the callback pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_Networking_UploadHandler(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UnityEngine.Networking.UploadHandler class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_data(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UploadHandler obj = (UnityEngine.Networking.UploadHandler)o;
		// A null object arises in two cases. A table at slot 1 means the script named a member
		// this object lacks, while any other value is reported as indexing nil. Every accessor
		// below repeats this same check with its own member name.
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "data");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "data" + " on a nil value");
		}
		LuaScriptMgr.PushArray(L, obj.data);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_contentType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UploadHandler obj = (UnityEngine.Networking.UploadHandler)o;
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "contentType");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "contentType" + " on a nil value");
		}
		LuaScriptMgr.Push(L, obj.contentType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_progress(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UploadHandler obj = (UnityEngine.Networking.UploadHandler)o;
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "progress");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "progress" + " on a nil value");
		}
		LuaScriptMgr.Push(L, obj.progress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_contentType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UploadHandler obj = (UnityEngine.Networking.UploadHandler)o;
		if(obj == null)
		{
			if(LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + "contentType");
			else
				LuaDLL.luaL_error(L, "attempt to index " + "contentType" + " on a nil value");
		}
		// For an assignment, slot 1 holds the object, slot 2 the member name and slot 3 the new
		// value, so the string is read from slot 3.
		string arg0 = LuaScriptMgr.GetString(L, 3);
		obj.contentType = arg0;
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Dispose(IntPtr L)
	{
		// Exactly one argument, the handler itself, is accepted. It is fetched with
		// GetNetObjectSelf as a plain .NET object, not through the Unity-object path the layout
		// wrapper uses.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Networking.UploadHandler obj = (UnityEngine.Networking.UploadHandler)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UploadHandler");
		obj.Dispose();
		return 0;
	}

	/// <summary>
	/// This static field is set when the class is first used, so GetClassType always has a value to
	/// push.
	/// </summary>
	static Type classType = typeof(UnityEngine.Networking.UploadHandler);
}
