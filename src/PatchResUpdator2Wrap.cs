/*
 * Exposes the static state and static operations of PatchResUpdator2 to Lua under the global name
 * PatchResUpdator2. Register must run against a Lua state before scripts use that name; it hands
 * one table of method callbacks and one table of getter and setter pairs to
 * LuaScriptMgr.RegisterLib. Every field accessor reads or writes a static member of
 * PatchResUpdator2, so all Lua references, including objects made by New, see the same shared
 * values. Method callbacks check the Lua argument count, convert stack arguments to C# values,
 * call the static method and return how many results they pushed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class PatchResUpdator2Wrap
{
	public static void Register(IntPtr L)
	{

		// Each string is the name scripts call, bound to the callback beside it, so changing a
		// string changes the script-facing API even though the C# method keeps its name.
		LuaMethod[] methods = new LuaMethod[]{
			new LuaMethod("init", init),
			new LuaMethod("loadVersion", loadVersion),
			new LuaMethod("saveVersion", saveVersion),
			new LuaMethod("CheckUpdate", CheckUpdate),
			new LuaMethod("DoDownload", DoDownload),
			new LuaMethod("doBuildAtlas", doBuildAtlas),
			new LuaMethod("buildAtlas", buildAtlas),
			new LuaMethod("New", _CreatePatchResUpdator2),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter with a setter; a static member left out of this table cannot
		// be read or written from Lua through this wrapper.
		LuaField[] fields = new LuaField[]{
			new LuaField("updateStatus", get_updateStatus, set_updateStatus),
			new LuaField("downloadUrl_1", get_downloadUrl_1, set_downloadUrl_1),
			new LuaField("downloadUrl_2", get_downloadUrl_2, set_downloadUrl_2),
			new LuaField("sumSize", get_sumSize, set_sumSize),
			new LuaField("downloadSize", get_downloadSize, set_downloadSize),
			new LuaField("versionName", get_versionName, set_versionName),
			new LuaField("errorMsg", get_errorMsg, set_errorMsg),
			new LuaField("assetPacker", get_assetPacker, set_assetPacker),
		};

		LuaScriptMgr.RegisterLib(L, "PatchResUpdator2", typeof(PatchResUpdator2), methods, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePatchResUpdator2(IntPtr L)
	{
		// Only a call with no arguments creates an instance; PatchResUpdator2.New(1), for example,
		// raises a Lua error through luaL_error, which does not return normally, so the final
		// return 0 is only a formal fallback.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			PatchResUpdator2 obj = new PatchResUpdator2();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PatchResUpdator2.New");
		}

		return 0;
	}

	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(PatchResUpdator2);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getters push the current static value and return 1, the number of results left on the Lua
	/// stack for the caller.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_updateStatus(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.updateStatus);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadUrl_1(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.downloadUrl_1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadUrl_2(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.downloadUrl_2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sumSize(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.sumSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadSize(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.downloadSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_versionName(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.versionName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_errorMsg(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.errorMsg);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_assetPacker(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator2.assetPacker);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateStatus(IntPtr L)
	{
		// Setters read the new value from stack index 3, after the object and the field name. Lua
		// numbers arrive as doubles and the int cast truncates toward zero, so assigning 12.9
		// stores 12 and assigning -1.5 stores -1.
		PatchResUpdator2.updateStatus = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadUrl_1(IntPtr L)
	{
		PatchResUpdator2.downloadUrl_1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadUrl_2(IntPtr L)
	{
		PatchResUpdator2.downloadUrl_2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sumSize(IntPtr L)
	{
		PatchResUpdator2.sumSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadSize(IntPtr L)
	{
		PatchResUpdator2.downloadSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_versionName(IntPtr L)
	{
		PatchResUpdator2.versionName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_errorMsg(IntPtr L)
	{
		PatchResUpdator2.errorMsg = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_assetPacker(IntPtr L)
	{
		// The value is converted through GetUnityObject for the AssetPacker type, since this field
		// holds a Unity object rather than a number or string.
		PatchResUpdator2.assetPacker = (DaVikingCode.AssetPacker.AssetPacker)LuaScriptMgr.GetUnityObject(L, 3, typeof(DaVikingCode.AssetPacker.AssetPacker));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int init(IntPtr L)
	{
		// The argument count is verified before the static call, so init, loadVersion, saveVersion
		// and DoDownload all expect no Lua arguments.
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator2.init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator2.loadVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int saveVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator2.saveVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single argument at index 1 is converted to a C# string and passed through unchanged;
		// nothing is returned to Lua.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		PatchResUpdator2.CheckUpdate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoDownload(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator2.DoDownload();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doBuildAtlas(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The GameObject is taken from index 1; doBuildAtlas pushes nothing back, unlike
		// buildAtlas below.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		PatchResUpdator2.doBuildAtlas(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int buildAtlas(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// The wrapper does not advance the returned IEnumerator; it pushes it as the single
		// result, so running it is left to whatever Lua code receives it.
		IEnumerator o = PatchResUpdator2.buildAtlas(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
