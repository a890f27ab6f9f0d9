/// <summary>
/// Exposes System.IO.FileSystemInfo to Lua scripts through static callbacks bound to a Lua state.
/// Register collects the method callbacks and the property getter/setter pairs and passes both to
/// LuaScriptMgr.RegisterLib under the name "FileSystemInfo". Each callback reads its arguments from
/// the Lua stack, turns slot 1 back into a FileSystemInfo, calls the matching .NET member, and
/// returns the number of values it pushed. The property callbacks share one guard: if slot 1 does
/// not resolve to an object, they raise a Lua error whose text depends on whether slot 1 held a
/// table. The static classType field backs GetClassType.
/// </summary>
public class System_IO_FileSystemInfoWrap
{
	/// <summary>
	/// Must run against a live Lua state before any script touches FileSystemInfo, because the
	/// callbacks below are reachable from Lua only through this registration.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Lua-visible names mapped to callbacks. "New" is routed to a function that only raises an
		// error, because FileSystemInfo is abstract and cannot be constructed directly.
		LuaInterface.LuaMethod[] regs = new LuaInterface.LuaMethod[]
		{
			new LuaInterface.LuaMethod("Delete", Delete),
			new LuaInterface.LuaMethod("Refresh", Refresh),
			new LuaInterface.LuaMethod("GetObjectData", GetObjectData),
			new LuaInterface.LuaMethod("New", _CreateSystem_IO_FileSystemInfo),
			new LuaInterface.LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a Lua property name with a getter and an optional setter. FullName,
		// Extension, Name and Exists get a null setter, so Lua gets no write path for them, while
		// the timestamp and Attributes entries are writable.
		LuaInterface.LuaField[] fields = new LuaInterface.LuaField[]
		{
			new LuaInterface.LuaField("FullName", get_FullName, null),
			new LuaInterface.LuaField("Extension", get_Extension, null),
			new LuaInterface.LuaField("Name", get_Name, null),
			new LuaInterface.LuaField("Exists", get_Exists, null),
			new LuaInterface.LuaField("CreationTime", get_CreationTime, set_CreationTime),
			new LuaInterface.LuaField("CreationTimeUtc", get_CreationTimeUtc, set_CreationTimeUtc),
			new LuaInterface.LuaField("LastAccessTime", get_LastAccessTime, set_LastAccessTime),
			new LuaInterface.LuaField("LastAccessTimeUtc", get_LastAccessTimeUtc, set_LastAccessTimeUtc),
			new LuaInterface.LuaField("LastWriteTime", get_LastWriteTime, set_LastWriteTime),
			new LuaInterface.LuaField("LastWriteTimeUtc", get_LastWriteTimeUtc, set_LastWriteTimeUtc),
			new LuaInterface.LuaField("Attributes", get_Attributes, set_Attributes),
		};

		// MarshalByRefObject is passed as the base type, so the registration names the .NET parent
		// of FileSystemInfo alongside the members listed here.
		LuaScriptMgr.RegisterLib(L, "FileSystemInfo", typeof(System.IO.FileSystemInfo), regs, fields, typeof(System.MarshalByRefObject));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateSystem_IO_FileSystemInfo(System.IntPtr L)
	{
		// Raises a Lua error rather than returning nil, so a script calling FileSystemInfo.New
		// fails at the call site instead of getting a nil it might index later.
		LuaInterface.LuaDLL.luaL_error(L, "System.IO.FileSystemInfo class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached System.Type from classType and returns 1, which tells Lua that one
		// result is on the stack.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_FullName(System.IntPtr L)
	{
		// In the property callbacks, slot 1 is the value being indexed. GetLuaObject maps it back
		// to the .NET object, and the cast assumes it is a FileSystemInfo or a subclass such as
		// FileInfo or DirectoryInfo.
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		// A null object means slot 1 did not hold a wrapped .NET instance. This can happen when a
		// script reads a field through the class table itself or through a nil variable.
		if (obj == null)
		{
			// The two messages separate the cases. A table in slot 1 means a member was looked up
			// on a plain Lua table, such as the registered class table, so the message reports an
			// unknown member instead of a nil index.
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name FullName");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index FullName on a nil value");
			}
		}

		// Push converts the string for Lua and the method returns 1 as its result count. Name,
		// Extension and the other getters follow the same path.
		LuaScriptMgr.Push(L, obj.FullName);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Extension(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Extension");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Extension on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Extension);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Name(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Name");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Name on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Name);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Exists(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Exists");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Exists on a nil value");
			}
		}

		// Exists is pushed as a Lua boolean. FileSystemInfo caches file state, so this value can
		// be stale until Refresh is called from Lua.
		LuaScriptMgr.Push(L, obj.Exists);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_CreationTime(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name CreationTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index CreationTime on a nil value");
			}
		}

		// DateTime values go through PushValue rather than Push, and every timestamp getter, local
		// or UTC, uses this same call.
		LuaScriptMgr.PushValue(L, obj.CreationTime);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_CreationTimeUtc(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name CreationTimeUtc");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index CreationTimeUtc on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.CreationTimeUtc);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_LastAccessTime(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastAccessTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastAccessTime on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.LastAccessTime);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_LastAccessTimeUtc(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastAccessTimeUtc");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastAccessTimeUtc on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.LastAccessTimeUtc);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_LastWriteTime(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastWriteTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastWriteTime on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.LastWriteTime);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_LastWriteTimeUtc(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastWriteTimeUtc");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastWriteTimeUtc on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.LastWriteTimeUtc);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Attributes(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Attributes");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Attributes on a nil value");
			}
		}

		// Attributes is a flags enum handed to Push as a .NET value. Its setter instead reads a
		// plain number, so scripts write this property as a number.
		LuaScriptMgr.Push(L, obj.Attributes);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_CreationTime(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name CreationTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index CreationTime on a nil value");
			}
		}

		// In a __newindex-style setter the stack holds object, key and value, so the new value is
		// read from slot 3 rather than slot 2. GetNetObject is asked for a DateTime, and the cast
		// unboxes it. The method returns 0 because assignment yields nothing to Lua.
		obj.CreationTime = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_CreationTimeUtc(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name CreationTimeUtc");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index CreationTimeUtc on a nil value");
			}
		}

		obj.CreationTimeUtc = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_LastAccessTime(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastAccessTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastAccessTime on a nil value");
			}
		}

		obj.LastAccessTime = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_LastAccessTimeUtc(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastAccessTimeUtc");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastAccessTimeUtc on a nil value");
			}
		}

		obj.LastAccessTimeUtc = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_LastWriteTime(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastWriteTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastWriteTime on a nil value");
			}
		}

		obj.LastWriteTime = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_LastWriteTimeUtc(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name LastWriteTimeUtc");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index LastWriteTimeUtc on a nil value");
			}
		}

		obj.LastWriteTimeUtc = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_Attributes(System.IntPtr L)
	{
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaInterface.LuaDLL.lua_type(L, 1) == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name Attributes");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index Attributes on a nil value");
			}
		}

		// The Lua number is cast straight to FileAttributes, so flags combine by adding their
		// values. For example, ReadOnly (1) plus Archive (32) gives 33, which sets both flags.
		obj.Attributes = (System.IO.FileAttributes)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Delete(System.IntPtr L)
	{
		// Requires exactly one argument, the object itself, which matches a colon call such as
		// info:Delete(). A dotted call with no self would not pass this count.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObjectSelf takes the type name string so it can report a readable error when slot
		// 1 is not a FileSystemInfo.
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileSystemInfo");
		// Deletes the file or directory on disk. Any .NET exception, such as a missing path or a
		// denied permission, is thrown from inside this callback.
		obj.Delete();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Refresh(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileSystemInfo");
		// Reloads the cached state read by Exists, Attributes and the timestamp getters. Scripts
		// need this call after the file changes on disk to see current values.
		obj.Refresh();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetObjectData(System.IntPtr L)
	{
		// Three arguments are expected: self, then the SerializationInfo and StreamingContext that
		// GetObjectData fills in.
		LuaScriptMgr.CheckArgsCount(L, 3);
		System.IO.FileSystemInfo obj = (System.IO.FileSystemInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "System.IO.FileSystemInfo");
		System.Runtime.Serialization.SerializationInfo arg0 = (System.Runtime.Serialization.SerializationInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Runtime.Serialization.SerializationInfo));
		// StreamingContext is a struct, so the cast unboxes whatever GetNetObject returns for slot
		// 3.
		System.Runtime.Serialization.StreamingContext arg1 = (System.Runtime.Serialization.StreamingContext)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Runtime.Serialization.StreamingContext));
		// Writes the object's serialization data into arg0. The method returns 0 because the
		// result is visible only through the SerializationInfo that the script passed in.
		obj.GetObjectData(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Initialised once with the type, and read by GetClassType so each call pushes the same
	/// System.Type without looking it up again.
	/// </summary>
	static System.Type classType = typeof(System.IO.FileSystemInfo);
}
