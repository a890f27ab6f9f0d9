/*
 * Exposes Unity's TextGenerator to Lua scripts. Register hands a table of method callbacks and
 * read-only property getters to LuaScriptMgr.RegisterLib under the Lua name "TextGenerator". Each
 * callback follows the Lua C-function contract: it reads its arguments from the Lua stack at L,
 * with the instance in slot 1 for instance members, and returns how many values it pushed back.
 * Getters raise a Lua error when the receiver resolves to null, while the method wrappers first
 * check the exact argument count. Register must run against a Lua state before scripts in that
 * state can reach any of these callbacks.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class TextGeneratorWrap
{
	/// <summary>
	/// Builds the method and field tables and registers them; the string on each entry is the name
	/// Lua code uses, so renaming one changes the script-facing API.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Lua creates instances with TextGenerator.New(...), which is routed to
		// _CreateTextGenerator and dispatched on argument count.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Invalidate", Invalidate),
			new LuaMethod("GetCharacters", GetCharacters),
			new LuaMethod("GetLines", GetLines),
			new LuaMethod("GetVertices", GetVertices),
			new LuaMethod("GetPreferredWidth", GetPreferredWidth),
			new LuaMethod("GetPreferredHeight", GetPreferredHeight),
			new LuaMethod("PopulateWithErrors", PopulateWithErrors),
			new LuaMethod("Populate", Populate),
			new LuaMethod("GetVerticesArray", GetVerticesArray),
			new LuaMethod("GetCharactersArray", GetCharactersArray),
			new LuaMethod("GetLinesArray", GetLinesArray),
			new LuaMethod("New", _CreateTextGenerator),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Every field is given a getter and a null setter, so none of these properties is
		// registered for assignment from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("characterCountVisible", get_characterCountVisible, null),
			new LuaField("verts", get_verts, null),
			new LuaField("characters", get_characters, null),
			new LuaField("lines", get_lines, null),
			new LuaField("rectExtents", get_rectExtents, null),
			new LuaField("vertexCount", get_vertexCount, null),
			new LuaField("characterCount", get_characterCount, null),
			new LuaField("lineCount", get_lineCount, null),
			new LuaField("fontSizeUsedForBestFit", get_fontSizeUsedForBestFit, null),
		};

		// typeof(System.Object) is passed as the base type of the registered TextGenerator
		// library.
		LuaScriptMgr.RegisterLib(L, "TextGenerator", typeof(UnityEngine.TextGenerator), regs, fields, typeof(System.Object));
	}

	/// <summary>
	/// Cached Type handed back to Lua by GetClassType.
	/// </summary>
	static Type classType = typeof(UnityEngine.TextGenerator);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTextGenerator(IntPtr L)
	{
		// The number of stack arguments picks the constructor: zero calls the default constructor,
		// and one numeric argument calls TextGenerator(int), so TextGenerator.New(50) reads 50
		// from slot 1.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UnityEngine.TextGenerator obj = new UnityEngine.TextGenerator();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 1)
		{
			// The int cast drops any fractional part, so a Lua value of 12.9 reaches the
			// constructor as 12.
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			UnityEngine.TextGenerator obj = new UnityEngine.TextGenerator(arg0);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// Two or more arguments match no constructor and raise a Lua error naming
			// TextGenerator.New.
			LuaDLL.luaL_error(L, "invalid arguments to method: TextGenerator.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returns one value, the cached System.Type for UnityEngine.TextGenerator.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_characterCountVisible(IntPtr L)
	{
		// Slot 1 holds the receiver; when it resolves to null, a Lua table in that slot is
		// reported as an unknown member name and any other type as indexing a nil value.
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name characterCountVisible");
			else
				LuaDLL.luaL_error(L, "attempt to index characterCountVisible on a nil value");
		}

		// Pushes the integer property as the single result.
		LuaScriptMgr.Push(L, obj.characterCountVisible);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_verts(IntPtr L)
	{
		// Same null-receiver handling as the characterCountVisible getter; the verts collection is
		// pushed with PushObject rather than Push.
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name verts");
			else
				LuaDLL.luaL_error(L, "attempt to index verts on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.verts);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_characters(IntPtr L)
	{
		// Same receiver check; the characters collection goes back through PushObject, like verts
		// and lines.
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name characters");
			else
				LuaDLL.luaL_error(L, "attempt to index characters on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.characters);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lines(IntPtr L)
	{
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name lines");
			else
				LuaDLL.luaL_error(L, "attempt to index lines on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.lines);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rectExtents(IntPtr L)
	{
		// Same receiver check as the other getters.
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rectExtents");
			else
				LuaDLL.luaL_error(L, "attempt to index rectExtents on a nil value");
		}

		// rectExtents is pushed with PushValue, whereas the collection getters use PushObject and
		// the count getters use Push.
		LuaScriptMgr.PushValue(L, obj.rectExtents);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vertexCount(IntPtr L)
	{
		// Same receiver check; the count getters below all push one integer.
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name vertexCount");
			else
				LuaDLL.luaL_error(L, "attempt to index vertexCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.vertexCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_characterCount(IntPtr L)
	{
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name characterCount");
			else
				LuaDLL.luaL_error(L, "attempt to index characterCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.characterCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lineCount(IntPtr L)
	{
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name lineCount");
			else
				LuaDLL.luaL_error(L, "attempt to index lineCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.lineCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fontSizeUsedForBestFit(IntPtr L)
	{
		// Same receiver check; pushes the font size the generator reports having used for best
		// fit.
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fontSizeUsedForBestFit");
			else
				LuaDLL.luaL_error(L, "attempt to index fontSizeUsedForBestFit on a nil value");
		}

		LuaScriptMgr.Push(L, obj.fontSizeUsedForBestFit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Invalidate(IntPtr L)
	{
		// CheckArgsCount includes the receiver, so Invalidate takes exactly one slot, the
		// instance, as in gen:Invalidate(); nothing is pushed back.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		obj.Invalidate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCharacters(IntPtr L)
	{
		// Exactly two slots: the receiver and a List<UICharInfo> from slot 2 that GetCharacters
		// fills; no value is pushed, so the caller reads the results from the list it passed in.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		System.Collections.Generic.List<UnityEngine.UICharInfo> arg0 = (System.Collections.Generic.List<UnityEngine.UICharInfo>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UICharInfo>));
		obj.GetCharacters(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLines(IntPtr L)
	{
		// Same shape as GetCharacters, but slot 2 must be a List<UILineInfo> that receives the
		// line data.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		System.Collections.Generic.List<UnityEngine.UILineInfo> arg0 = (System.Collections.Generic.List<UnityEngine.UILineInfo>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UILineInfo>));
		obj.GetLines(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVertices(IntPtr L)
	{
		// Same shape again; slot 2 is a List<UIVertex> that receives the vertex data.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		System.Collections.Generic.List<UnityEngine.UIVertex> arg0 = (System.Collections.Generic.List<UnityEngine.UIVertex>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.List<UnityEngine.UIVertex>));
		obj.GetVertices(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPreferredWidth(IntPtr L)
	{
		// Exactly three slots: receiver, the text string in slot 2 and a TextGenerationSettings in
		// slot 3; the measured width is pushed as the one result.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.TextGenerationSettings arg1 = (UnityEngine.TextGenerationSettings)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.TextGenerationSettings));
		float o = obj.GetPreferredWidth(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPreferredHeight(IntPtr L)
	{
		// Same arguments as GetPreferredWidth; pushes the measured height instead.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.TextGenerationSettings arg1 = (UnityEngine.TextGenerationSettings)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.TextGenerationSettings));
		float o = obj.GetPreferredHeight(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PopulateWithErrors(IntPtr L)
	{
		// Exactly four slots; the GameObject in slot 4 is read with GetUnityObject rather than
		// GetNetObject, and the bool returned by PopulateWithErrors is pushed.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.TextGenerationSettings arg1 = (UnityEngine.TextGenerationSettings)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.TextGenerationSettings));
		UnityEngine.GameObject arg2 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.GameObject));
		bool o = obj.PopulateWithErrors(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Populate(IntPtr L)
	{
		// Takes the same three slots as the measuring calls and pushes the bool returned by
		// Populate.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.TextGenerationSettings arg1 = (UnityEngine.TextGenerationSettings)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.TextGenerationSettings));
		bool o = obj.Populate(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVerticesArray(IntPtr L)
	{
		// Takes only the receiver and pushes the returned UIVertex array through PushArray,
		// instead of filling a caller-supplied list as GetVertices does.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		UnityEngine.UIVertex[] o = obj.GetVerticesArray();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCharactersArray(IntPtr L)
	{
		// Array counterpart of GetCharacters: receiver only, UICharInfo array pushed through
		// PushArray.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		UnityEngine.UICharInfo[] o = obj.GetCharactersArray();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLinesArray(IntPtr L)
	{
		// Array counterpart of GetLines: receiver only, UILineInfo array pushed through PushArray.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.TextGenerator obj = (UnityEngine.TextGenerator)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextGenerator");
		UnityEngine.UILineInfo[] o = obj.GetLinesArray();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}
}
