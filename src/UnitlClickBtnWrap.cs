/*
 * Lets Lua scripts drive a click-handling button component: Register publishes a method table
 * under the name UnitlClickBtn. Each entry reads its arguments off the Lua stack, forwards them to
 * the component or its static members, and pushes any result back. Instance calls take the
 * component as argument 1, so scripts use colon syntax, while static calls take no self.
 */
using System;
using LuaInterface;

public class UnitlClickBtnWrap
{
	static Type classType = typeof(UnitlClickBtn);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Update", Update),
			new LuaMethod("RegisterEvent", RegisterEvent),
			new LuaMethod("S_ClickUI", S_ClickUI),
			new LuaMethod("S_ClickButtonEventAdd", S_ClickButtonEventAdd),
			new LuaMethod("S_ClickButtonEventClear", S_ClickButtonEventClear),
			new LuaMethod("New", _CreateUnitlClickBtn),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UnitlClickBtn", typeof(UnitlClickBtn), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnitlClickBtn(IntPtr L)
	{
		// Scripts cannot construct the component through New; calling it always raises a Lua
		// error.
		LuaDLL.luaL_error(L, "UnitlClickBtn class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// Returns 1 because one value, the Type object, was pushed; every callback returns its
		// count of pushed results.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		// Exactly one argument is required, the component itself, as given by a colon call such as
		// btn:Update().
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnitlClickBtn obj = (UnitlClickBtn)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnitlClickBtn");
		obj.Update();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnitlClickBtn obj = (UnitlClickBtn)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UnitlClickBtn");
		// Argument 2 must be a UnityAction<object> delegate; it is fetched by that exact type
		// before being handed to the component.
		UnityEngine.Events.UnityAction<System.Object> arg0 = (UnityEngine.Events.UnityAction<System.Object>)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Events.UnityAction<System.Object>));
		obj.RegisterEvent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_ClickUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o;
		o = UnitlClickBtn.S_ClickUI();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_ClickButtonEventAdd(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The hook takes a list of GameObjects and returns a bool, and must match that delegate
		// type exactly.
		System.Func<System.Collections.Generic.List<UnityEngine.GameObject>, System.Boolean> arg0 = (System.Func<System.Collections.Generic.List<UnityEngine.GameObject>, System.Boolean>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Func<System.Collections.Generic.List<UnityEngine.GameObject>, System.Boolean>));
		UnitlClickBtn.S_ClickButtonEventAdd(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_ClickButtonEventClear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnitlClickBtn.S_ClickButtonEventClear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not Unity objects become null through as, so comparing two plain Lua
		// numbers yields true; the == below is Unity's overloaded object equality.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
