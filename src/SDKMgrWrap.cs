/*
 * Exposes the SDKMgr component to Lua through LuaInterface. Register builds a table of method
 * wrappers and a table of field accessors, then passes both to LuaScriptMgr.RegisterLib under the
 * Lua name "SDKMgr". Each method wrapper checks the Lua argument count, reads the SDKMgr self from
 * stack slot 1 and any further arguments from slot 2 onward, forwards the call, and returns how
 * many results it pushed. Field getters and setters resolve the object from slot 1, and setters
 * read the new value from slot 3. The only static state is the cached class type; all other data
 * lives on the SDKMgr instance. Register must run on a Lua state before any script touches SDKMgr.
 */
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
public class SDKMgrWrap
{
	/// <summary>
	/// Builds the registration tables for the Lua state L and hands them to LuaScriptMgr in one
	/// call. Every wrapper below is reachable from Lua only through an entry in these tables, so a
	/// new SDKMgr member needs both a wrapper and an entry here.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-visible name with its wrapper. Most names match the SDKMgr method
		// they forward to, but "New" maps to _CreateSDKMgr and the "__eq" metamethod maps to
		// Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("S_SetCallback", S_SetCallback),
			new LuaMethod("Login", Login),
			new LuaMethod("LogOut", LogOut),
			new LuaMethod("QGRoleInfo", QGRoleInfo),
			new LuaMethod("QGOrderInfo", QGOrderInfo),
			new LuaMethod("CreteRoleFinish", CreteRoleFinish),
			new LuaMethod("GetVersion", GetVersion),
			new LuaMethod("StartUpdateGame", StartUpdateGame),
			new LuaMethod("UpdateGame", UpdateGame),
			new LuaMethod("IOSDownload", IOSDownload),
			new LuaMethod("Pay", Pay),
			new LuaMethod("ZhiFuBaoPay", ZhiFuBaoPay),
			new LuaMethod("OnProfileSignIn", OnProfileSignIn),
			new LuaMethod("OnProfileSignOff", OnProfileSignOff),
			new LuaMethod("UmengPay", UmengPay),
			new LuaMethod("LoginSuccessCallBack", LoginSuccessCallBack),
			new LuaMethod("StartLogin", StartLogin),
			new LuaMethod("getAccessToken", getAccessToken),
			new LuaMethod("InvalidTocken", InvalidTocken),
			new LuaMethod("getRefreshTocken", getRefreshTocken),
			new LuaMethod("LoginFail", LoginFail),
			new LuaMethod("GetVersionCallBack", GetVersionCallBack),
			new LuaMethod("DownloadCallBack", DownloadCallBack),
			new LuaMethod("WifiStateCallBack", WifiStateCallBack),
			new LuaMethod("BatteryCallBack", BatteryCallBack),
			new LuaMethod("SetPlatformCallBack", SetPlatformCallBack),
			new LuaMethod("SetOpenLogCallBack", SetOpenLogCallBack),
			new LuaMethod("PayCallBack", PayCallBack),
			new LuaMethod("NotchCallBack", NotchCallBack),
			new LuaMethod("UMEventReport", UMEventReport),
			new LuaMethod("onRequestPermissionsResult", onRequestPermissionsResult),
			new LuaMethod("IosPay", IosPay),
			new LuaMethod("IosPayCallback", IosPayCallback),
			new LuaMethod("New", _CreateSDKMgr),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry supplies a getter and a setter for one SDKMgr member. Instance is given a
		// null setter, so Lua has no assignment path for it and can only read the shared instance.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("APP_ID", get_APP_ID, set_APP_ID),
			new LuaField("AppSecret", get_AppSecret, set_AppSecret),
			new LuaField("Partnerid", get_Partnerid, set_Partnerid),
			new LuaField("SIGNKEY", get_SIGNKEY, set_SIGNKEY),
			new LuaField("updateUrl", get_updateUrl, set_updateUrl),
			new LuaField("isLiuhaiDevice", get_isLiuhaiDevice, set_isLiuhaiDevice),
			new LuaField("liuhaiWidth", get_liuhaiWidth, set_liuhaiWidth),
			new LuaField("toolBar", get_toolBar, set_toolBar),
			new LuaField("screenOrientation", get_screenOrientation, set_screenOrientation),
			new LuaField("onRequestPermissionsResultCallbackDic", get_onRequestPermissionsResultCallbackDic, set_onRequestPermissionsResultCallbackDic),
			new LuaField("Instance", get_Instance, null),
		};

		// Registers everything under the name "SDKMgr", with typeof(SDKMgr) as the bound type and
		// MonoBehaviour named as its base type.
		LuaScriptMgr.RegisterLib(L, "SDKMgr", typeof(SDKMgr), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// This attribute lets native Lua code call the static method when builds are compiled ahead of
	/// time. Every wrapper in the class carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSDKMgr(IntPtr L)
	{
		// "New" always raises a Lua error instead of building an object. Scripts therefore get an
		// SDKMgr through the Instance field rather than by constructing one.
		LuaDLL.luaL_error(L, "SDKMgr class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Resolved once when the class is initialised and reused by each GetClassType call.
	/// </summary>
	static Type classType = typeof(SDKMgr);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type object itself as the single return value.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_APP_ID(IntPtr L)
	{
		// Slot 1 holds the object being indexed. A Lua field read arrives as (object, key), so
		// only slot 1 matters here.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			// A null object has two error cases. If slot 1 is a table, such as the class table
			// itself, the member is reported as unknown. Any other value, such as nil, is reported
			// as indexing a nil value.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name APP_ID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index APP_ID on a nil value");
			}
		}

		// In standard Lua, luaL_error raises an error and does not return. So this line is reached
		// only with a non-null object, and the value is pushed as the one result.
		LuaScriptMgr.Push(L, obj.APP_ID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AppSecret(IntPtr L)
	{
		// The same lookup and error pattern as get_APP_ID, applied to AppSecret.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name AppSecret");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index AppSecret on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.AppSecret);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Partnerid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Partnerid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Partnerid on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Partnerid);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SIGNKEY(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SIGNKEY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SIGNKEY on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.SIGNKEY);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_updateUrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updateUrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updateUrl on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.updateUrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLiuhaiDevice(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isLiuhaiDevice");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isLiuhaiDevice on a nil value");
			}
		}

		// isLiuhaiDevice is pushed as a Lua boolean.
		LuaScriptMgr.Push(L, obj.isLiuhaiDevice);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_liuhaiWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name liuhaiWidth");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index liuhaiWidth on a nil value");
			}
		}

		// liuhaiWidth is stored as a float on the C# side and reaches Lua as a number.
		LuaScriptMgr.Push(L, obj.liuhaiWidth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_toolBar(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name toolBar");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index toolBar on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.toolBar);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_screenOrientation(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name screenOrientation");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index screenOrientation on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.screenOrientation);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onRequestPermissionsResultCallbackDic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onRequestPermissionsResultCallbackDic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onRequestPermissionsResultCallbackDic on a nil value");
			}
		}

		// This getter uses PushObject rather than Push. Lua receives a handle to the live
		// dictionary, so changes made through that handle affect the instance's own dictionary.
		LuaScriptMgr.PushObject(L, obj.onRequestPermissionsResultCallbackDic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// This is the only accessor that needs no object in slot 1. It reads the static
		// SDKMgr.Instance.
		LuaScriptMgr.Push(L, SDKMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_APP_ID(IntPtr L)
	{
		// Setters resolve the target the same way as getters and raise the same two errors when it
		// is null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name APP_ID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index APP_ID on a nil value");
			}
		}

		// A Lua field assignment arrives as (object, key, value), so the new value sits in slot 3
		// and the key in slot 2 is ignored.
		obj.APP_ID = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_AppSecret(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name AppSecret");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index AppSecret on a nil value");
			}
		}

		obj.AppSecret = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Partnerid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Partnerid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Partnerid on a nil value");
			}
		}

		obj.Partnerid = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SIGNKEY(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name SIGNKEY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index SIGNKEY on a nil value");
			}
		}

		obj.SIGNKEY = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateUrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updateUrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updateUrl on a nil value");
			}
		}

		obj.updateUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isLiuhaiDevice(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isLiuhaiDevice");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isLiuhaiDevice on a nil value");
			}
		}

		// The value in slot 3 is read as a boolean before it is stored.
		obj.isLiuhaiDevice = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_liuhaiWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name liuhaiWidth");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index liuhaiWidth on a nil value");
			}
		}

		// Lua numbers are doubles, so this assignment narrows the value to float. Precision beyond
		// float range is lost.
		obj.liuhaiWidth = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_toolBar(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name toolBar");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index toolBar on a nil value");
			}
		}

		// The same double-to-float narrowing as liuhaiWidth.
		obj.toolBar = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_screenOrientation(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name screenOrientation");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index screenOrientation on a nil value");
			}
		}

		// The (int) cast truncates toward zero. For example, 1.7 is stored as 1 and -1.7 as -1.
		obj.screenOrientation = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onRequestPermissionsResultCallbackDic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SDKMgr obj = (SDKMgr)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onRequestPermissionsResultCallbackDic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onRequestPermissionsResultCallbackDic on a nil value");
			}
		}

		// The value in slot 3 is requested as a Dictionary<int, Action> object and cast to that
		// type before it replaces the whole dictionary reference.
		obj.onRequestPermissionsResultCallbackDic = (Dictionary<int, Action>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, Action>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_SetCallback(IntPtr L)
	{
		// The count includes self. Lua must call sdk:S_SetCallback(fn) with colon syntax, giving
		// exactly two stack values.
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		// The callback is expected to take an int and four strings. It is read as a .NET delegate
		// object of exactly that shape from slot 2.
		Action<int, string, string, string, string> arg0 = (Action<int, string, string, string, string>)LuaScriptMgr.GetNetObject(L, 2, typeof(Action<int, string, string, string, string>));
		obj.S_SetCallback(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Login(IntPtr L)
	{
		// A count of 1 means only self is passed. For example, sdk:Login() puts one value on the
		// stack, and sdk.Login() with a dot would put none.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		obj.Login();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogOut(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		obj.LogOut();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QGRoleInfo(IntPtr L)
	{
		// Six stack values are self plus five strings, read from slots 2 to 6 in order and passed
		// positionally.
		LuaScriptMgr.CheckArgsCount(L, 6);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		obj.QGRoleInfo(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QGOrderInfo(IntPtr L)
	{
		// Seven stack values are self plus six arguments. All are strings except slot 5.
		LuaScriptMgr.CheckArgsCount(L, 7);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		// The fourth argument is the only number in this call and is read as a double.
		double arg3 = (double)LuaScriptMgr.GetNumber(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		string arg5 = LuaScriptMgr.GetLuaString(L, 7);
		obj.QGOrderInfo(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreteRoleFinish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CreteRoleFinish(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		// No result is pushed here. Any version information has to come back through another path,
		// such as GetVersionCallBack.
		obj.GetVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartUpdateGame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.StartUpdateGame(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateGame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		obj.UpdateGame();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IOSDownload(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		obj.IOSDownload();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Pay(IntPtr L)
	{
		// Four stack values are self plus three strings, read from slots 2, 3 and 4.
		LuaScriptMgr.CheckArgsCount(L, 4);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		obj.Pay(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ZhiFuBaoPay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.ZhiFuBaoPay(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnProfileSignIn(IntPtr L)
	{
		// Three stack values are self plus two strings.
		LuaScriptMgr.CheckArgsCount(L, 3);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.OnProfileSignIn(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnProfileSignOff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		obj.OnProfileSignOff();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UmengPay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		// Both arguments are read as Lua numbers rather than strings. Passing a string here does
		// not go through the string path used by the other wrappers.
		double arg0 = (double)LuaScriptMgr.GetNumber(L, 2);
		double arg1 = (double)LuaScriptMgr.GetNumber(L, 3);
		obj.UmengPay(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginSuccessCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The callback-named methods are also registered for Lua, so scripts can invoke them
		// directly with one string argument, the same as any other method.
		obj.LoginSuccessCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.StartLogin(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAccessToken(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Returns one result. The wrapper only pushes the IEnumerator that SDKMgr returns, and
		// nothing here iterates it, so the Lua code that receives it decides whether and when it
		// runs.
		IEnumerator o = obj.getAccessToken(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InvalidTocken(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		// Takes three strings and, like getAccessToken, pushes the returned IEnumerator as its
		// single result.
		IEnumerator o = obj.InvalidTocken(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getRefreshTocken(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Takes one string and pushes the returned IEnumerator without advancing it.
		IEnumerator o = obj.getRefreshTocken(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginFail(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.LoginFail(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVersionCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.GetVersionCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DownloadCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.DownloadCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WifiStateCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.WifiStateCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BatteryCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.BatteryCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPlatformCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		// Takes only self and pushes nothing.
		obj.SetPlatformCallBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOpenLogCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		obj.SetOpenLogCallBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.PayCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NotchCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Like the other callback wrappers, this forwards a single string from slot 2 unchanged.
		obj.NotchCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UMEventReport(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		// Two strings follow self, in slots 2 and 3.
		obj.UMEventReport(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onRequestPermissionsResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Forwards one string. SDKMgr decides how it relates to
		// onRequestPermissionsResultCallbackDic, which this wrapper does not touch.
		obj.onRequestPermissionsResult(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IosPay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The second argument is truncated to int. For example, 6.9 becomes 6.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.IosPay(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IosPayCallback(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SDKMgr obj = (SDKMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SDKMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Forwards one string from slot 2 and returns no results.
		obj.IosPayCallback(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Lua calls __eq with the two operands in slots 1 and 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// "as" yields null for any value that is not a UnityEngine.Object, so two such non-Unity
		// operands both become null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's overloaded ==, which treats a destroyed object as equal
		// to null. Two non-Unity operands, both null after the casts above, compare equal.
		bool o = obj1 == obj2;
		// The comparison result is pushed as the single boolean that Lua's == expects.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
