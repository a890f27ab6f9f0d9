/*
 * Exposes the DragItem MonoBehaviour to Lua through LuaInterface. Register pairs Lua names with
 * static callbacks and field getter/setter pairs, then hands both tables to
 * LuaScriptMgr.RegisterLib under the library name "DragItem". Each callback reads its arguments
 * from the Lua stack of L, calls into DragItem, pushes any result and returns how many values it
 * pushed. Instance accessors take the target object from stack index 1, and setters take the new
 * value from index 3. The callbacks are private, so Lua can reach them only after Register has run
 * on that state.
 */
using LuaInterface;

public class DragItemWrap
{
	public static void Register(System.IntPtr L)
	{
		// Maps each Lua-visible name to its callback. "New" leads to _CreateDragItem, which only
		// raises an error. "__eq" carries the Lua equality metamethod name, bound to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("addReceiver", addReceiver),
			new LuaMethod("removeReceiver", removeReceiver),
			new LuaMethod("findParentRectTrans", findParentRectTrans),
			new LuaMethod("OnBeginDrag", OnBeginDrag),
			new LuaMethod("OnDrag", OnDrag),
			new LuaMethod("throwItem", throwItem),
			new LuaMethod("OnEndDrag", OnEndDrag),
			new LuaMethod("New", _CreateDragItem),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter for one DragItem member. Every accessor below
		// reads or writes exactly the member its Lua name spells.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("flag", get_flag, set_flag),
			new LuaField("fromUIName", get_fromUIName, set_fromUIName),
			new LuaField("toUIName", get_toUIName, set_toUIName),
			new LuaField("startPos", get_startPos, set_startPos),
			new LuaField("endPos", get_endPos, set_endPos),
			new LuaField("offset", get_offset, set_offset),
			new LuaField("thisRt", get_thisRt, set_thisRt),
			new LuaField("parentTrans", get_parentTrans, set_parentTrans),
			new LuaField("hasReceiver", get_hasReceiver, set_hasReceiver),
		};

		// The last argument gives MonoBehaviour as the base type registered for this library.
		LuaScriptMgr.RegisterLib(L, "DragItem", typeof(DragItem), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDragItem(System.IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally. The return 0 below only
		// satisfies the C# compiler, so Lua code can never build a DragItem through New.
		LuaDLL.luaL_error(L, "DragItem class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached Type from classType as the single return value.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flag(System.IntPtr L)
	{
		// Resolves the Lua value at index 1 to its DragItem. If there is none, a table at index 1
		// means the name was looked up on something that has no such member. Any other value is
		// reported as indexing nil.
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name flag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index flag on a nil value");
			}
		}

		// Reached only with a non-null obj, because both error branches raise. Returning 1 tells
		// Lua that one value was pushed.
		LuaScriptMgr.Push(L, obj.flag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fromUIName(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fromUIName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fromUIName on a nil value");
			}
		}

		// Same lookup and error rules as get_flag, here returning the string fromUIName.
		LuaScriptMgr.Push(L, obj.fromUIName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_toUIName(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name toUIName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index toUIName on a nil value");
			}
		}

		// Pushes toUIName under the same null handling as the other getters.
		LuaScriptMgr.Push(L, obj.toUIName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startPos(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startPos on a nil value");
			}
		}

		// startPos is pushed as a Vector2 value for Lua to read.
		LuaScriptMgr.Push(L, obj.startPos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_endPos(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name endPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index endPos on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.endPos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_offset(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name offset");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index offset on a nil value");
			}
		}

		// offset follows the same pattern as startPos and endPos.
		LuaScriptMgr.Push(L, obj.offset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_thisRt(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name thisRt");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index thisRt on a nil value");
			}
		}

		// Casting to UnityEngine.Object makes C# choose the Push overload for Unity objects rather
		// than the general object overload.
		LuaScriptMgr.Push(L, (UnityEngine.Object)obj.thisRt);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_parentTrans(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name parentTrans");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index parentTrans on a nil value");
			}
		}

		// Same cast as in get_thisRt, so the Transform goes through the Unity-object Push
		// overload.
		LuaScriptMgr.Push(L, (UnityEngine.Object)obj.parentTrans);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hasReceiver(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hasReceiver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hasReceiver on a nil value");
			}
		}

		// Pushes the boolean hasReceiver.
		LuaScriptMgr.Push(L, obj.hasReceiver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flag(System.IntPtr L)
	{
		// Setters use the same object lookup and error messages as the getters, so a failed write
		// reads like a failed read.
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name flag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index flag on a nil value");
			}
		}

		// Index 2 is skipped because a field assignment passes object, key and value in that
		// order. The new string is the value at index 3. Returning 0 means the setter pushes
		// nothing back.
		obj.flag = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fromUIName(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fromUIName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fromUIName on a nil value");
			}
		}

		// Reads the new string at index 3, the same way as set_flag.
		obj.fromUIName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_toUIName(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name toUIName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index toUIName on a nil value");
			}
		}

		obj.toUIName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startPos(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startPos on a nil value");
			}
		}

		// GetVector2 turns the Lua value at index 3 into a Vector2 before storing it.
		obj.startPos = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_endPos(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name endPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index endPos on a nil value");
			}
		}

		// endPos is converted from index 3 the same way as startPos.
		obj.endPos = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_offset(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name offset");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index offset on a nil value");
			}
		}

		// Stores the Vector2 at index 3 into offset.
		obj.offset = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_thisRt(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name thisRt");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index thisRt on a nil value");
			}
		}

		// GetUnityObject is asked for a RectTransform, and its result is cast to that type before
		// assignment.
		obj.thisRt = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.RectTransform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_parentTrans(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name parentTrans");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index parentTrans on a nil value");
			}
		}

		// Same as set_thisRt, but the value at index 3 is requested and cast as a Transform.
		obj.parentTrans = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hasReceiver(System.IntPtr L)
	{
		DragItem obj = (DragItem)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hasReceiver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hasReceiver on a nil value");
			}
		}

		// Stores the Lua value at index 3 as a boolean.
		obj.hasReceiver = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int addReceiver(System.IntPtr L)
	{
		// addReceiver is static on DragItem, so no self argument is expected. The single argument
		// is the callback, converted to UnityAction<DragItem> through GetNetObject.
		LuaScriptMgr.CheckArgsCount(L, 1);
		DragItem.addReceiver((UnityEngine.Events.UnityAction<DragItem>)LuaScriptMgr.GetNetObject(L, 1, typeof(UnityEngine.Events.UnityAction<DragItem>)));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeReceiver(System.IntPtr L)
	{
		// Mirrors addReceiver: one callback argument, handed to the static
		// DragItem.removeReceiver.
		LuaScriptMgr.CheckArgsCount(L, 1);
		DragItem.removeReceiver((UnityEngine.Events.UnityAction<DragItem>)LuaScriptMgr.GetNetObject(L, 1, typeof(UnityEngine.Events.UnityAction<DragItem>)));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int findParentRectTrans(System.IntPtr L)
	{
		// An argument count of 1 means only self, which GetUnityObjectSelf fetches from index 1 as
		// a DragItem.
		LuaScriptMgr.CheckArgsCount(L, 1);
		DragItem obj = (DragItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DragItem");
		obj.findParentRectTrans();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnBeginDrag(System.IntPtr L)
	{
		// Two arguments, self plus event data, as in a call written obj:OnBeginDrag(data). Index 2
		// is converted to PointerEventData.
		LuaScriptMgr.CheckArgsCount(L, 2);
		DragItem obj = (DragItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DragItem");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnBeginDrag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDrag(System.IntPtr L)
	{
		// Same argument layout as OnBeginDrag: self at index 1 and PointerEventData at index 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		DragItem obj = (DragItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DragItem");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnDrag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int throwItem(System.IntPtr L)
	{
		// Takes only self, so throwItem is called with no further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		DragItem obj = (DragItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DragItem");
		obj.throwItem();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEndDrag(System.IntPtr L)
	{
		// Same two-argument layout as OnBeginDrag and OnDrag.
		LuaScriptMgr.CheckArgsCount(L, 2);
		DragItem obj = (DragItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "DragItem");
		UnityEngine.EventSystems.PointerEventData arg0 = (UnityEngine.EventSystems.PointerEventData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.EventSystems.PointerEventData));
		obj.OnEndDrag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Each side is cast with as, so any value that is not a UnityEngine.Object becomes null.
		// The comparison uses Unity's == operator. For example, two Lua references to the same
		// DragItem push true. Two non-Unity values both turn into null and also push true.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Cached once for the class and pushed by GetClassType.
	/// </summary>
	static System.Type classType = typeof(DragItem);
}
