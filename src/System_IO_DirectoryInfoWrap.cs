/*
 * Exposes System.IO.DirectoryInfo to Lua scripts through LuaInterface. Register builds the table
 * of method callbacks and property getters and hands it to LuaScriptMgr.RegisterLib under the Lua
 * name "DirectoryInfo". Each callback receives only the Lua state. It reads its arguments from the
 * Lua stack, where index 1 is the DirectoryInfo instance for instance members. It then picks a
 * .NET overload from the argument count, calls it, pushes any result, and returns how many values
 * it pushed. An argument count that matches no branch raises a Lua error through luaL_error, so
 * scripts get an error rather than a silent no-op.
 */
using System;
using System.IO;
using LuaInterface;

public class System_IO_DirectoryInfoWrap
{
	/// <summary>
	/// Registers the Lua-visible names for this class, so it must run before any script touches
	/// DirectoryInfo.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the key a script uses with the static callback that serves it. "New" is
		// the constructor entry and "__tostring" is the metamethod Lua uses when converting the
		// object to text.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Create", Create),
			new LuaMethod("CreateSubdirectory", CreateSubdirectory),
			new LuaMethod("GetFiles", GetFiles),
			new LuaMethod("GetDirectories", GetDirectories),
			new LuaMethod("GetFileSystemInfos", GetFileSystemInfos),
			new LuaMethod("Delete", Delete),
			new LuaMethod("MoveTo", MoveTo),
			new LuaMethod("ToString", ToString),
			new LuaMethod("GetAccessControl", GetAccessControl),
			new LuaMethod("SetAccessControl", SetAccessControl),
			new LuaMethod("EnumerateDirectories", EnumerateDirectories),
			new LuaMethod("EnumerateFiles", EnumerateFiles),
			new LuaMethod("EnumerateFileSystemInfos", EnumerateFileSystemInfos),
			new LuaMethod("New", _CreateSystem_IO_DirectoryInfo),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__tostring", Lua_ToString)
		};

		// Every field passes null as its setter, so scripts get only a getter for these four
		// properties.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Exists", get_Exists, null),
			new LuaField("Name", get_Name, null),
			new LuaField("Parent", get_Parent, null),
			new LuaField("Root", get_Root, null),
		};

		// The last argument names FileSystemInfo as the base type of the registered class.
		LuaScriptMgr.RegisterLib(L, "DirectoryInfo", typeof(System.IO.DirectoryInfo), regs, fields, typeof(System.IO.FileSystemInfo));
	}

	/// <summary>
	/// Takes exactly one argument, a path string, e.g. DirectoryInfo.New("saves"). Building a
	/// DirectoryInfo does not create the directory on disk; that needs Create.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSystem_IO_DirectoryInfo(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 1)
		{
			System.IO.DirectoryInfo obj = new System.IO.DirectoryInfo(LuaScriptMgr.GetLuaString(L, 1));
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// luaL_error raises a Lua error and does not return normally, so the return that follows
		// only fills out the callback's int signature.
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached Type object held in classType rather than an instance.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Property getter: the receiver sits at stack index 1 and the single pushed value is the
	/// property.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Exists(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)o;

		// A null object means the receiver at index 1 was not a wrapped DirectoryInfo.
		if (obj == null)
		{
			// The error text depends on the receiver: a Lua table gets "unknown member name", and
			// anything else, such as nil, is reported as indexing a nil value.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Exists");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Exists on a nil value");
			}
		}

		// Reached only with a non-null object, because the luaL_error calls above do not return
		// normally.
		LuaScriptMgr.Push(L, obj.Exists);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Name(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Name");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Name on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Name);
		return 1;
	}

	/// <summary>
	/// Parent and Root are DirectoryInfo objects themselves, so they go through PushObject rather
	/// than Push. Parent is null for a root directory such as "/".
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Parent(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Parent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Parent on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.Parent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Root(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Root");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Root on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.Root);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Backs the __tostring metamethod. Unlike the ToString callback below, it does not demand
		// a DirectoryInfo: any object GetLuaObject yields is converted, and null falls back to the
		// fixed "Table: DirectoryInfo" text.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		if (obj != null)
		{
			LuaScriptMgr.Push(L, obj.ToString());
		}
		else
		{
			LuaScriptMgr.Push(L, "Table: DirectoryInfo");
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Create(IntPtr L)
	{
		// One argument means the instance alone, which calls Create(). Two arguments add a
		// DirectorySecurity from index 2. Nothing is pushed, so zero is returned either way.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			obj.Create();
			return 0;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.Security.AccessControl.DirectorySecurity arg0 = (System.Security.AccessControl.DirectorySecurity)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Security.AccessControl.DirectorySecurity));
			obj.Create(arg0);
			return 0;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.Create");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateSubdirectory(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Two arguments give the instance and the subdirectory path; the new DirectoryInfo is
		// pushed back to the script.
		if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.DirectoryInfo o = obj.CreateSubdirectory(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Security.AccessControl.DirectorySecurity arg1 = (System.Security.AccessControl.DirectorySecurity)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Security.AccessControl.DirectorySecurity));
			System.IO.DirectoryInfo o = obj.CreateSubdirectory(arg0);
			o.SetAccessControl(arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.CreateSubdirectory");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFiles(IntPtr L)
	{
		// The three overloads differ by count: no filter, a search pattern at index 2, or a
		// pattern plus a SearchOption at index 3. For example, dir:GetFiles("*.txt", 1) also
		// searches subdirectories, because SearchOption.AllDirectories is 1 and TopDirectoryOnly
		// is 0.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.IO.FileInfo[] o = obj.GetFiles();
			// The FileInfo array is handed to PushArray, so the whole result is gathered before
			// the script sees it.
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.FileInfo[] o = obj.GetFiles(arg0);
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			// GetNumber yields a double, and the explicit cast to the enum truncates it, so 1.7
			// becomes AllDirectories. Numbers outside 0 and 1 are passed on unchecked to GetFiles.
			System.IO.SearchOption arg1 = (System.IO.SearchOption)LuaScriptMgr.GetNumber(L, 3);
			System.IO.FileInfo[] o = obj.GetFiles(arg0, arg1);
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.GetFiles");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDirectories(IntPtr L)
	{
		// Same dispatch by argument count as GetFiles, with DirectoryInfo results.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.IO.DirectoryInfo[] o = obj.GetDirectories();
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.DirectoryInfo[] o = obj.GetDirectories(arg0);
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.SearchOption arg1 = (System.IO.SearchOption)LuaScriptMgr.GetNumber(L, 3);
			System.IO.DirectoryInfo[] o = obj.GetDirectories(arg0, arg1);
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.GetDirectories");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFileSystemInfos(IntPtr L)
	{
		// Same dispatch by argument count as GetFiles. The array mixes FileInfo and DirectoryInfo
		// entries typed as their shared base FileSystemInfo.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.IO.FileSystemInfo[] o = obj.GetFileSystemInfos();
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.FileSystemInfo[] o = obj.GetFileSystemInfos(arg0);
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.SearchOption arg1 = (System.IO.SearchOption)LuaScriptMgr.GetNumber(L, 3);
			System.IO.FileSystemInfo[] o = obj.GetFileSystemInfos(arg0, arg1);
			LuaScriptMgr.PushArray(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.GetFileSystemInfos");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Delete(IntPtr L)
	{
		// One argument calls Delete(), which fails on a non-empty directory. A second, boolean
		// argument is the recursive flag, so dir:Delete(true) removes the contents as well.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			obj.Delete();
			return 0;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
			obj.Delete(arg0);
			return 0;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.Delete");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveTo(IntPtr L)
	{
		// CheckArgsCount requires exactly the instance and the destination path, with no
		// overloads.
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.MoveTo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToString(IntPtr L)
	{
		// Unlike Lua_ToString, this requires a real DirectoryInfo at index 1 and returns its .NET
		// ToString text as a Lua string.
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
		string o = obj.ToString();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAccessControl(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.Security.AccessControl.DirectorySecurity o = obj.GetAccessControl();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			// The number is cast to the AccessControlSections flags enum, so sections combine by
			// adding values, e.g. Access (2) plus Owner (4) gives 6.
			System.Security.AccessControl.AccessControlSections arg0 = (System.Security.AccessControl.AccessControlSections)LuaScriptMgr.GetNumber(L, 2);
			System.Security.AccessControl.DirectorySecurity o = obj.GetAccessControl(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.GetAccessControl");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAccessControl(IntPtr L)
	{
		// Exactly two arguments: the instance and the DirectorySecurity to apply to the existing
		// directory.
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
		System.Security.AccessControl.DirectorySecurity arg0 = (System.Security.AccessControl.DirectorySecurity)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Security.AccessControl.DirectorySecurity));
		obj.SetAccessControl(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnumerateDirectories(IntPtr L)
	{
		// Returns the lazy IEnumerable as a wrapped object instead of converting it to a Lua
		// array. The directory is read only when the script iterates it, so file-system errors
		// surface at that point rather than here.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.Collections.Generic.IEnumerable<System.IO.DirectoryInfo> o = obj.EnumerateDirectories();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Collections.Generic.IEnumerable<System.IO.DirectoryInfo> o = obj.EnumerateDirectories(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.SearchOption arg1 = (System.IO.SearchOption)LuaScriptMgr.GetNumber(L, 3);
			System.Collections.Generic.IEnumerable<System.IO.DirectoryInfo> o = obj.EnumerateDirectories(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.EnumerateDirectories");
		return 0;
	}

	/// <summary>
	/// Same lazy dispatch as EnumerateDirectories, yielding FileInfo items.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnumerateFiles(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.Collections.Generic.IEnumerable<System.IO.FileInfo> o = obj.EnumerateFiles();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Collections.Generic.IEnumerable<System.IO.FileInfo> o = obj.EnumerateFiles(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.SearchOption arg1 = (System.IO.SearchOption)LuaScriptMgr.GetNumber(L, 3);
			System.Collections.Generic.IEnumerable<System.IO.FileInfo> o = obj.EnumerateFiles(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.EnumerateFiles");
		return 0;
	}

	/// <summary>
	/// Same lazy dispatch as EnumerateDirectories, yielding both files and directories as
	/// FileSystemInfo.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnumerateFileSystemInfos(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			System.Collections.Generic.IEnumerable<System.IO.FileSystemInfo> o = obj.EnumerateFileSystemInfos();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Collections.Generic.IEnumerable<System.IO.FileSystemInfo> o = obj.EnumerateFileSystemInfos(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.DirectoryInfo obj = (System.IO.DirectoryInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.DirectoryInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.SearchOption arg1 = (System.IO.SearchOption)LuaScriptMgr.GetNumber(L, 3);
			System.Collections.Generic.IEnumerable<System.IO.FileSystemInfo> o = obj.EnumerateFileSystemInfos(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.DirectoryInfo.EnumerateFileSystemInfos");
		return 0;
	}

	/// <summary>
	/// Cached Type that GetClassType pushes; it is the same type that Register passes to
	/// RegisterLib.
	/// </summary>
	static Type classType = typeof(System.IO.DirectoryInfo);
}
