/*
 * Exposes the static time helpers of UtilTime to Lua under the global name UtilTime. Each helper
 * callback checks a fixed argument count and converts stack slots to long, int, string or a boxed
 * DateTime. It then calls the matching UtilTime static method and pushes the result. Int64 and
 * string results go back through Push, while DateTime and TimeSpan results use PushValue. No
 * helper callback reads an instance, so Lua calls them with dot syntax and slot 1 holds the first
 * real argument.
 */
using System;
using LuaInterface;

public class UtilTimeWrap
{
	public static void Register(IntPtr L)
	{
		// The Lua names match the C# method names exactly, including the lower-case ones, so
		// renaming an entry changes the Lua API.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ConvertDateTimeInt", ConvertDateTimeInt),
			new LuaMethod("ConvertIntDatetime", ConvertIntDatetime),
			new LuaMethod("ConvertIntDatetimeBySec", ConvertIntDatetimeBySec),
			new LuaMethod("ConvertIntDatetimeBySec_2", ConvertIntDatetimeBySec_2),
			new LuaMethod("ConvertStringToLong", ConvertStringToLong),
			new LuaMethod("ConvertStringToDateTime", ConvertStringToDateTime),
			new LuaMethod("getTimeSpanBySystem", getTimeSpanBySystem),
			new LuaMethod("getTimeSpanByTwoTime", getTimeSpanByTwoTime),
			new LuaMethod("getTimeDisSecondsBySystem", getTimeDisSecondsBySystem),
			new LuaMethod("getTimeDisSecondsByTwoTime", getTimeDisSecondsByTwoTime),
			new LuaMethod("convertTimeShow2", convertTimeShow2),
			new LuaMethod("dateTime2Second", dateTime2Second),
			new LuaMethod("second2Datetime", second2Datetime),
			new LuaMethod("format2DateTime", format2DateTime),
			new LuaMethod("getTimeSpan2Current", getTimeSpan2Current),
			new LuaMethod("long2Datetime", long2Datetime),
			new LuaMethod("New", _CreateUtilTime),
			new LuaMethod("GetClassType", GetClassType),
		};

		// UtilTime exposes no fields or properties to Lua, so this array stays empty.
		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UtilTime", typeof(UtilTime), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUtilTime(IntPtr L)
	{
		// Only the zero-argument form is accepted; any argument raises a Lua error naming
		// UtilTime.New.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UtilTime obj = new UtilTime();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: UtilTime.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the type object cached in classType.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConvertDateTimeInt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 must hold a DateTime passed as a CLR object, and the cast unboxes it into a
		// DateTime value.
		DateTime arg0 = (DateTime)LuaScriptMgr.GetNetObject(L, 1, typeof(DateTime));
		System.Int64 o = UtilTime.ConvertDateTimeInt(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConvertIntDatetime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The cast to long drops any fraction. Because a Lua number is a double, whole values
		// beyond 2^53 cannot be held exactly and may arrive rounded.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		DateTime o = UtilTime.ConvertIntDatetime(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConvertIntDatetimeBySec(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Wraps the call in the same way as ConvertIntDatetime. Any difference between this and
		// the _2 variant lies entirely inside UtilTime.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		DateTime o = UtilTime.ConvertIntDatetimeBySec(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConvertIntDatetimeBySec_2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		DateTime o = UtilTime.ConvertIntDatetimeBySec_2(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConvertStringToLong(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The string is passed through unchanged, and the Int64 result is pushed back as a Lua
		// number.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		System.Int64 o = UtilTime.ConvertStringToLong(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConvertStringToDateTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		DateTime o = UtilTime.ConvertStringToDateTime(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeSpanBySystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes one long argument and returns the resulting TimeSpan through PushValue.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		TimeSpan o = UtilTime.getTimeSpanBySystem(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeSpanByTwoTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Stack order maps directly to parameter order: slot 1 becomes the first parameter and
		// slot 2 the second, so swapping them in Lua swaps them here.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		long arg1 = (long)LuaScriptMgr.GetNumber(L, 2);
		TimeSpan o = UtilTime.getTimeSpanByTwoTime(arg0, arg1);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeDisSecondsBySystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Returns a plain Int64 count rather than a TimeSpan, so Lua receives an ordinary number.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		System.Int64 o = UtilTime.getTimeDisSecondsBySystem(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeDisSecondsByTwoTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Uses the same two-slot order as getTimeSpanByTwoTime, but pushes an Int64 rather than a
		// TimeSpan.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		long arg1 = (long)LuaScriptMgr.GetNumber(L, 2);
		System.Int64 o = UtilTime.getTimeDisSecondsByTwoTime(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int convertTimeShow2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the long arguments elsewhere in this file, this argument is narrowed to int
		// before the call.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UtilTime.convertTimeShow2(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int dateTime2Second(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Expects a boxed DateTime in slot 1, like ConvertDateTimeInt, and pushes an Int64.
		DateTime arg0 = (DateTime)LuaScriptMgr.GetNetObject(L, 1, typeof(DateTime));
		System.Int64 o = UtilTime.dateTime2Second(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int second2Datetime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		DateTime o = UtilTime.second2Datetime(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int format2DateTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Passes the Lua string straight to UtilTime for parsing, and the DateTime result is
		// pushed as a value.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		DateTime o = UtilTime.format2DateTime(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeSpan2Current(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes one long argument and returns a TimeSpan through PushValue.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		TimeSpan o = UtilTime.getTimeSpan2Current(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int long2Datetime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes one long argument and returns a DateTime through PushValue.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		DateTime o = UtilTime.long2Datetime(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	/// <summary>
	/// Holds typeof(UtilTime) for GetClassType. It is set by the static initializer before first
	/// use.
	/// </summary>
	static Type classType = typeof(UtilTime);
}
