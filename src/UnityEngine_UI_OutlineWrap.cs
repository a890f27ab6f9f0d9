/*
 * Exposes the UI text outline effect to Lua as Outline, registered with Shadow as its base type.
 * ModifyMesh lets a script pass a VertexHelper so the outline rewrites that mesh data. New only
 * raises an error, and __eq compares its two operands as Unity objects.
 */
using System;
using LuaInterface;

public class UnityEngine_UI_OutlineWrap
{
	static Type classType = typeof(UnityEngine.UI.Outline);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ModifyMesh", ModifyMesh),
			new LuaMethod("New", _CreateUnityEngine_UI_Outline),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "Outline", typeof(UnityEngine.UI.Outline), regs, fields, typeof(UnityEngine.UI.Shadow));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_UI_Outline(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UnityEngine.UI.Outline class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ModifyMesh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.UI.Outline gen_to_be_invoked = (UnityEngine.UI.Outline)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnityEngine.UI.Outline");
		// Argument 2 must be a VertexHelper. The cast to BaseMeshEffect on the call selects the
		// VertexHelper overload, and that call still dispatches to Outline's own override.
		UnityEngine.UI.VertexHelper vh = (UnityEngine.UI.VertexHelper)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.UI.VertexHelper));
		((UnityEngine.UI.BaseMeshEffect)gen_to_be_invoked).ModifyMesh(vh);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Through the overloaded ==, a destroyed Unity object compares equal to null here.
		bool equal = left == right;
		LuaScriptMgr.Push(L, equal);
		return 1;
	}
}
