/*
 * Exposes the UserPrefs type to Lua as the global library UserPrefs. Register builds the table of
 * callbacks and the single field accessor pair. Each callback unpacks its arguments from the Lua
 * stack, forwards them to the matching UserPrefs member and pushes back any result. Instance
 * callbacks read the object from stack slot 1, so Lua code calls them with colon syntax such as
 * prefs:GetInt(key). Callbacks that accept optional trailing arguments choose an overload by
 * counting stack slots; the rest require an exact count.
 */
using System;
using LuaInterface;

public class UserPrefsWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua code sees with its callback. The Lua names match the
		// UserPrefs members, except New and GetClassType, which this wrapper serves itself.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Exist", Exist),
			new LuaMethod("DeleteAll", DeleteAll),
			new LuaMethod("DeleteKey", DeleteKey),
			new LuaMethod("GetFloat", GetFloat),
			new LuaMethod("GetInt", GetInt),
			new LuaMethod("GetString", GetString),
			new LuaMethod("GetIntArr", GetIntArr),
			new LuaMethod("HasKey", HasKey),
			new LuaMethod("Save", Save),
			new LuaMethod("Load", Load),
			new LuaMethod("SetInt", SetInt),
			new LuaMethod("SetIntArray", SetIntArray),
			new LuaMethod("SetFloatArray", SetFloatArray),
			new LuaMethod("SetFloat", SetFloat),
			new LuaMethod("SetString", SetString),
			new LuaMethod("New", _CreateUserPrefs),
			new LuaMethod("GetClassType", GetClassType),
		};

		// file is the only property exposed: Lua reads go through get_file and writes go through
		// set_file.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("file", get_file, set_file),
		};

		// Publishes the methods and the field under the Lua name UserPrefs, with System.Object
		// given as the base type.
		LuaScriptMgr.RegisterLib(L, "UserPrefs", typeof(UserPrefs), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUserPrefs(IntPtr L)
	{
		// The argument count picks the constructor. No arguments uses the parameterless one, and
		// one argument passes slot 1 as a string. Any other count raises a Lua error, so
		// UserPrefs.New("a", "b") fails.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UserPrefs obj = new UserPrefs();
			LuaScriptMgr.PushObject(L, obj);
			// A return value of 1 tells Lua that exactly one value, the new object, was pushed.
			return 1;
		}
		else if (count == 1)
		{
			UserPrefs obj = new UserPrefs(LuaScriptMgr.GetString(L, 1));
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// luaL_error raises a Lua error, so the return of 0 below it is not the normal way out.
		LuaDLL.luaL_error(L, "invalid arguments to method: UserPrefs.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Hands Lua the type object cached in classType.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_file(IntPtr L)
	{
		// GetLuaObject is used instead of GetNetObjectSelf so that a missing object can be
		// reported by the checks below.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		UserPrefs self = (UserPrefs)obj;

		if (self == null)
		{
			// A plain Lua table in slot 1 gets the unknown-member message. Any other value that
			// yields null gets the nil-index message.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name file");
			else
				LuaDLL.luaL_error(L, "attempt to index file on a nil value");
		}

		LuaScriptMgr.Push(L, self.file);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_file(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		UserPrefs self = (UserPrefs)obj;

		if (self == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name file");
			else
				LuaDLL.luaL_error(L, "attempt to index file on a nil value");
		}

		// The new value comes from slot 3, and slot 2 is not read here, so the caller must place
		// the object at 1 and the value at 3. Returning 0 pushes nothing back.
		self.file = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Exist(IntPtr L)
	{
		// One slot means self only and calls Exist(). Two slots mean self plus a string, which
		// goes to Exist(string).
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			bool o = self.Exist();
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			bool o = self.Exist(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UserPrefs.Exist");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DeleteAll(IntPtr L)
	{
		// Exactly one slot, the object itself, is accepted, and nothing is returned to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		obj.DeleteAll();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DeleteKey(IntPtr L)
	{
		// Requires exactly self and a key string.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.DeleteKey(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFloat(IntPtr L)
	{
		// Two slots call GetFloat(key). Three slots also pass slot 3 as the second argument,
		// narrowed from the Lua number to float.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			float o = self.GetFloat(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
			float o = self.GetFloat(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UserPrefs.GetFloat");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInt(IntPtr L)
	{
		// Uses the same count dispatch as GetFloat. In the three-slot form the int cast drops any
		// fraction, so 4.8 from Lua arrives as 4.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			int o = self.GetInt(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
			int o = self.GetInt(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UserPrefs.GetInt");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetString(IntPtr L)
	{
		// Uses the same dispatch again, but in the three-slot form slot 3 is read as a string
		// rather than a number.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string o = self.GetString(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			string o = self.GetString(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UserPrefs.GetString");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIntArr(IntPtr L)
	{
		// All three slots are required: self, a key, and a Lua table at slot 3 converted to an int
		// array. The array returned by GetIntArr goes back to Lua as one value.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int[] arg1 = LuaScriptMgr.GetArrayNumber<int>(L, 3);
		System.Int32[] o = self.GetIntArr(arg0, arg1);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasKey(IntPtr L)
	{
		// Takes self and a key, and pushes the boolean result.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UserPrefs self = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = self.HasKey(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Save(IntPtr L)
	{
		// Takes only self, because Save receives no arguments from Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		obj.Save();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		// Takes only self, because Load receives no arguments from Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		obj.Load();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInt(IntPtr L)
	{
		// Requires a fixed three slots. The value is truncated to int, so 2.9 is stored as 2.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.SetInt(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetIntArray(IntPtr L)
	{
		// Slot 3 must convert to an int array through GetArrayNumber<int>. Nothing is pushed back.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int[] arg1 = LuaScriptMgr.GetArrayNumber<int>(L, 3);
		obj.SetIntArray(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFloatArray(IntPtr L)
	{
		// Works like SetIntArray, except that slot 3 is converted element by element to float.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		float[] arg1 = LuaScriptMgr.GetArrayNumber<float>(L, 3);
		obj.SetFloatArray(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFloat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Lua numbers are narrowed to float here, so precision beyond float is lost before the
		// value is stored.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.SetFloat(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UserPrefs obj = (UserPrefs)LuaScriptMgr.GetNetObjectSelf(L, 1, "UserPrefs");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Both the key and the value are read as Lua strings.
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.SetString(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Holds typeof(UserPrefs) so that GetClassType can push it. As a static initializer, it is set
	/// before any callback of this class first uses it.
	/// </summary>
	static Type classType = typeof(UserPrefs);
}
