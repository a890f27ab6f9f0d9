/*
 * Registers an ABSSequentiable Lua library with an empty field table and System.Object as base:
 * its New always raises a script error, and GetClassType hands scripts the cached Type.
 */
using System;
using LuaInterface;

public class DG_Tweening_Core_ABSSequentiableWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateDG_Tweening_Core_ABSSequentiable),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "ABSSequentiable", typeof(DG.Tweening.Core.ABSSequentiable), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDG_Tweening_Core_ABSSequentiable(IntPtr L)
	{
		// luaL_error raises a Lua error, so scripts calling New get this message rather than an
		// object.
		LuaDLL.luaL_error(L, "DG.Tweening.Core.ABSSequentiable class does not have a constructor function");
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// One value, the Type, was pushed onto the Lua stack.
		return 1;
	}

    static Type classType = typeof(DG.Tweening.Core.ABSSequentiable);
}
