/*
 * Exposes the static asset-loading API of AssetBundleManager to Lua as a library table named
 * AssetBundleManager. Register builds two tables and hands both to LuaScriptMgr: one maps script
 * names to callbacks, the other pairs getter and setter callbacks for four static fields. Every
 * callback reads its arguments from the Lua stack starting at position 1 and forwards them to the
 * matching static member. It then pushes any result back and returns how many values it pushed.
 * Members that return an IEnumerator hand that enumerator to the script as returned, so the caller
 * decides when it is stepped.
 */
using System;
using LuaInterface;

public class AssetBundleManagerWrap
{
	/// <summary>
	/// Must run against a Lua state before any script touches AssetBundleManager. Scripts call the
	/// strings given here, not the C# method names, so renaming a string breaks existing scripts
	/// while renaming a callback only changes this table.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GenerateFileList", GenerateFileList),
			new LuaMethod("Init", Init),
			new LuaMethod("LoadBuiltinAssetBundle", LoadBuiltinAssetBundle),
			new LuaMethod("gc", gc),
			new LuaMethod("LoadAssetBundle", LoadAssetBundle),
			new LuaMethod("LoadAssetBundleSync", LoadAssetBundleSync),
			new LuaMethod("GetLoadedAssetBundle", GetLoadedAssetBundle),
			new LuaMethod("UnloadAssetBundle", UnloadAssetBundle),
			new LuaMethod("UnloadAll", UnloadAll),
			new LuaMethod("LoadScene", LoadScene),
			new LuaMethod("IsResourceExists", IsResourceExists),
			new LuaMethod("DoLoadResourceAsync", DoLoadResourceAsync),
			new LuaMethod("LoadResourceAsync", LoadResourceAsync),
			new LuaMethod("LoadResourceSync", LoadResourceSync),
			new LuaMethod("IsUIResource", IsUIResource),
			new LuaMethod("OnFileBeginUpdate", OnFileBeginUpdate),
			new LuaMethod("OnFileUpdated", OnFileUpdated),
			new LuaMethod("LoadPackageFile", LoadPackageFile),
			new LuaMethod("S_ReplaceMesh", S_ReplaceMesh),
			new LuaMethod("S_ReplaceEffect", S_ReplaceEffect),
			new LuaMethod("New", _CreateAssetBundleManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry binds one static field to a getter and a setter, so scripts read and write
		// shared static state directly; a write from Lua replaces the value for every C# caller
		// too.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("ready", get_ready, set_ready),
			new LuaField("loadingScene", get_loadingScene, set_loadingScene),
			new LuaField("asyncOpt", get_asyncOpt, set_asyncOpt),
			new LuaField("low2OriRes", get_low2OriRes, set_low2OriRes),
		};

		LuaScriptMgr.RegisterLib(L, "AssetBundleManager", typeof(AssetBundleManager), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAssetBundleManager(IntPtr L)
	{
		// Only the zero-argument form is accepted; any argument makes the call fail with an error
		// naming AssetBundleManager.New.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			// Every other callback here calls static members, so the instance created here carries
			// none of the state they use.
			AssetBundleManager obj = new AssetBundleManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: AssetBundleManager.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// classType is cached once in a static field, so each call pushes the same Type object.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ready(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleManager.ready);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loadingScene(IntPtr L)
	{
		LuaScriptMgr.Push(L, AssetBundleManager.loadingScene);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_asyncOpt(IntPtr L)
	{
		// PushObject hands the script a reference to the same AsyncOperation rather than a
		// converted value.
		LuaScriptMgr.PushObject(L, AssetBundleManager.asyncOpt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_low2OriRes(IntPtr L)
	{
		// The dictionary goes to Lua as an object reference, so entries a script adds through it
		// land in the same map C# reads.
		LuaScriptMgr.PushObject(L, AssetBundleManager.low2OriRes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ready(IntPtr L)
	{
		// A field assignment from Lua arrives as table, key, value, so the new value is read from
		// stack position 3 rather than 1.
		AssetBundleManager.ready = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_loadingScene(IntPtr L)
	{
		AssetBundleManager.loadingScene = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_asyncOpt(IntPtr L)
	{
		AssetBundleManager.asyncOpt = (UnityEngine.AsyncOperation)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.AsyncOperation));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_low2OriRes(IntPtr L)
	{
		// The assigned dictionary replaces the whole map by reference; nothing from the previous
		// map is kept or merged.
		AssetBundleManager.low2OriRes = (System.Collections.Generic.Dictionary<string, string>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string, string>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GenerateFileList(IntPtr L)
	{
		// CheckArgsCount requires exactly the stated number of arguments, so a script passing
		// extra values gets an error instead of having them ignored.
		LuaScriptMgr.CheckArgsCount(L, 0);
		AssetBundleManager.GenerateFileList();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The enumerator is pushed as returned and is not stepped here; whoever receives it
		// controls when it advances.
		System.Collections.IEnumerator o = AssetBundleManager.Init();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadBuiltinAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Arguments are positional: the bundle name comes from slot 1 and the file from slot 2, so
		// swapping them in a script passes silently with wrong values.
		string bundleName = LuaScriptMgr.GetLuaString(L, 1);
		string abFile = LuaScriptMgr.GetLuaString(L, 2);
		AssetBundleManager.LoadBuiltinAssetBundle(bundleName, abFile);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int gc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		AssetBundleManager.gc();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Collections.IEnumerator o = AssetBundleManager.LoadAssetBundle(LuaScriptMgr.GetLuaString(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAssetBundleSync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		AssetBundleManager.LoadAssetBundleSync(LuaScriptMgr.GetLuaString(L, 1));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLoadedAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.AssetBundle o = AssetBundleManager.GetLoadedAssetBundle(LuaScriptMgr.GetLuaString(L, 1));
		// The cast selects the Push overload for Unity objects, so the bundle reaches Lua as a
		// Unity object reference.
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnloadAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string bundleName = LuaScriptMgr.GetLuaString(L, 1);
		bool forceUnload = LuaScriptMgr.GetBoolean(L, 2);
		AssetBundleManager.UnloadAssetBundle(bundleName, forceUnload);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnloadAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		AssetBundleManager.UnloadAll();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadScene(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Collections.IEnumerator o = AssetBundleManager.LoadScene(LuaScriptMgr.GetLuaString(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsResourceExists(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean o = AssetBundleManager.IsResourceExists(LuaScriptMgr.GetLuaString(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoLoadResourceAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string path = LuaScriptMgr.GetLuaString(L, 1);
		// The callback is fetched as a .NET Action<Object> with GetNetObject, unlike
		// LoadPackageFile, which takes a LuaFunction, so here the script must pass a delegate
		// value.
		System.Action<UnityEngine.Object> callback = (System.Action<UnityEngine.Object>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<UnityEngine.Object>));
		AssetBundleManager.DoLoadResourceAsync(path, callback);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadResourceAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string path = LuaScriptMgr.GetLuaString(L, 1);
		System.Action<UnityEngine.Object> callback = (System.Action<UnityEngine.Object>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<UnityEngine.Object>));
		// Same arguments as DoLoadResourceAsync, but this variant returns its enumerator to the
		// caller instead of returning nothing.
		System.Collections.IEnumerator o = AssetBundleManager.LoadResourceAsync(path, callback);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadResourceSync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Object o = AssetBundleManager.LoadResourceSync(LuaScriptMgr.GetLuaString(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsUIResource(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean o = AssetBundleManager.IsUIResource(LuaScriptMgr.GetLuaString(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFileBeginUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		AssetBundleManager.OnFileBeginUpdate(LuaScriptMgr.GetLuaString(L, 1));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFileUpdated(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Collections.IEnumerator o = AssetBundleManager.OnFileUpdated(LuaScriptMgr.GetLuaString(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadPackageFile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string path = LuaScriptMgr.GetLuaString(L, 1);
		// The PackageFile is passed through by reference, and cb is taken as a LuaFunction, so a
		// plain Lua function can serve as the callback.
		PackageFile file = (PackageFile)LuaScriptMgr.GetNetObject(L, 2, typeof(PackageFile));
		LuaFunction cb = LuaScriptMgr.GetLuaFunction(L, 3);
		System.Collections.IEnumerator o = AssetBundleManager.LoadPackageFile(path, file, cb);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_ReplaceMesh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Argument 1 is fetched only as a UnityEngine.Object; narrowing it to a specific kind is
		// left to S_ReplaceMesh.
		AssetBundleManager.S_ReplaceMesh(LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Object)));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_ReplaceEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		AssetBundleManager.S_ReplaceEffect(LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Object)));
		return 0;
	}

	/// <summary>
	/// Set once when the wrapper class is first used and read only by GetClassType.
	/// </summary>
	static System.Type classType = typeof(AssetBundleManager);
}
