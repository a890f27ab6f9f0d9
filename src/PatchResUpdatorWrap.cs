/*
 * Exposes the static members of PatchResUpdator to Lua under the global name PatchResUpdator,
 * following the same pattern as the PatchResUpdator2 wrapper but with a patchAtlas field and a
 * loadAtlas method in place of versionName, assetPacker and the atlas-building calls. Register
 * builds the callback tables and passes them to LuaScriptMgr.RegisterLib; after that, Lua reads
 * and writes of the listed fields go to static members shared by every Lua reference. Method
 * callbacks check the argument count, call the static method and return the number of values they
 * pushed.
 */
using System;
using LuaInterface;

public class PatchResUpdatorWrap
{
	public static void Register(IntPtr L)
	{
		// Each string is the name scripts call; loadAtlas is the only atlas operation this wrapper
		// offers.
		LuaMethod[] methods = new LuaMethod[]{
			new LuaMethod("init", init),
			new LuaMethod("loadVersion", loadVersion),
			new LuaMethod("saveVersion", saveVersion),
			new LuaMethod("CheckUpdate", CheckUpdate),
			new LuaMethod("DoDownload", DoDownload),
			new LuaMethod("loadAtlas", loadAtlas),
			new LuaMethod("New", _CreatePatchResUpdator),
			new LuaMethod("GetClassType", GetClassType),
		};

		// updateStatus, sumSize and downloadSize are numeric, downloadUrl_1, downloadUrl_2 and
		// errorMsg are strings, and patchAtlas is an object, and each setter below converts its
		// value to match.
		LuaField[] fields = new LuaField[]{
			new LuaField("updateStatus", get_updateStatus, set_updateStatus),
			new LuaField("downloadUrl_1", get_downloadUrl_1, set_downloadUrl_1),
			new LuaField("downloadUrl_2", get_downloadUrl_2, set_downloadUrl_2),
			new LuaField("sumSize", get_sumSize, set_sumSize),
			new LuaField("downloadSize", get_downloadSize, set_downloadSize),
			new LuaField("errorMsg", get_errorMsg, set_errorMsg),
			new LuaField("patchAtlas", get_patchAtlas, set_patchAtlas),
		};

		LuaScriptMgr.RegisterLib(L, "PatchResUpdator", typeof(PatchResUpdator), methods, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePatchResUpdator(IntPtr L)
	{
		// Only a call with no arguments creates an instance; any argument raises a Lua error
		// through luaL_error, so the final return 0 is only a formal fallback.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			PatchResUpdator obj = new PatchResUpdator();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PatchResUpdator.New");
		}

		return 0;
	}

	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(PatchResUpdator);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getters push the current static value and return 1, the count of results on the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_updateStatus(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator.updateStatus);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadUrl_1(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator.downloadUrl_1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadUrl_2(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator.downloadUrl_2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sumSize(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator.sumSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadSize(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator.downloadSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_errorMsg(IntPtr L)
	{
		LuaScriptMgr.Push(L, PatchResUpdator.errorMsg);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_patchAtlas(IntPtr L)
	{
		// PushObject is used here, as in New, because PatchAtlas is an object rather than one of
		// the number or string values the other getters push.
		LuaScriptMgr.PushObject(L, PatchResUpdator.patchAtlas);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateStatus(IntPtr L)
	{
		// The value sits at stack index 3, after the object and field name; the int cast
		// truncates, so 7.8 becomes 7.
		PatchResUpdator.updateStatus = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadUrl_1(IntPtr L)
	{
		PatchResUpdator.downloadUrl_1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadUrl_2(IntPtr L)
	{
		PatchResUpdator.downloadUrl_2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sumSize(IntPtr L)
	{
		PatchResUpdator.sumSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadSize(IntPtr L)
	{
		PatchResUpdator.downloadSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_errorMsg(IntPtr L)
	{
		PatchResUpdator.errorMsg = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_patchAtlas(IntPtr L)
	{
		// GetNetObject converts the value at index 3 as a plain .NET object of type PatchAtlas,
		// not as a Unity object.
		PatchResUpdator.patchAtlas = (PatchAtlas)LuaScriptMgr.GetNetObject(L, 3, typeof(PatchAtlas));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int init(IntPtr L)
	{
		// The argument count is verified before the static call, so init, loadVersion,
		// saveVersion, DoDownload and loadAtlas all expect no Lua arguments.
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator.init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator.loadVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int saveVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator.saveVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single argument at index 1 is converted to a C# string and passed through unchanged;
		// nothing is returned to Lua.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		PatchResUpdator.CheckUpdate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoDownload(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator.DoDownload();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int loadAtlas(IntPtr L)
	{
		// loadAtlas pushes nothing back, so this call gives Lua no result value.
		LuaScriptMgr.CheckArgsCount(L, 0);
		PatchResUpdator.loadAtlas();
		return 0;
	}
}
