/*
 * Exposes the static update API of AssetBundleUpdator to Lua as a library named
 * AssetBundleUpdator. Register maps script names to callbacks and pairs nine static fields with
 * getters and setters. Status, error text, URLs, project name, model, server time and two optional
 * URLs live in those static fields, so a value written from a script is what any C# code reading
 * the field sees, and vice versa. The callbacks cover an update check, downloading, applying
 * changes and requesting optional descriptions, plus counters for progress. Several come in pairs:
 * one pushes an enumerator for the caller to step, while its sibling returns nothing to the
 * script.
 */
using System;
using LuaInterface;

public class AssetBundleUpdatorWrap
{
	/// <summary>
	/// Run against a Lua state before scripts use AssetBundleUpdator; scripts call the strings
	/// here, not the C# names.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SaveVersions", SaveVersions),
			new LuaMethod("DownloadRemoteAssetBundle", DownloadRemoteAssetBundle),
			new LuaMethod("CheckUpdateAsync2", CheckUpdateAsync2),
			new LuaMethod("CheckUpdateAsync", CheckUpdateAsync),
			new LuaMethod("getUpdateCount", getUpdateCount),
			new LuaMethod("getUpdateTotalSize", getUpdateTotalSize),
			new LuaMethod("getUpdateFinishSize", getUpdateFinishSize),
			new LuaMethod("DoDownloadAsync", DoDownloadAsync),
			new LuaMethod("DoDownload", DoDownload),
			new LuaMethod("DoApplyChanges", DoApplyChanges),
			new LuaMethod("DoApplyChangesAsync", DoApplyChangesAsync),
			new LuaMethod("getPendingChanges", getPendingChanges),
			new LuaMethod("getTotalChanges", getTotalChanges),
			new LuaMethod("doRequestOptionalDesc", doRequestOptionalDesc),
			new LuaMethod("requestOptionalDesc", requestOptionalDesc),
			new LuaMethod("New", _CreateAssetBundleUpdator),
			new LuaMethod("GetClassType", GetClassType),
		};

		// All nine fields get both a getter and a setter, so a script can overwrite updateStatus
		// or updateErrorMessage as well as read them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("updateStatus", get_updateStatus, set_updateStatus),
			new LuaField("updateErrorMessage", get_updateErrorMessage, set_updateErrorMessage),
			new LuaField("downloadURL", get_downloadURL, set_downloadURL),
			new LuaField("altDownloadURL", get_altDownloadURL, set_altDownloadURL),
			new LuaField("downloadProjectName", get_downloadProjectName, set_downloadProjectName),
			new LuaField("downloadModel", get_downloadModel, set_downloadModel),
			new LuaField("serverUpdateTime", get_serverUpdateTime, set_serverUpdateTime),
			new LuaField("optUrl_1", get_optUrl_1, set_optUrl_1),
			new LuaField("optUrl_2", get_optUrl_2, set_optUrl_2),
		};

		LuaScriptMgr.RegisterLib(L, "AssetBundleUpdator", typeof(AssetBundleUpdator), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAssetBundleUpdator(IntPtr L)
	{
		// Only zero arguments are accepted; anything else raises a Lua error naming
		// AssetBundleUpdator.New.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			// Every callback below calls static members, so this instance holds none of the update
			// state.
			AssetBundleUpdator obj = new AssetBundleUpdator();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: AssetBundleUpdator.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_updateStatus(IntPtr L)
	{
		// updateStatus is an Int32 and reaches Lua as a plain number.
		LuaScriptMgr.Push(L, AssetBundleUpdator.updateStatus);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_updateErrorMessage(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.updateErrorMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadURL(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.downloadURL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_altDownloadURL(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.altDownloadURL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadProjectName(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.downloadProjectName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadModel(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.downloadModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverUpdateTime(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.serverUpdateTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_optUrl_1(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.optUrl_1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_optUrl_2(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleUpdator.optUrl_2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateStatus(IntPtr L)
	{
		// Lua numbers arrive as doubles and the cast truncates toward zero, so 2.9 stored from a
		// script becomes 2 and -1.5 becomes -1.
		AssetBundleUpdator.updateStatus = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateErrorMessage(IntPtr L)
	{
		// A field assignment arrives as table, key, value, so the new string is read from stack
		// position 3 rather than 1.
		AssetBundleUpdator.updateErrorMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadURL(IntPtr L)
	{
		AssetBundleUpdator.downloadURL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_altDownloadURL(IntPtr L)
	{
		AssetBundleUpdator.altDownloadURL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadProjectName(IntPtr L)
	{
		AssetBundleUpdator.downloadProjectName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadModel(IntPtr L)
	{
		AssetBundleUpdator.downloadModel = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverUpdateTime(IntPtr L)
	{
		AssetBundleUpdator.serverUpdateTime = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_optUrl_1(IntPtr L)
	{
		AssetBundleUpdator.optUrl_1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_optUrl_2(IntPtr L)
	{
		AssetBundleUpdator.optUrl_2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SaveVersions(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		AssetBundleUpdator.SaveVersions();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DownloadRemoteAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		// The Lua table in slot 2 is converted to an object array whose entries carry no declared
		// type, so DownloadRemoteAssetBundle must interpret each one itself.
		System.Object[] args = LuaScriptMgr.GetArrayObject<System.Object>(L, 2);
		System.Collections.IEnumerator o = AssetBundleUpdator.DownloadRemoteAssetBundle(url, args);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckUpdateAsync2(IntPtr L)
	{
		// CheckUpdateAsync2 takes the same four strings as CheckUpdateAsync but no callback, so
		// exactly four arguments are required and passing a fifth raises an error.
		LuaScriptMgr.CheckArgsCount(L, 4);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		string downloadModel = LuaScriptMgr.GetLuaString(L, 2);
		string projectName = LuaScriptMgr.GetLuaString(L, 3);
		string curVersion = LuaScriptMgr.GetLuaString(L, 4);
		AssetBundleUpdator.CheckUpdateAsync2(url, downloadModel, projectName, curVersion);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckUpdateAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		string downloadModel = LuaScriptMgr.GetLuaString(L, 2);
		string projectName = LuaScriptMgr.GetLuaString(L, 3);
		string curVersion = LuaScriptMgr.GetLuaString(L, 4);
		// doUpdate is taken as a LuaFunction reference, which lets the C# side call back into the
		// script.
		LuaFunction doUpdate = LuaScriptMgr.GetLuaFunction(L, 5);
		AssetBundleUpdator.CheckUpdateAsync(url, downloadModel, projectName, curVersion, doUpdate);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUpdateCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Int32 o = AssetBundleUpdator.getUpdateCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUpdateTotalSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Sizes are pushed as Int32 and Lua's / divides as floating point, so a total of 4000 with
		// 1000 finished gives 0.25; a total of 0 gives inf or nan rather than an error.
		System.Int32 o = AssetBundleUpdator.getUpdateTotalSize();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUpdateFinishSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Int32 o = AssetBundleUpdator.getUpdateFinishSize();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoDownloadAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Returns nothing to the script, unlike DoDownload, which pushes its enumerator so the
		// caller can step it.
		AssetBundleUpdator.DoDownloadAsync();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoDownload(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Collections.IEnumerator o = AssetBundleUpdator.DoDownload();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoApplyChanges(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// DoApplyChanges pushes its enumerator for the caller to step, while DoApplyChangesAsync
		// below pushes nothing.
		System.Collections.IEnumerator o = AssetBundleUpdator.DoApplyChanges();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoApplyChangesAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		AssetBundleUpdator.DoApplyChangesAsync();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getPendingChanges(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Int32 o = AssetBundleUpdator.getPendingChanges();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTotalChanges(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Int32 o = AssetBundleUpdator.getTotalChanges();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doRequestOptionalDesc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		string projectName = LuaScriptMgr.GetLuaString(L, 2);
		// Counterpart of requestOptionalDesc that takes no optNum and pushes no result back to the
		// script.
		AssetBundleUpdator.doRequestOptionalDesc(url, projectName);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int requestOptionalDesc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string url = LuaScriptMgr.GetLuaString(L, 1);
		string projectName = LuaScriptMgr.GetLuaString(L, 2);
		// optNum is truncated like updateStatus, so 1.7 from a script becomes 1.
		System.Int32 optNum = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		System.Collections.IEnumerator o = AssetBundleUpdator.requestOptionalDesc(url, projectName, optNum);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Set once when the wrapper class is first used and read only by GetClassType.
	/// </summary>
	static System.Type classType = typeof(AssetBundleUpdator);
}
