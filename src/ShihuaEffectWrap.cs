/*
 * Exposes the Unity component ShihuaEffect to Lua scripts through LuaInterface callbacks. Register
 * hands one method table and one field table to LuaScriptMgr.RegisterLib, which links each Lua
 * name to a static callback below. Nine fields are static on ShihuaEffect and need no instance.
 * The other five are read from the object in Lua stack slot 1, and setters read the new value from
 * slot 3. Each callback returns the number of values it pushed onto the Lua stack.
 */
using System;
using UnityEngine;
using LuaInterface;

public class ShihuaEffectWrap
{
	/// <summary>
	/// Must run against a live Lua state before scripts can use the name ShihuaEffect, because this
	/// call is the only place the tables below are built and registered.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-visible name with its callback; "__eq" supplies the equality
		// operator for wrapped instances.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("S_InitShadow", S_InitShadow),
			new LuaMethod("New", _CreateShihuaEffect),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry supplies a getter and a setter. Static and instance fields are mixed here,
		// and only their callbacks tell them apart.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("stoneDensityMonster", get_stoneDensityMonster, set_stoneDensityMonster),
			new LuaField("stonePowerMonster", get_stonePowerMonster, set_stonePowerMonster),
			new LuaField("stoneBrightnessMonster", get_stoneBrightnessMonster, set_stoneBrightnessMonster),
			new LuaField("stoneDensityPlayer", get_stoneDensityPlayer, set_stoneDensityPlayer),
			new LuaField("stonePowerPlayer", get_stonePowerPlayer, set_stonePowerPlayer),
			new LuaField("stoneBrightnessPlayer", get_stoneBrightnessPlayer, set_stoneBrightnessPlayer),
			new LuaField("flashWhiteColor", get_flashWhiteColor, set_flashWhiteColor),
			new LuaField("flashPowerPlayer", get_flashPowerPlayer, set_flashPowerPlayer),
			new LuaField("flashPowerMonster", get_flashPowerMonster, set_flashPowerMonster),
			new LuaField("time", get_time, set_time),
			new LuaField("weaponTop", get_weaponTop, set_weaponTop),
			new LuaField("weaponBottom", get_weaponBottom, set_weaponBottom),
			new LuaField("bodyHeight", get_bodyHeight, set_bodyHeight),
			new LuaField("isStone", get_isStone, set_isStone),
		};

		// MonoBehaviour is given as the base type, so wrapped objects are registered under
		// MonoBehaviour as their parent type.
		LuaScriptMgr.RegisterLib(L, "ShihuaEffect", typeof(ShihuaEffect), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateShihuaEffect(IntPtr L)
	{
		// Any call to ShihuaEffect.New from Lua ends in this error, so instances have to reach Lua
		// from elsewhere.
		LuaDLL.luaL_error(L, "ShihuaEffect class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Cached once per process, so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(ShihuaEffect);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// The static getters ignore their arguments and push the shared class-level value, so every
	/// instance sees the same number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stoneDensityMonster(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.stoneDensityMonster);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stonePowerMonster(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.stonePowerMonster);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stoneBrightnessMonster(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.stoneBrightnessMonster);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stoneDensityPlayer(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.stoneDensityPlayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stonePowerPlayer(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.stonePowerPlayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stoneBrightnessPlayer(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.stoneBrightnessPlayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flashWhiteColor(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.flashWhiteColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flashPowerPlayer(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.flashPowerPlayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flashPowerMonster(IntPtr L)
	{
		LuaScriptMgr.Push(L, ShihuaEffect.flashPowerMonster);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_time(IntPtr L)
	{
		// Slot 1 is the receiver of the member access; GetLuaObject maps it back to the C# object
		// it wraps.
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			// A plain Lua table in slot 1 that maps to no C# object gets an "unknown member"
			// message. Nil or any other value is reported as indexing a nil value.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				// luaL_error raises a Lua error and does not return, so the dereference below runs
				// only with a non-null obj.
				LuaDLL.luaL_error(L, "unknown member name time");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index time on a nil value");
			}
		}

		// The receiver is checked before the value is pushed, so a failed lookup pushes nothing.
		LuaScriptMgr.Push(L, obj.time);
		return 1;
	}

	/// <summary>
	/// Same lookup and error choice as get_time, applied to weaponTop.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_weaponTop(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name weaponTop");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index weaponTop on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.weaponTop);
		return 1;
	}

	/// <summary>
	/// Same pattern as get_time, for weaponBottom.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_weaponBottom(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name weaponBottom");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index weaponBottom on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.weaponBottom);
		return 1;
	}

	/// <summary>
	/// Same pattern as get_time, for bodyHeight.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bodyHeight(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bodyHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bodyHeight on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.bodyHeight);
		return 1;
	}

	/// <summary>
	/// Same pattern as get_time; the bool is pushed as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isStone(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isStone");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isStone on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isStone);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stoneDensityMonster(IntPtr L)
	{
		// GetNumber yields a double that is narrowed to float here. For example, 0.1 from Lua is
		// stored as the nearest single-precision value.
		ShihuaEffect.stoneDensityMonster = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stonePowerMonster(IntPtr L)
	{
		ShihuaEffect.stonePowerMonster = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stoneBrightnessMonster(IntPtr L)
	{
		ShihuaEffect.stoneBrightnessMonster = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stoneDensityPlayer(IntPtr L)
	{
		ShihuaEffect.stoneDensityPlayer = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stonePowerPlayer(IntPtr L)
	{
		ShihuaEffect.stonePowerPlayer = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stoneBrightnessPlayer(IntPtr L)
	{
		ShihuaEffect.stoneBrightnessPlayer = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flashWhiteColor(IntPtr L)
	{
		// The color is read from slot 3 by GetColor rather than as a number.
		ShihuaEffect.flashWhiteColor = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flashPowerPlayer(IntPtr L)
	{
		ShihuaEffect.flashPowerPlayer = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flashPowerMonster(IntPtr L)
	{
		ShihuaEffect.flashPowerMonster = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_time(IntPtr L)
	{
		// The receiver check comes before the value is read, so a nil receiver raises its error
		// without slot 3 being read.
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name time");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index time on a nil value");
			}
		}

		// Nothing is returned to Lua, so the setter's result count is 0.
		obj.time = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_weaponTop(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name weaponTop");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index weaponTop on a nil value");
			}
		}

		obj.weaponTop = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_weaponBottom(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name weaponBottom");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index weaponBottom on a nil value");
			}
		}

		obj.weaponBottom = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bodyHeight(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bodyHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bodyHeight on a nil value");
			}
		}

		obj.bodyHeight = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isStone(IntPtr L)
	{
		ShihuaEffect obj = (ShihuaEffect)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isStone");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isStone on a nil value");
			}
		}

		// The value is read from slot 3 as a boolean by GetBoolean.
		obj.isStone = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_InitShadow(IntPtr L)
	{
		// The overload is chosen only by argument count, not by the argument types.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			// With one argument, the value is passed through as a plain object, whatever its Lua
			// type.
			ShihuaEffect.S_InitShadow(LuaScriptMgr.GetVarObject(L, 1));
			return 0;
		}
		else if (count == 2)
		{
			// With two arguments, slot 1 must resolve to a GameObject and slot 2 to a number,
			// which is narrowed to float.
			GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
			System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
			ShihuaEffect.S_InitShadow(arg0, arg1);
			return 0;
		}

		// Any count other than 1 or 2, zero included, ends here with an error.
		LuaDLL.luaL_error(L, "invalid arguments to method: ShihuaEffect.S_InitShadow");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Exactly two operands are required.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast gives null for any value that is not a UnityEngine.Object, so such operands
		// compare like null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used, so a destroyed object compares equal to null. Two
		// non-Unity operands both become null, so for example comparing two Lua numbers here
		// yields true.
		bool o = obj1 == obj2;
		// The comparison result is pushed as a Lua boolean, the one value this callback returns.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
