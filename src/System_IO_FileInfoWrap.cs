/*
 * Exposes System.IO.FileInfo to Lua scripts through static callbacks. Each callback reads its
 * arguments from the Lua stack, calls the matching FileInfo member and pushes any result back.
 * Register builds the name-to-callback and property-accessor tables and hands them to
 * LuaScriptMgr.RegisterLib under the Lua name "FileInfo". Every callback returns the number of
 * values it left on the stack, as the Lua C function convention requires: 1 after a push, and 0
 * for void calls or after raising an error. Members with several .NET overloads pick one by the
 * number of stack values, where slot 1 holds the instance.
 */
using System;
using System.IO;
using LuaInterface;

public class System_IO_FileInfoWrap
{
	/// <summary>
	/// Cached Type object that GetClassType pushes to Lua.
	/// </summary>
	private static Type classType = typeof(System.IO.FileInfo);

	/// <summary>
	/// Only registers the callbacks below on the given Lua state and creates no FileInfo itself.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-visible name with its callback. "New" maps to the constructor
		// wrapper and "__tostring" to Lua_ToString, while "ToString" stays an ordinary method.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetAccessControl", GetAccessControl),
			new LuaMethod("SetAccessControl", SetAccessControl),
			new LuaMethod("OpenText", OpenText),
			new LuaMethod("CreateText", CreateText),
			new LuaMethod("AppendText", AppendText),
			new LuaMethod("CopyTo", CopyTo),
			new LuaMethod("Create", Create),
			new LuaMethod("Delete", Delete),
			new LuaMethod("Decrypt", Decrypt),
			new LuaMethod("Encrypt", Encrypt),
			new LuaMethod("Open", Open),
			new LuaMethod("OpenRead", OpenRead),
			new LuaMethod("OpenWrite", OpenWrite),
			new LuaMethod("MoveTo", MoveTo),
			new LuaMethod("Replace", Replace),
			new LuaMethod("ToString", ToString),
			new LuaMethod("New", _CreateSystem_IO_FileInfo),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__tostring", Lua_ToString),
		};

		// Each field has a getter and an optional setter. A null setter, as on Name or Length,
		// gives the field no write path here, and IsReadOnly is the only entry with one.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Name", get_Name, null),
			new LuaField("Length", get_Length, null),
			new LuaField("DirectoryName", get_DirectoryName, null),
			new LuaField("Directory", get_Directory, null),
			new LuaField("IsReadOnly", get_IsReadOnly, set_IsReadOnly),
			new LuaField("Exists", get_Exists, null),
		};

		// FileSystemInfo is passed as the base type, and members declared there, such as FullName,
		// are not listed in these tables.
		LuaScriptMgr.RegisterLib(L, "FileInfo", typeof(System.IO.FileInfo), regs, fields, typeof(System.IO.FileSystemInfo));
	}

	/// <summary>
	/// The attribute lets Mono ahead-of-time builds call this static method from native code. The
	/// constructor wrapper accepts only a single path argument and raises a Lua error for any other
	/// count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSystem_IO_FileInfo(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 1)
		{
			// There is no self slot for a constructor, so FileInfo.New("save.dat") has one stack
			// value and the path is read from slot 1.
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			// Constructing a FileInfo does not require the file to exist; for a missing path
			// Exists reports false.
			System.IO.FileInfo obj = new System.IO.FileInfo(arg0);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.FileInfo.New");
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
	static int get_Name(IntPtr L)
	{
		// All getters and the setter follow this pattern. Slot 1 holds the indexed value; when it
		// resolves to no object, the error message tells a table apart from any other value, such
		// as nil.
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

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

		// Name is the file name with its extension and without the directory part.
		LuaScriptMgr.Push(L, obj.Name);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Length(IntPtr L)
	{
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Length");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Length on a nil value");
			}
		}

		// Length is a long; .NET throws FileNotFoundException when the file does not exist.
		LuaScriptMgr.Push(L, obj.Length);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DirectoryName(IntPtr L)
	{
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name DirectoryName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index DirectoryName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.DirectoryName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Directory(IntPtr L)
	{
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Directory");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Directory on a nil value");
			}
		}

		// DirectoryInfo goes through PushObject, as every .NET object returned in this file does,
		// while strings, numbers and booleans use Push.
		LuaScriptMgr.PushObject(L, obj.Directory);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsReadOnly(IntPtr L)
	{
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsReadOnly");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsReadOnly on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.IsReadOnly);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Exists(IntPtr L)
	{
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Exists");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Exists on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Exists);
		return 1;
	}

	/// <summary>
	/// Uses the same null checks as the getters. The new value comes from slot 3, and slot 2 is
	/// never read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsReadOnly(IntPtr L)
	{
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsReadOnly");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsReadOnly on a nil value");
			}
		}

		// GetBoolean converts whatever Lua value sits in slot 3 before the assignment.
		obj.IsReadOnly = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Backs the __tostring metamethod. When slot 1 yields no object, as with a table, it pushes a
	/// fixed label instead of raising an error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		if (obj != null)
		{
			LuaScriptMgr.Push(L, obj.ToString());
		}
		else
		{
			LuaScriptMgr.Push(L, "Table: FileInfo");
		}

		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAccessControl(IntPtr L)
	{
		// The count includes self. One value selects the parameterless overload; two values read
		// slot 2 as a number for the sections flags.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			System.Security.AccessControl.FileSecurity o = obj.GetAccessControl();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			// The number is cast directly to the flags enum with no range check here, so Lua
			// combines flags by adding their numeric values.
			System.Security.AccessControl.AccessControlSections arg0 = (System.Security.AccessControl.AccessControlSections)LuaScriptMgr.GetNumber(L, 2);
			System.Security.AccessControl.FileSecurity o = obj.GetAccessControl(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.FileInfo.GetAccessControl");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAccessControl(IntPtr L)
	{
		// The expected count includes self, so 2 means the instance plus one FileSecurity.
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		// GetNetObject receives the expected type for slot 2.
		System.Security.AccessControl.FileSecurity arg0 = (System.Security.AccessControl.FileSecurity)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Security.AccessControl.FileSecurity));
		obj.SetAccessControl(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		// The returned StreamReader keeps the file open until it is disposed.
		System.IO.StreamReader o = obj.OpenText();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		System.IO.StreamWriter o = obj.CreateText();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AppendText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		System.IO.StreamWriter o = obj.AppendText();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyTo(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Two values give the destination only, and .NET then throws if the destination exists.
		// Three values add slot 3 as the overwrite flag. For example, fi:CopyTo("b.txt", true) has
		// count 3 and calls CopyTo("b.txt", true). The pushed FileInfo describes the copy, not the
		// source.
		if (count == 2)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.IO.FileInfo o = obj.CopyTo(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
			System.IO.FileInfo o = obj.CopyTo(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.FileInfo.CopyTo");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Create(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		// Create overwrites any existing file and returns an open FileStream.
		System.IO.FileStream o = obj.Create();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Delete(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		// In .NET, Delete on a missing file does not throw.
		obj.Delete();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Decrypt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		// Encrypt and Decrypt rely on Windows file encryption and throw on platforms without it.
		obj.Decrypt();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Encrypt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		obj.Encrypt();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Open(IntPtr L)
	{
		// Each extra value picks the next Open overload. For example, fi:Open(3, 1) has count 3,
		// so slot 2 becomes FileMode.Open (3) and slot 3 becomes FileAccess.Read (1). A fourth
		// number adds FileShare.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			System.IO.FileMode arg0 = (System.IO.FileMode)LuaScriptMgr.GetNumber(L, 2);
			System.IO.FileStream o = obj.Open(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			System.IO.FileMode arg0 = (System.IO.FileMode)LuaScriptMgr.GetNumber(L, 2);
			System.IO.FileAccess arg1 = (System.IO.FileAccess)LuaScriptMgr.GetNumber(L, 3);
			System.IO.FileStream o = obj.Open(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 4)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			System.IO.FileMode arg0 = (System.IO.FileMode)LuaScriptMgr.GetNumber(L, 2);
			System.IO.FileAccess arg1 = (System.IO.FileAccess)LuaScriptMgr.GetNumber(L, 3);
			System.IO.FileShare arg2 = (System.IO.FileShare)LuaScriptMgr.GetNumber(L, 4);
			System.IO.FileStream o = obj.Open(arg0, arg1, arg2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.FileInfo.Open");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenRead(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		// OpenRead and OpenWrite take no argument beyond self and push the open FileStream.
		System.IO.FileStream o = obj.OpenRead();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenWrite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		System.IO.FileStream o = obj.OpenWrite();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveTo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// After MoveTo, .NET points this FileInfo at the new path, so later getters report the
		// moved file.
		obj.MoveTo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Replace(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Three values give the destination and backup paths. Four values add slot 4 as the flag
		// that ignores metadata merge errors.
		if (count == 3)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			System.IO.FileInfo o = obj.Replace(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 4)
		{
			System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
			System.IO.FileInfo o = obj.Replace(arg0, arg1, arg2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: System.IO.FileInfo.Replace");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToString(IntPtr L)
	{
		// Unlike Lua_ToString, this form checks the count against 1 and fetches self with
		// GetNetObjectSelf instead of falling back to a fixed label.
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileInfo obj = (System.IO.FileInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileInfo");
		string o = obj.ToString();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
