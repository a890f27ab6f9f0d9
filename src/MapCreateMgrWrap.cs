/*
 * Binds the MapCreateMgr component into Lua, so scripts can index it like a table and call its
 * methods with colon syntax. Register builds a method table and a field table of static callbacks
 * and hands both to LuaScriptMgr.RegisterLib. After that, Lua calls and field reads or writes on
 * the registered type are routed to these functions. Every callback receives the native Lua state
 * and returns how many values it pushed: getters and value-returning methods push one, setters and
 * void methods push none. Instance members resolve their target from stack slot 1, while the
 * static members resURL, mapBoxsize, customDefaultTex and Instance never read that slot.
 */
using LuaInterface;

/// <summary>
/// The only state is classType; every other member is a static callback that receives everything it
/// needs through the Lua state.
/// </summary>
public class MapCreateMgrWrap
{
	/// <summary>
	/// Stored in a static field, so GetClassType pushes this same Type object on every call.
	/// </summary>
	private static System.Type classType = typeof(MapCreateMgr);

	/// <summary>
	/// Must run against a live Lua state before any script refers to MapCreateMgr, because until
	/// RegisterLib runs none of the names below resolve to these callbacks.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// The strings are the Lua-side names, each bound to the wrapper below it. "New" and "__eq"
		// live here too, so the constructor call and the Lua equality metamethod name go through
		// the same table.
		LuaMethod[] funcs = new LuaMethod[]
		{
			new LuaMethod("reloadMapDepends", reloadMapDepends),
			new LuaMethod("ShowMap2", ShowMap2),
			new LuaMethod("ShowMap", ShowMap),
			new LuaMethod("StartCaluBox", StartCaluBox),
			new LuaMethod("downloadMiniMapTexture", downloadMiniMapTexture),
			new LuaMethod("checkHalfTrans", checkHalfTrans),
			new LuaMethod("checkHalfTrans2", checkHalfTrans2),
			new LuaMethod("New", _CreateMapCreateMgr),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter. Instance has a null setter, so scripts can read
		// it but there is no callback to write through.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("resURL", get_resURL, set_resURL),
			new LuaField("mapParentPos", get_mapParentPos, set_mapParentPos),
			new LuaField("mapPolyParent", get_mapPolyParent, set_mapPolyParent),
			new LuaField("mapBoxsize", get_mapBoxsize, set_mapBoxsize),
			new LuaField("mapWidth", get_mapWidth, set_mapWidth),
			new LuaField("mapHeight", get_mapHeight, set_mapHeight),
			new LuaField("resName", get_resName, set_resName),
			new LuaField("mainGreyEffect", get_mainGreyEffect, set_mainGreyEffect),
			new LuaField("halfTransGrids", get_halfTransGrids, set_halfTransGrids),
			new LuaField("obstaclesArea", get_obstaclesArea, set_obstaclesArea),
			new LuaField("polyNav", get_polyNav, set_polyNav),
			new LuaField("polyNavOther", get_polyNavOther, set_polyNavOther),
			new LuaField("cameraParent", get_cameraParent, set_cameraParent),
			new LuaField("MainCamera", get_MainCamera, set_MainCamera),
			new LuaField("miniMapCamera", get_miniMapCamera, set_miniMapCamera),
			new LuaField("miniMapParent", get_miniMapParent, set_miniMapParent),
			new LuaField("isSuperMap", get_isSuperMap, set_isSuperMap),
			new LuaField("lateUpdateCallLua", get_lateUpdateCallLua, set_lateUpdateCallLua),
			new LuaField("currentAB", get_currentAB, set_currentAB),
			new LuaField("miniMap", get_miniMap, set_miniMap),
			new LuaField("m_navMeshMap", get_m_navMeshMap, set_m_navMeshMap),
			new LuaField("customDefaultTex", get_customDefaultTex, set_customDefaultTex),
			new LuaField("Instance", get_Instance, null),
		};

		// MapCreateMgr is the name scripts use for the class, and UnityEngine.MonoBehaviour is
		// passed as its base type together with both tables.
		LuaScriptMgr.RegisterLib(L, "MapCreateMgr", typeof(MapCreateMgr), funcs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method as a callback that native Lua code may invoke under
	/// ahead-of-time compilation; every wrapper in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateMapCreateMgr(System.IntPtr L)
	{
		// A script calling MapCreateMgr.New() always ends here with a Lua error, so an existing
		// instance has to be reached another way, such as the Instance field.
		LuaDLL.luaL_error(L, "MapCreateMgr class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		// Pushes the System.Type itself, not an instance, so scripts can hand it to APIs that
		// expect a type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_resURL(System.IntPtr L)
	{
		// resURL is static, so slot 1 is ignored; reading it through any instance reference or
		// through the class table yields the same value.
		LuaScriptMgr.Push(L, MapCreateMgr.resURL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mapParentPos(System.IntPtr L)
	{
		// Slot 1 holds whatever was indexed. GetLuaObject maps it back to its C# object, and the
		// null check below handles the case where that yields nothing.
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		// A null here stands for two different script mistakes, and the branches below give each
		// its own message.
		if (obj == null)
		{
			// A table at slot 1 with no C# object behind it gets the unknown-member message; any
			// other type, nil included, gets the nil-index message. luaL_error raises the error in
			// the Lua state.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapParentPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapParentPos on a nil value");
			}
		}

		// Runs after the guard and pushes one value, hence the return of 1. Every instance getter
		// below repeats this guard-then-push shape with its own field name.
		LuaScriptMgr.Push(L, obj.mapParentPos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mapPolyParent(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapPolyParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapPolyParent on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mapPolyParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mapBoxsize(System.IntPtr L)
	{
		// mapBoxsize is static like resURL, so one value is shared by every MapCreateMgr, and a
		// write made through any reference changes it for all.
		LuaScriptMgr.Push(L, MapCreateMgr.mapBoxsize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mapWidth(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapWidth");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapWidth on a nil value");
			}
		}

		// mapWidth is per instance, unlike the static mapBoxsize, so each MapCreateMgr reports its
		// own width.
		LuaScriptMgr.Push(L, obj.mapWidth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mapHeight(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapHeight on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mapHeight);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_resName(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name resName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index resName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.resName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mainGreyEffect(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mainGreyEffect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mainGreyEffect on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mainGreyEffect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_halfTransGrids(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name halfTransGrids");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index halfTransGrids on a nil value");
			}
		}

		// Uses PushObject instead of Push, so the dictionary reaches Lua as a wrapped .NET object
		// of type Dictionary<int, List<PolyNav2D.Polygon>>.
		LuaScriptMgr.PushObject(L, obj.halfTransGrids);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_obstaclesArea(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name obstaclesArea");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index obstaclesArea on a nil value");
			}
		}

		// PushArray sends the Vector3[] in this binding's array form; set_obstaclesArea reads it
		// back with GetArrayObject, so the two calls form a matching pair.
		LuaScriptMgr.PushArray(L, obj.obstaclesArea);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_polyNav(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name polyNav");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index polyNav on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.polyNav);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_polyNavOther(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name polyNavOther");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index polyNavOther on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.polyNavOther);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cameraParent(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cameraParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cameraParent on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.cameraParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_MainCamera(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name MainCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index MainCamera on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.MainCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_miniMapCamera(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name miniMapCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index miniMapCamera on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.miniMapCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_miniMapParent(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name miniMapParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index miniMapParent on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.miniMapParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isSuperMap(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isSuperMap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isSuperMap on a nil value");
			}
		}

		// The flag goes to Lua as a boolean; the matching setter reads it with GetBoolean.
		LuaScriptMgr.Push(L, obj.isSuperMap);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_lateUpdateCallLua(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lateUpdateCallLua");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lateUpdateCallLua on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.lateUpdateCallLua);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_currentAB(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentAB");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentAB on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.currentAB);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_miniMap(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name miniMap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index miniMap on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.miniMap);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_navMeshMap(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_navMeshMap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_navMeshMap on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.m_navMeshMap);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_customDefaultTex(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, MapCreateMgr.customDefaultTex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(System.IntPtr L)
	{
		// Instance is static and read-only from Lua. Because New always fails, this field is a
		// route for a script to obtain an object to call the methods below on.
		LuaScriptMgr.Push(L, MapCreateMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_resURL(System.IntPtr L)
	{
		// For a field write Lua supplies the target, the key and the new value, so the value sits
		// at slot 3. Slot 2 holds the field name and is never read; nothing is pushed back, hence
		// the return of 0.
		MapCreateMgr.resURL = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mapParentPos(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapParentPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapParentPos on a nil value");
			}
		}

		// GetUnityObject is asked for a Transform, so the value at slot 3 is fetched against that
		// type before the cast. The other Unity-reference setters use the same call with their own
		// type argument.
		obj.mapParentPos = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mapPolyParent(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapPolyParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapPolyParent on a nil value");
			}
		}

		obj.mapPolyParent = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mapBoxsize(System.IntPtr L)
	{
		// Lua numbers arrive as double and are narrowed to float here, so a value such as 0.1 is
		// stored as the nearest float rather than exactly.
		MapCreateMgr.mapBoxsize = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mapWidth(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapWidth");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapWidth on a nil value");
			}
		}

		obj.mapWidth = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mapHeight(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mapHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mapHeight on a nil value");
			}
		}

		// The value is narrowed to float the same way as mapWidth; a whole number such as 1024
		// survives exactly as 1024f.
		obj.mapHeight = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_resName(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name resName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index resName on a nil value");
			}
		}

		// GetString reads slot 3. resName is stored on this instance only, whereas resURL, set by
		// set_resURL, is static and shared.
		obj.resName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mainGreyEffect(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mainGreyEffect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mainGreyEffect on a nil value");
			}
		}

		obj.mainGreyEffect = (CameraGreyImageEffect)LuaScriptMgr.GetUnityObject(L, 3, typeof(CameraGreyImageEffect));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_halfTransGrids(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name halfTransGrids");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index halfTransGrids on a nil value");
			}
		}

		// Unlike the Unity-reference setters this uses GetNetObject, because the dictionary is a
		// plain .NET object. The result is cast to the same dictionary type that
		// get_halfTransGrids pushes.
		obj.halfTransGrids = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PolyNav2D.Polygon>>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PolyNav2D.Polygon>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_obstaclesArea(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name obstaclesArea");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index obstaclesArea on a nil value");
			}
		}

		// GetArrayObject reads slot 3 as a Vector3[]. Together with PushArray in the getter, this
		// lets a script read the array, edit it and assign it back.
		obj.obstaclesArea = LuaScriptMgr.GetArrayObject<UnityEngine.Vector3[]>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_polyNav(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name polyNav");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index polyNav on a nil value");
			}
		}

		// polyNav and polyNavOther are separate PolyNav2D fields, each set by its own setter, so
		// writing one leaves the other untouched.
		obj.polyNav = (PolyNav2D)LuaScriptMgr.GetUnityObject(L, 3, typeof(PolyNav2D));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_polyNavOther(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name polyNavOther");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index polyNavOther on a nil value");
			}
		}

		obj.polyNavOther = (PolyNav2D)LuaScriptMgr.GetUnityObject(L, 3, typeof(PolyNav2D));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cameraParent(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cameraParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cameraParent on a nil value");
			}
		}

		// cameraParent, miniMapParent and m_navMeshMap are fetched with GameObject as the
		// requested type, unlike mapParentPos and mapPolyParent, which request Transform.
		obj.cameraParent = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_MainCamera(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name MainCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index MainCamera on a nil value");
			}
		}

		obj.MainCamera = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_miniMapCamera(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name miniMapCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index miniMapCamera on a nil value");
			}
		}

		obj.miniMapCamera = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_miniMapParent(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name miniMapParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index miniMapParent on a nil value");
			}
		}

		obj.miniMapParent = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isSuperMap(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isSuperMap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isSuperMap on a nil value");
			}
		}

		// GetBoolean reads slot 3. isSuperMap and lateUpdateCallLua are the two flags written this
		// way.
		obj.isSuperMap = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_lateUpdateCallLua(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lateUpdateCallLua");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lateUpdateCallLua on a nil value");
			}
		}

		obj.lateUpdateCallLua = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_currentAB(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentAB");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentAB on a nil value");
			}
		}

		// currentAB holds a UnityEngine.AssetBundle, so that type is requested from slot 3 before
		// the cast.
		obj.currentAB = (UnityEngine.AssetBundle)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.AssetBundle));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_miniMap(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name miniMap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index miniMap on a nil value");
			}
		}

		obj.miniMap = (UnityEngine.Texture2D)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Texture2D));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_navMeshMap(System.IntPtr L)
	{
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_navMeshMap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_navMeshMap on a nil value");
			}
		}

		obj.m_navMeshMap = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_customDefaultTex(System.IntPtr L)
	{
		// customDefaultTex is static like resURL and mapBoxsize, so no instance is looked up
		// before the assignment.
		MapCreateMgr.customDefaultTex = (UnityEngine.Texture2D)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Texture2D));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int reloadMapDepends(System.IntPtr L)
	{
		// CheckArgsCount counts self, so 1 means the method takes no script arguments. Scripts
		// must call it with colon syntax, obj:reloadMapDepends(), so that self fills slot 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf resolves slot 1 to the MapCreateMgr, with the class name given for
		// its checks. Each method wrapper below starts with the same two steps.
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		obj.reloadMapDepends();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowMap2(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		// ShowMap2 returns a bool, which goes back to the script as the single result; ShowMap
		// below returns nothing, so its wrapper pushes nothing.
		bool o = obj.ShowMap2();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowMap(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		obj.ShowMap();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartCaluBox(System.IntPtr L)
	{
		// Two slots are expected: self and the grid type.
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		// The int cast truncates toward zero, so a Lua value of 2.9 becomes gridType 2 and -1.5
		// becomes -1.
		int gridType = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.StartCaluBox(gridType);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int downloadMiniMapTexture(System.IntPtr L)
	{
		// Four slots are expected: self, the map name, the block size and the map type.
		LuaScriptMgr.CheckArgsCount(L, 4);
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		string mapname = LuaScriptMgr.GetLuaString(L, 2);
		float blockSize = (float)LuaScriptMgr.GetNumber(L, 3);
		// mapType is truncated to int the same way as gridType in StartCaluBox.
		int mapType = (int)LuaScriptMgr.GetNumber(L, 4);
		// The wrapper only obtains the IEnumerator and pushes it, never advancing it. Any work
		// done during its iteration therefore happens only when the caller steps it, for instance
		// by running it as a Unity coroutine.
		System.Collections.IEnumerator o = obj.downloadMiniMapTexture(mapname, blockSize, mapType);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int checkHalfTrans(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		// Rect is a struct, so GetNetObject returns it boxed and the cast unboxes it; slot 2 must
		// therefore hold a Rect object.
		UnityEngine.Rect pos = (UnityEngine.Rect)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Rect));
		bool o = obj.checkHalfTrans(pos);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int checkHalfTrans2(System.IntPtr L)
	{
		// Four slots are expected: self, roleGrid and the two radii.
		LuaScriptMgr.CheckArgsCount(L, 4);
		MapCreateMgr obj = (MapCreateMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MapCreateMgr");
		UnityEngine.Vector2 roleGrid = LuaScriptMgr.GetVector2(L, 2);
		// radiusX and radiusY are passed separately, so the tested extent can differ on the two
		// axes; both are narrowed from double to float.
		float radiusX = (float)LuaScriptMgr.GetNumber(L, 3);
		float radiusY = (float)LuaScriptMgr.GetNumber(L, 4);
		bool o = obj.checkHalfTrans2(roleGrid, radiusX, radiusY);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		// Exactly two operands are expected, matching what Lua supplies to the __eq metamethod.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast yields null for any operand that is not a UnityEngine.Object, including
		// values GetLuaObject cannot map.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's equality operator, which also treats a destroyed Unity object
		// as equal to null. Two references to the same component compare true.
		bool o = obj1 == obj2;
		// This bool is the single result the metamethod returns to Lua.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
