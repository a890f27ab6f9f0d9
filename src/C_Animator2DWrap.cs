/*
 * Exposes the C_Animator2D component to Lua by registering a library of static C# callbacks that
 * the Lua runtime calls with a raw state pointer. Register must run before any script touches
 * C_Animator2D, because it pairs each Lua-visible name with a callback below and hands both tables
 * to LuaScriptMgr. Each callback reads its arguments from the Lua stack, forwards to a
 * C_Animator2D instance or to its static members, pushes any result and returns how many values it
 * pushed. Instance accessors and methods find their target object at stack slot 1, and field
 * setters take the new value from slot 3.
 */
using UnityEngine;
using System;
using LuaInterface;

public class C_Animator2DWrap
{
	/// <summary>
	/// The quoted strings are the names Lua scripts use, so renaming one breaks every script that
	/// calls it, while the C# callback names can change freely as long as the table entries are
	/// updated with them.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// New is bound to a callback that only raises an error, and __eq installs the equality
		// metamethod, so Lua's == on two wrapped objects goes through Lua_Eq instead of comparing
		// userdata identity.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("Awake", Awake),
			new LuaMethod("OnEnable", OnEnable),
			new LuaMethod("SetAnimCallback", SetAnimCallback),
			new LuaMethod("SetAnimCallbackRemove", SetAnimCallbackRemove),
			new LuaMethod("SetDirectionTypeCallback", SetDirectionTypeCallback),
			new LuaMethod("SetDirectionTypeCallbackRemove", SetDirectionTypeCallbackRemove),
			new LuaMethod("SetInteger", SetInteger),
			new LuaMethod("GetCurrentAnimatorStateInfo", GetCurrentAnimatorStateInfo),
			new LuaMethod("IsName", IsName),
			new LuaMethod("S_Update", S_Update),
			new LuaMethod("New", _CreateC_Animator2D),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter; eight entries pass null as the setter
		// (scaleRatio, e_anim2d, e_2dAngles, last_directionType, palyAnimIndex, lastRefreshTime,
		// spriteName and currentAnimName), so this class gives Lua no callback for writing them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("scaleRatio", get_scaleRatio, null),
			new LuaField("e_anim2d", get_e_anim2d, null),
			new LuaField("e_2dAngles", get_e_2dAngles, null),
			new LuaField("offectTxt", get_offectTxt, set_offectTxt),
			new LuaField("spriteAtlas", get_spriteAtlas, set_spriteAtlas),
			new LuaField("anim2d", get_anim2d, set_anim2d),
			new LuaField("dataTxt", get_dataTxt, set_dataTxt),
			new LuaField("o_2dAngles", get_o_2dAngles, set_o_2dAngles),
			new LuaField("spriteRootDir", get_spriteRootDir, set_spriteRootDir),
			new LuaField("o_spriteDatas", get_o_spriteDatas, set_o_spriteDatas),
			new LuaField("o_texture2Ds", get_o_texture2Ds, set_o_texture2Ds),
			new LuaField("o_animator", get_o_animator, set_o_animator),
			new LuaField("material", get_material, set_material),
			new LuaField("o_isEditor", get_o_isEditor, set_o_isEditor),
			new LuaField("lastClip2D", get_lastClip2D, set_lastClip2D),
			new LuaField("speed", get_speed, set_speed),
			new LuaField("last_directionType", get_last_directionType, null),
			new LuaField("palyAnimIndex", get_palyAnimIndex, null),
			new LuaField("lastRefreshTime", get_lastRefreshTime, null),
			new LuaField("spriteName", get_spriteName, null),
			new LuaField("currentAnimName", get_currentAnimName, null),
		};

		// MonoBehaviour is passed as the base type of the registered library.
		LuaScriptMgr.RegisterLib(L, "C_Animator2D", typeof(C_Animator2D), methods, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as a native LuaCSFunction callback, which ahead-of-time
	/// compiled platforms such as iOS require before a static managed method can be handed to
	/// native Lua; every callback below carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateC_Animator2D(IntPtr L)
	{
		// C_Animator2D is registered with MonoBehaviour as its base, so there is no construction
		// path from Lua and calling New only raises this Lua error.
		LuaDLL.luaL_error(L, "C_Animator2D class does not have a constructor function");
		// In the Lua C API luaL_error does not return normally; this return only satisfies the C#
		// compiler.
		return 0;
	}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(C_Animator2D);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scaleRatio(IntPtr L)
	{
		// scaleRatio is static, so this getter ignores the stack arguments and needs no instance;
		// the same holds for e_anim2d, e_2dAngles and o_isEditor.
		LuaScriptMgr.Push(L, C_Animator2D.scaleRatio);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_e_anim2d(IntPtr L)
	{
		LuaScriptMgr.Push(L, C_Animator2D.e_anim2d);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_e_2dAngles(IntPtr L)
	{
		LuaScriptMgr.Push(L, C_Animator2D.e_2dAngles);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_offectTxt(IntPtr L)
	{
		// For a field read, slot 1 holds the indexed object and slot 2 the key; the key is not
		// read here because the field table has already routed the lookup by name.
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		// A null result means GetLuaObject found no C_Animator2D at slot 1; a Lua table gets the
		// unknown-member message, and any other value gets the nil-index message.
		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name offectTxt");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index offectTxt on a nil value");
			}
		}

		// Because luaL_error does not return in the Lua C API, this dereference only runs with a
		// non-null object; every instance getter and setter below repeats the same guard before
		// touching its field.
		LuaScriptMgr.Push(L, o.offectTxt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spriteAtlas(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name spriteAtlas");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index spriteAtlas on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.spriteAtlas);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_anim2d(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name anim2d");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index anim2d on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.anim2d);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dataTxt(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dataTxt");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dataTxt on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.dataTxt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_o_2dAngles(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_2dAngles");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_2dAngles on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.o_2dAngles);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spriteRootDir(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name spriteRootDir");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index spriteRootDir on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.spriteRootDir);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_o_spriteDatas(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_spriteDatas");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_spriteDatas on a nil value");
			}
		}

		// Arrays go through PushArray rather than Push, so Lua receives the whole TextAsset array
		// as one value; get_o_texture2Ds does the same for its Texture2D array.
		LuaScriptMgr.PushArray(L, o.o_spriteDatas);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_o_texture2Ds(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_texture2Ds");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_texture2Ds on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, o.o_texture2Ds);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_o_animator(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_animator");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_animator on a nil value");
			}
		}

		// o_animator is pushed with PushObject, matching set_o_animator, which reads it back with
		// GetNetObject rather than GetUnityObject.
		LuaScriptMgr.PushObject(L, o.o_animator);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_material(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name material");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index material on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.material);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_o_isEditor(IntPtr L)
	{
		// o_isEditor is static and shared by every C_Animator2D, so neither this getter nor its
		// setter looks at slot 1.
		LuaScriptMgr.Push(L, C_Animator2D.o_isEditor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lastClip2D(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lastClip2D");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lastClip2D on a nil value");
			}
		}

		// lastClip2D follows the same PushObject and GetNetObject pairing as o_animator.
		LuaScriptMgr.PushObject(L, o.lastClip2D);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_speed(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name speed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index speed on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.speed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_last_directionType(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name last_directionType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index last_directionType on a nil value");
			}
		}

		// last_directionType, palyAnimIndex, lastRefreshTime, spriteName and currentAnimName are
		// readable from Lua but have no setter in the field table.
		LuaScriptMgr.Push(L, o.last_directionType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_palyAnimIndex(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name palyAnimIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index palyAnimIndex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.palyAnimIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lastRefreshTime(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lastRefreshTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lastRefreshTime on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.lastRefreshTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spriteName(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name spriteName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index spriteName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.spriteName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentAnimName(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentAnimName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentAnimName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.currentAnimName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_offectTxt(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name offectTxt");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index offectTxt on a nil value");
			}
		}

		// Setters are reached through the __newindex metamethod, whose arguments are object, key
		// and value, which is why the new value is read from slot 3 and not slot 2.
		o.offectTxt = (UnityEngine.TextAsset)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.TextAsset));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_spriteAtlas(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name spriteAtlas");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index spriteAtlas on a nil value");
			}
		}

		o.spriteAtlas = (UnityEngine.U2D.SpriteAtlas)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.U2D.SpriteAtlas));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_anim2d(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name anim2d");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index anim2d on a nil value");
			}
		}

		o.anim2d = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dataTxt(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dataTxt");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dataTxt on a nil value");
			}
		}

		o.dataTxt = (UnityEngine.TextAsset)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.TextAsset));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_o_2dAngles(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_2dAngles");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_2dAngles on a nil value");
			}
		}

		o.o_2dAngles = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_spriteRootDir(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name spriteRootDir");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index spriteRootDir on a nil value");
			}
		}

		// The string at slot 3 replaces spriteRootDir outright.
		o.spriteRootDir = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_o_spriteDatas(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_spriteDatas");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_spriteDatas on a nil value");
			}
		}

		// GetArrayObject turns the Lua value at slot 3 into a TextAsset array, and the assignment
		// replaces the field's array reference rather than merging with the previous contents.
		o.o_spriteDatas = LuaScriptMgr.GetArrayObject<UnityEngine.TextAsset>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_o_texture2Ds(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_texture2Ds");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_texture2Ds on a nil value");
			}
		}

		o.o_texture2Ds = LuaScriptMgr.GetArrayObject<UnityEngine.Texture2D>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_o_animator(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name o_animator");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index o_animator on a nil value");
			}
		}

		// The value is fetched with GetNetObject and cast to C_Anim2DData, the same path
		// set_lastClip2D uses for AnimClip2D.
		o.o_animator = (C_Animator2D.C_Anim2DData)LuaScriptMgr.GetNetObject(L, 3, typeof(C_Animator2D.C_Anim2DData));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_material(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name material");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index material on a nil value");
			}
		}

		o.material = (UnityEngine.Material)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Material));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_o_isEditor(IntPtr L)
	{
		// The flag is static, so writing it through any instance or through the class changes it
		// for every C_Animator2D at once.
		C_Animator2D.o_isEditor = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lastClip2D(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lastClip2D");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lastClip2D on a nil value");
			}
		}

		o.lastClip2D = (C_Animator2D.AnimClip2D)LuaScriptMgr.GetNetObject(L, 3, typeof(C_Animator2D.AnimClip2D));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_speed(IntPtr L)
	{
		C_Animator2D o = (C_Animator2D)LuaScriptMgr.GetLuaObject(L, 1);

		if (o == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name speed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index speed on a nil value");
			}
		}

		// Lua numbers arrive as double and are narrowed to float, so extra precision is dropped;
		// for example 1.00000001 is stored as 1.0.
		o.speed = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Awake(IntPtr L)
	{
		// The expected count of 1 covers only self, so Lua must call this with the colon syntax,
		// obj:Awake(), and with no further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		// This runs Awake on request from Lua, in addition to whatever calls Unity itself makes,
		// so whatever Awake does is repeated on each call.
		obj.Awake();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEnable(IntPtr L)
	{
		// Like Awake, this expects only self and invokes the component's OnEnable directly.
		LuaScriptMgr.CheckArgsCount(L, 1);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		obj.OnEnable();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnimCallback(IntPtr L)
	{
		// Two arguments are expected: self at slot 1 and the callback at slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		// The callback is read from slot 2 through GetNetObject and cast to
		// UnityAction<string,int>, so the Lua value has to resolve to a delegate of exactly that
		// type.
		UnityEngine.Events.UnityAction<string,int> arg0 = (UnityEngine.Events.UnityAction<string,int>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Events.UnityAction<string,int>));
		obj.SetAnimCallback(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnimCallbackRemove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		UnityEngine.Events.UnityAction<string,int> arg0 = (UnityEngine.Events.UnityAction<string,int>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Events.UnityAction<string,int>));
		// Uses the same argument layout as SetAnimCallback: self, then a UnityAction<string,int>
		// at slot 2.
		obj.SetAnimCallbackRemove(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDirectionTypeCallback(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		UnityEngine.Events.UnityAction<string,int> arg0 = (UnityEngine.Events.UnityAction<string,int>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Events.UnityAction<string,int>));
		// The direction-type pair of methods takes the same delegate type and slot layout as the
		// anim callback pair above.
		obj.SetDirectionTypeCallback(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDirectionTypeCallbackRemove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		UnityEngine.Events.UnityAction<string,int> arg0 = (UnityEngine.Events.UnityAction<string,int>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Events.UnityAction<string,int>));
		obj.SetDirectionTypeCallbackRemove(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInteger(IntPtr L)
	{
		// Three arguments are expected: self, the name string and the integer value.
		LuaScriptMgr.CheckArgsCount(L, 3);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The cast truncates the Lua number toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.SetInteger(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentAnimatorStateInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		// The slot 2 number is truncated to int the same way as in SetInteger before being passed
		// on.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The returned value is typed as UnityEngine.Object and pushed as one result, hence the
		// return of 1.
		UnityEngine.Object o = obj.GetCurrentAnimatorStateInfo(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The bool from IsName is pushed to Lua as a single boolean result.
		bool o = obj.IsName(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_Update(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		C_Animator2D obj = (C_Animator2D)LuaScriptMgr.GetUnityObjectSelf(L, 1, "C_Animator2D");
		// Runs one update step on demand from Lua; like Awake it takes only self.
		obj.S_Update();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-casts turn any argument that is not a UnityEngine.Object into null instead of
		// throwing.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This == is UnityEngine.Object's overloaded operator, so a destroyed Unity object
		// compares equal to null; if neither argument is a UnityEngine.Object, both casts yield
		// null and the result is true.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
