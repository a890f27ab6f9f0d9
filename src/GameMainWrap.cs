/*
 * Exposes the GameMain MonoBehaviour to Lua scripts through the LuaInterface binding layer.
 * Register builds one table of method callbacks and one of field accessors, then hands both to
 * LuaScriptMgr.RegisterLib under the Lua name "GameMain", with MonoBehaviour as the base type.
 * Each callback reads its arguments from the Lua stack, calls the matching GameMain member, pushes
 * any result and returns how many values it pushed. Accessors for instance fields take the
 * GameMain object from stack slot 1, and every setter takes the new value from slot 3. Register
 * must run on a Lua state before any script there touches GameMain.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Holds only static callbacks and the cached class type, so it keeps no state of its own; all
/// state read or written lives on GameMain.
/// </summary>
public class GameMainWrap
{
	/// <summary>
	/// L is the Lua state that receives the library; calling this on a second state registers a
	/// separate copy there.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// The string in each entry is the name Lua scripts use; "New" is routed to a callback that
		// always raises an error, and "__eq" supplies the equality metamethod for GameMain values.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("appendServerConsoleText", appendServerConsoleText),
			new LuaMethod("GetRaycastMgr", GetRaycastMgr),
			new LuaMethod("SetFpsEnabled", SetFpsEnabled),
			new LuaMethod("Start", Start),
			new LuaMethod("LoadView", LoadView),
			new LuaMethod("DoStart", DoStart),
			new LuaMethod("GameStart2", GameStart2),
			new LuaMethod("showMessage", showMessage),
			new LuaMethod("httpGet", httpGet),
			new LuaMethod("AddPanel", AddPanel),
			new LuaMethod("ClearManagerPanel", ClearManagerPanel),
			new LuaMethod("GetObjByName", GetObjByName),
			new LuaMethod("OnApplicationPause", OnApplicationPause),
			new LuaMethod("IsPointerOverGameObject", IsPointerOverGameObject),
			new LuaMethod("New", _CreateGameMain),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a Lua-visible name with a getter and setter; the last four pass null as
		// setter, so Lua can read BloodParent, DropItemParent, uiRoot and uiCamera but has no
		// write path for them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("newServerIp", get_newServerIp, set_newServerIp),
			new LuaField("newServerPort", get_newServerPort, set_newServerPort),
			new LuaField("instance", get_instance, set_instance),
			new LuaField("realtime", get_realtime, set_realtime),
			new LuaField("mainCamera", get_mainCamera, set_mainCamera),
			new LuaField("_uiCamera", get__uiCamera, set__uiCamera),
			new LuaField("miniMapCamera", get_miniMapCamera, set_miniMapCamera),
			new LuaField("_uiRoot", get__uiRoot, set__uiRoot),
			new LuaField("_bloodParent", get__bloodParent, set__bloodParent),
			new LuaField("_dropItemParent", get__dropItemParent, set__dropItemParent),
			new LuaField("audioListener", get_audioListener, set_audioListener),
			new LuaField("sceneObjAngle", get_sceneObjAngle, set_sceneObjAngle),
			new LuaField("mapRes", get_mapRes, set_mapRes),
			new LuaField("roleTrans", get_roleTrans, set_roleTrans),
			new LuaField("serverConsoleText", get_serverConsoleText, set_serverConsoleText),
			new LuaField("_lastViewFile", get__lastViewFile, set__lastViewFile),
			new LuaField("BloodParent", get_BloodParent, null),
			new LuaField("DropItemParent", get_DropItemParent, null),
			new LuaField("uiRoot", get_uiRoot, null),
			new LuaField("uiCamera", get_uiCamera, null),
		};

		// typeof(MonoBehaviour) names the base type, so GameMain values in Lua are linked to the
		// MonoBehaviour registration.
		LuaScriptMgr.RegisterLib(L, "GameMain", typeof(GameMain), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGameMain(IntPtr L)
	{
		// luaL_error raises a Lua error; the return below exists to satisfy the C# signature.
		LuaDLL.luaL_error(L, "GameMain class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_newServerIp(IntPtr L)
	{
		// Static members like this one need no object on the stack; the value is pushed directly
		// and 1 tells Lua one result was returned.
		LuaScriptMgr.Push(L, GameMain.newServerIp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_newServerPort(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.newServerPort);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_realtime(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.realtime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mainCamera(IntPtr L)
	{
		// Instance getters expect the GameMain object in slot 1, as when Lua evaluates
		// obj.mainCamera.
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		// A null object means slot 1 was not a GameMain; the check below separates a table (the
		// member is not known) from any other value such as nil (indexing nothing).
		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mainCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mainCamera on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mainCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__uiCamera(IntPtr L)
	{
		// Same object lookup and null check as get_mainCamera; only the member read differs.
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _uiCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _uiCamera on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj._uiCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_miniMapCamera(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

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
	static int get__uiRoot(IntPtr L)
	{
		// Reads the per-instance _uiRoot field; the read-only uiRoot entry reads a static GameMain
		// member instead.
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _uiRoot");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _uiRoot on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj._uiRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__bloodParent(IntPtr L)
	{
		// Per-instance field; BloodParent, registered separately, reads a static member and has no
		// setter.
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _bloodParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _bloodParent on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj._bloodParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__dropItemParent(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _dropItemParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _dropItemParent on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj._dropItemParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_audioListener(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.audioListener);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sceneObjAngle(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.sceneObjAngle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mapRes(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.mapRes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_roleTrans(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.roleTrans);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverConsoleText(IntPtr L)
	{
		// Pushed through PushObject, the same call used for the RaycastMgr result, rather than
		// Push.
		LuaScriptMgr.PushObject(L, GameMain.serverConsoleText);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get__lastViewFile(IntPtr L)
	{
		// Same object lookup and null check as the other instance getters, then the string field
		// is pushed.
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _lastViewFile");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _lastViewFile on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj._lastViewFile);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BloodParent(IntPtr L)
	{
		// Static counterpart of the _bloodParent instance field; the two are separate members and
		// may hold different transforms.
		LuaScriptMgr.Push(L, GameMain.BloodParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DropItemParent(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.DropItemParent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiRoot(IntPtr L)
	{
		// Reads static GameMain.uiRoot, not the _uiRoot field of any particular object.
		LuaScriptMgr.Push(L, GameMain.uiRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiCamera(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameMain.uiCamera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_newServerIp(IntPtr L)
	{
		// Setters read the assigned value from slot 3, as for obj.field = value in Lua.
		GameMain.newServerIp = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_newServerPort(IntPtr L)
	{
		// The cast truncates toward zero, so a Lua value of 8080.9 is stored as port 8080.
		GameMain.newServerPort = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_instance(IntPtr L)
	{
		// Replaces the shared GameMain.instance reference that get_instance hands back to Lua.
		GameMain.instance = (GameMain)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameMain));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_realtime(IntPtr L)
	{
		// Lua numbers arrive as double and are narrowed to float here, so very precise values lose
		// digits.
		GameMain.realtime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mainCamera(IntPtr L)
	{
		// Instance setters look up and check the object in slot 1 exactly as the getters do before
		// writing the field.
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mainCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mainCamera on a nil value");
			}
		}

		// The value in slot 3 is read as a Unity Camera; only this object's mainCamera changes.
		obj.mainCamera = (Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(Camera));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__uiCamera(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _uiCamera");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _uiCamera on a nil value");
			}
		}

		obj._uiCamera = (Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(Camera));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_miniMapCamera(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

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

		obj.miniMapCamera = (Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(Camera));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__uiRoot(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _uiRoot");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _uiRoot on a nil value");
			}
		}

		// Writes the per-instance _uiRoot field; static uiRoot has no setter in the field table.
		obj._uiRoot = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__bloodParent(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _bloodParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _bloodParent on a nil value");
			}
		}

		obj._bloodParent = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__dropItemParent(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _dropItemParent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _dropItemParent on a nil value");
			}
		}

		obj._dropItemParent = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_audioListener(IntPtr L)
	{
		// Static field, so no object is needed in slot 1.
		GameMain.audioListener = (AudioListener)LuaScriptMgr.GetUnityObject(L, 3, typeof(AudioListener));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sceneObjAngle(IntPtr L)
	{
		// The quaternion is read from slot 3 with GetQuaternion and stored in the static
		// sceneObjAngle.
		GameMain.sceneObjAngle = LuaScriptMgr.GetQuaternion(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mapRes(IntPtr L)
	{
		GameMain.mapRes = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_roleTrans(IntPtr L)
	{
		GameMain.roleTrans = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverConsoleText(IntPtr L)
	{
		// StringBuilder is a plain .NET type, not a Unity object, so it is read with GetNetObject
		// rather than GetUnityObject.
		GameMain.serverConsoleText = (System.Text.StringBuilder)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Text.StringBuilder));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set__lastViewFile(IntPtr L)
	{
		GameMain obj = (GameMain)LuaScriptMgr.GetLuaObject(L, 1);

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name _lastViewFile");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index _lastViewFile on a nil value");
			}
		}

		// Sets only this object's _lastViewFile; other GameMain instances keep their own values.
		obj._lastViewFile = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int appendServerConsoleText(IntPtr L)
	{
		// Static method called with a dot from Lua, so exactly one argument is expected and the
		// string sits in slot 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		GameMain.appendServerConsoleText(str);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRaycastMgr(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Instance methods are called with a colon from Lua, so slot 1 is the GameMain object and
		// the argument count includes it.
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		RaycastMgr o = obj.GetRaycastMgr();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFpsEnabled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		bool enabled = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetFpsEnabled(enabled);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		// Only creates the enumerator and hands it to Lua; nothing here starts it as a coroutine,
		// so the caller has to run or iterate it.
		IEnumerator o = obj.Start();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadView(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		// The view name arrives in slot 2, after the object in slot 1, and is passed to
		// GameMain.LoadView.
		string f = LuaScriptMgr.GetLuaString(L, 2);
		obj.LoadView(f);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoStart(IntPtr L)
	{
		// Static and takes no arguments, so any value passed from Lua fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameMain.DoStart();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GameStart2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		// Like Start, returns the enumerator unstarted.
		IEnumerator o = obj.GameStart2();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int showMessage(IntPtr L)
	{
		// Static, so the three strings sit in slots 1 to 3 with no object before them.
		LuaScriptMgr.CheckArgsCount(L, 3);
		string t1 = LuaScriptMgr.GetLuaString(L, 1);
		string t2 = LuaScriptMgr.GetLuaString(L, 2);
		string t3 = LuaScriptMgr.GetLuaString(L, 3);
		GameMain.showMessage(t1, t2, t3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int httpGet(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		string url = LuaScriptMgr.GetLuaString(L, 2);
		// The URL comes from slot 2; the returned enumerator is pushed to Lua without being
		// started here.
		IEnumerator o = obj.httpGet(url);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		string name = LuaScriptMgr.GetLuaString(L, 2);
		// The child is read as a Unity GameObject; the bool returned by GameMain.AddPanel is
		// pushed back to the caller.
		GameObject child = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		bool o = obj.AddPanel(name, child);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearManagerPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes only the object, so the argument count is 1.
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		obj.ClearManagerPanel();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetObjByName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		string name = LuaScriptMgr.GetLuaString(L, 2);
		// The GameObject returned by GetObjByName for that name is pushed back as the single
		// result.
		GameObject o = obj.GetObjByName(name);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnApplicationPause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameMain obj = (GameMain)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameMain");
		bool isPause = LuaScriptMgr.GetBoolean(L, 2);
		// Lets Lua call the pause handler directly with a chosen flag, separate from any call
		// Unity makes on pause.
		obj.OnApplicationPause(isPause);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPointerOverGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Static, so the Vector3 is read straight from slot 1 and passed to
		// GameMain.IsPointerOverGameObject.
		bool o = GameMain.IsPointerOverGameObject(LuaScriptMgr.GetVector3(L, 1));
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any non-Unity value into null, so comparing two such values gives
		// true.
		UnityEngine.Object o1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object o2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses Unity's overloaded == on UnityEngine.Object, so a destroyed object compares equal
		// to null.
		bool o = o1 == o2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Cached once for the class and pushed by GetClassType.
	/// </summary>
	static Type classType = typeof(GameMain);
}
