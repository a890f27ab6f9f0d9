/*
 * Exposes LuaHelper's static methods and fields to Lua scripts through LuaInterface. Register
 * builds a table that pairs each script-visible name with a callback, adds four field accessors,
 * and hands both tables to LuaScriptMgr.RegisterLib under the name LuaHelper. Every callback
 * follows the same path: it reads arguments from the Lua stack by position, converts them to C#
 * types, calls the matching LuaHelper member, pushes any result and returns how many values it
 * pushed. Callbacks that serve several overloads choose one by argument count and, where counts
 * tie, by CheckTypes on the argument types. The only state involved is LuaHelper's static fields
 * and the cached classType.
 */
using LuaInterface;

public class LuaHelperWrap
{
	/// <summary>
	/// Must run against a live Lua state before any script touches LuaHelper. The string in each
	/// entry is the name Lua sees, so renaming a string changes the script API even when the C#
	/// callback keeps its name.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Some names here serve more than one LuaHelper overload: Action, Load, Instantiate,
		// LoadGo, httpRequest, httpRequest2, getAtlas, S_GetTextStringLength and
		// S_TextStringLinefeed. Their callbacks inspect the stack and pick the overload
		// themselves, so each name needs only one entry.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("RemoveLuaFuncion", RemoveLuaFuncion),
			new LuaMethod("Xor", Xor),
			new LuaMethod("ClientReset", ClientReset),
			new LuaMethod("NameToLayer", NameToLayer),
			new LuaMethod("DOTweenCallback", DOTweenCallback),
			new LuaMethod("SetOnMovieOver", SetOnMovieOver),
			new LuaMethod("SetOnClick", SetOnClick),
			new LuaMethod("ActionTouchDirType", ActionTouchDirType),
			new LuaMethod("UnityActionIntBool", UnityActionIntBool),
			new LuaMethod("UnityActionBool", UnityActionBool),
			new LuaMethod("UnityActionFloat", UnityActionFloat),
			new LuaMethod("UnityActionString", UnityActionString),
			new LuaMethod("UnityAction2Obj", UnityAction2Obj),
			new LuaMethod("UnityActionDictionary", UnityActionDictionary),
			new LuaMethod("UnityActionStringInt", UnityActionStringInt),
			new LuaMethod("UnityAction", UnityAction),
			new LuaMethod("ActionDragItem", ActionDragItem),
			new LuaMethod("Action", Action),
			new LuaMethod("PolyNavAgentAction", PolyNavAgentAction),
			new LuaMethod("TweeneronComplete", TweeneronComplete),
			new LuaMethod("SetEase", SetEase),
			new LuaMethod("ActionGameObjectVector2", ActionGameObjectVector2),
			new LuaMethod("ActionTransformInt", ActionTransformInt),
			new LuaMethod("ActionGameObject", ActionGameObject),
			new LuaMethod("ActionObject", ActionObject),
			new LuaMethod("ActionMsg", ActionMsg),
			new LuaMethod("UnityActionInt", UnityActionInt),
			new LuaMethod("deleteCache", deleteCache),
			new LuaMethod("FileExist", FileExist),
			new LuaMethod("ActionBool", ActionBool),
			new LuaMethod("CommonEventHandler", CommonEventHandler),
			new LuaMethod("ClearAllChildren", ClearAllChildren),
			new LuaMethod("ClearAllChildrenImmediate", ClearAllChildrenImmediate),
			new LuaMethod("LoadMap", LoadMap),
			new LuaMethod("StartCoroutine", StartCoroutine),
			new LuaMethod("StartCoroutine2", StartCoroutine2),
			new LuaMethod("Load", Load),
			new LuaMethod("Instantiate", Instantiate),
			new LuaMethod("LoadGo", LoadGo),
			new LuaMethod("hasAnimation", hasAnimation),
			new LuaMethod("getAnimationTime", getAnimationTime),
			new LuaMethod("removeBattleEffectCallback", removeBattleEffectCallback),
			new LuaMethod("clearBattleEffectRangeCount", clearBattleEffectRangeCount),
			new LuaMethod("clearBattleEffectRange", clearBattleEffectRange),
			new LuaMethod("drawLine", drawLine),
			new LuaMethod("Effect_PlayInParent", Effect_PlayInParent),
			new LuaMethod("Effect_delayHide", Effect_delayHide),
			new LuaMethod("AddComponentMeshCollider", AddComponentMeshCollider),
			new LuaMethod("AddComponentBoxCollider", AddComponentBoxCollider),
			new LuaMethod("AddComponentSphereCollider", AddComponentSphereCollider),
			new LuaMethod("GetMeshBoundSize", GetMeshBoundSize),
			new LuaMethod("LoadPackageFileAsync", LoadPackageFileAsync),
			new LuaMethod("httpRequest", httpRequest),
			new LuaMethod("httpRequest2", httpRequest2),
			new LuaMethod("httpRequest3", httpRequest3),
			new LuaMethod("genLong", genLong),
			new LuaMethod("SetActiveRecursively", SetActiveRecursively),
			new LuaMethod("GetSkinnedMeshRendererRootBoneTran", GetSkinnedMeshRendererRootBoneTran),
			new LuaMethod("Print", Print),
			new LuaMethod("getNetType", getNetType),
			new LuaMethod("getWifiSignalStrength", getWifiSignalStrength),
			new LuaMethod("getBatteryLevel", getBatteryLevel),
			new LuaMethod("getAvailMemory", getAvailMemory),
			new LuaMethod("getTotalMemory", getTotalMemory),
			new LuaMethod("getStorgePath", getStorgePath),
			new LuaMethod("getTimeZoneOffset", getTimeZoneOffset),
			new LuaMethod("showChildren", showChildren),
			new LuaMethod("defineColor", defineColor),
			new LuaMethod("internetReachability", internetReachability),
			new LuaMethod("getIpAddress", getIpAddress),
			new LuaMethod("IntToObject", IntToObject),
			new LuaMethod("AddMissingComponent", AddMissingComponent),
			new LuaMethod("SetAchorPos", SetAchorPos),
			new LuaMethod("listOptionDataAdd", listOptionDataAdd),
			new LuaMethod("listOptionDataRemove", listOptionDataRemove),
			new LuaMethod("SetRenderTexture", SetRenderTexture),
			new LuaMethod("emojiText", emojiText),
			new LuaMethod("getEmojiText", getEmojiText),
			new LuaMethod("getAtlas", getAtlas),
			new LuaMethod("getSprite", getSprite),
			new LuaMethod("S_init_spriteAtlas2Texture", S_init_spriteAtlas2Texture),
			new LuaMethod("S_GetSpriteAtlasToTexture2D", S_GetSpriteAtlasToTexture2D),
			new LuaMethod("ChangeCloth", ChangeCloth),
			new LuaMethod("FindObjectRecursively", FindObjectRecursively),
			new LuaMethod("FindObject", FindObject),
			new LuaMethod("GetSystemMemorySize", GetSystemMemorySize),
			new LuaMethod("GetOperatingSystem", GetOperatingSystem),
			new LuaMethod("setCurNetworkType", setCurNetworkType),
			new LuaMethod("GetNetWorkType", GetNetWorkType),
			new LuaMethod("floatGradual", floatGradual),
			new LuaMethod("SpriteRendererAlphaGradual", SpriteRendererAlphaGradual),
			new LuaMethod("doLocalPingPongX", doLocalPingPongX),
			new LuaMethod("doLocalPingPongY", doLocalPingPongY),
			new LuaMethod("doLocalPingPongZ", doLocalPingPongZ),
			new LuaMethod("doPingPongX", doPingPongX),
			new LuaMethod("doPingPongY", doPingPongY),
			new LuaMethod("doPingPongZ", doPingPongZ),
			new LuaMethod("GetSpriteFromBytes", GetSpriteFromBytes),
			new LuaMethod("StartUpdateGame", StartUpdateGame),
			new LuaMethod("sendClientLog", sendClientLog),
			new LuaMethod("getWinName", getWinName),
			new LuaMethod("getWinNameCount", getWinNameCount),
			new LuaMethod("error", error),
			new LuaMethod("errorFormat", errorFormat),
			new LuaMethod("S_SetPiaoZhi", S_SetPiaoZhi),
			new LuaMethod("S_GetTextStringLength", S_GetTextStringLength),
			new LuaMethod("S_TextStringLinefeed", S_TextStringLinefeed),
			new LuaMethod("S_getFilePaths", S_getFilePaths),
			new LuaMethod("clearUINavgation", clearUINavgation),
			new LuaMethod("setSendNavigationEvents", setSendNavigationEvents),
			new LuaMethod("New", _CreateLuaHelper),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each field pairs a getter callback with a setter callback. IsWifi gets null as its
		// setter, so Lua can read it but has no callback for assigning it. All four accessors work
		// on static fields of LuaHelper, so every script sees the same values.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("battleEffectRaduis", get_battleEffectRaduis, set_battleEffectRaduis),
			new LuaField("battleEffectCount", get_battleEffectCount, set_battleEffectCount),
			new LuaField("emojitextDic", get_emojitextDic, set_emojitextDic),
			new LuaField("IsWifi", get_IsWifi, null),
		};

		// typeof(LuaHelper) links the registered library to the C# class whose members the
		// callbacks call, and System.Object is passed as its base type.
		LuaScriptMgr.RegisterLib(L, "LuaHelper", typeof(LuaHelper), methods, fields, typeof(System.Object));
	}

	/// <summary>
	/// Backs LuaHelper.New. A LuaHelper instance is built only when the call has no arguments. The
	/// object is pushed with PushObject, and returning 1 tells Lua that one value came back. A call
	/// such as LuaHelper.New(5) has one argument and takes the error branch instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaHelper(System.IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 0)
		{
			LuaHelper obj = new LuaHelper();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error carrying this message. The return that follows exists
			// only to satisfy the int return type.
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.New");
			return 0;
		}
	}

	/// <summary>
	/// Pushes the cached classType, which holds typeof(LuaHelper). There is no argument check, so
	/// any arguments passed are ignored and exactly one value is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Field getters read nothing from the stack because the fields are static. They push the
	/// current value and return 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_battleEffectRaduis(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelper.battleEffectRaduis);
		return 1;
	}

	/// <summary>
	/// Same getter pattern as battleEffectRaduis: it pushes the current int count and returns one
	/// value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_battleEffectCount(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelper.battleEffectCount);
		return 1;
	}

	/// <summary>
	/// Pushed with PushObject rather than Push, the same way the other .NET collections in this
	/// class are handed to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_emojitextDic(System.IntPtr L)
	{
		LuaScriptMgr.PushObject(L, LuaHelper.emojitextDic);
		return 1;
	}

	/// <summary>
	/// The only field with no setter registered. Lua reads whatever LuaHelper.IsWifi returns at the
	/// moment of access.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsWifi(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LuaHelper.IsWifi);
		return 1;
	}

	/// <summary>
	/// Setters read the new value from stack index 3, which fits the table, key, value order of a
	/// Lua field assignment. The number is cast to int, which truncates toward zero: assigning 2.7
	/// stores 2, and assigning -2.7 stores -2. Nothing is pushed, so 0 is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_battleEffectRaduis(System.IntPtr L)
	{
		LuaHelper.battleEffectRaduis = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// Same index-3 read and truncation as the radius setter. Assigning 4.9 stores 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_battleEffectCount(System.IntPtr L)
	{
		LuaHelper.battleEffectCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// Replaces the whole static dictionary instead of editing entries. The value is fetched as a
	/// .NET Dictionary&lt;int, EmojiText&gt; object through GetNetObject, matching the type that
	/// the getter and the emojiText callbacks push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_emojitextDic(System.IntPtr L)
	{
		LuaHelper.emojitextDic = (System.Collections.Generic.Dictionary<int, EmojiText>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, EmojiText>));
		return 0;
	}

	/// <summary>
	/// GetVarObject takes any Lua value, so the argument reaches LuaHelper.RemoveLuaFuncion as a
	/// plain object whatever its Lua type. Exactly one argument is accepted.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveLuaFuncion(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelper.RemoveLuaFuncion(arg0);
		return 0;
	}

	/// <summary>
	/// Both operands are truncated to int before the call, so Xor(5.9, 3) is computed as Xor(5, 3).
	/// The int result is pushed as the single return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Xor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = LuaHelper.Xor(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and returns none. Any argument makes CheckArgsCount reject the call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClientReset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.ClientReset();
		return 0;
	}

	/// <summary>
	/// Converts one string argument through LuaHelper.NameToLayer and pushes the int that comes
	/// back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NameToLayer(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int o = LuaHelper.NameToLayer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Wraps a single Lua function as a DOTween TweenCallback. The cast to System.Delegate selects
	/// the delegate overload of Push, so Lua receives a C# delegate object rather than a plain Lua
	/// function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DOTweenCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		DG.Tweening.TweenCallback o = LuaHelper.DOTweenCallback(arg0);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Takes a GameObject and a Lua function in that order. Nothing is returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOnMovieOver(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.SetOnMovieOver(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// The second argument stays a double, so no truncation or float narrowing happens here, unlike
	/// most numeric arguments in this class.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOnClick(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		double arg1 = (double)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.SetOnClick(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// This is the first of the factories that take a LuaTable at index 1 and a LuaFunction at
	/// index 2 and return a typed C# delegate from LuaHelper. The argument order is fixed by those
	/// stack indices. This one yields System.Action&lt;int&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionTouchDirType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<int> o = LuaHelper.ActionTouchDirType(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Produces a UnityAction&lt;int, bool&gt;. The cast to System.Delegate lets the generic
	/// delegate reach the delegate overload of Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionIntBool(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<int, bool> o = LuaHelper.UnityActionIntBool(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same table-plus-function shape, yielding a one-parameter UnityAction&lt;bool&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionBool(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<bool> o = LuaHelper.UnityActionBool(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding UnityAction&lt;float&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionFloat(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<float> o = LuaHelper.UnityActionFloat(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding UnityAction&lt;string&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionString(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<string> o = LuaHelper.UnityActionString(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Despite its name, this one produces a UnityAction&lt;object&gt;, a single object parameter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityAction2Obj(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<object> o = LuaHelper.UnityAction2Obj(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding a UnityAction whose single parameter is a Dictionary&lt;string,
	/// object&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionDictionary(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<System.Collections.Generic.Dictionary<string, object>> o = LuaHelper.UnityActionDictionary(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding UnityAction&lt;string, int&gt;, with the string parameter first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionStringInt(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<string, int> o = LuaHelper.UnityActionStringInt(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding the parameterless UnityAction.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityAction(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction o = LuaHelper.UnityAction(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding System.Action&lt;DragItem&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionDragItem(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<DragItem> o = LuaHelper.ActionDragItem(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Chooses an overload by argument count alone. With one argument it reads a bare Lua function,
	/// and with two it reads a table followed by a function. Zero arguments, or three or more,
	/// raise the error. In both branches the System.Action is pushed without a Delegate cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Action(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
			System.Action o = LuaHelper.Action(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
			System.Action o = LuaHelper.Action(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.Action");
			return 0;
		}
	}

	/// <summary>
	/// Accepts only a Lua function, with no table, and returns the System.Action that LuaHelper
	/// builds from it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PolyNavAgentAction(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		System.Action o = LuaHelper.PolyNavAgentAction(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Tweener must already be a .NET object on the Lua side, because it is read with
	/// GetNetObject. Nothing is pushed back, so a Lua caller gets no value to chain on.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TweeneronComplete(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		DG.Tweening.Tweener arg0 = (DG.Tweening.Tweener)LuaScriptMgr.GetNetObject(L, 1, typeof(DG.Tweening.Tweener));
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.TweeneronComplete(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// The ease arrives as a number truncated to int, so 3.0 and 3.6 both pass 3 to
	/// LuaHelper.SetEase, which receives the bare int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEase(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		DG.Tweening.Tweener arg0 = (DG.Tweening.Tweener)LuaScriptMgr.GetNetObject(L, 1, typeof(DG.Tweening.Tweener));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.SetEase(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Same table-plus-function shape, yielding Action&lt;GameObject, Vector2&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionGameObjectVector2(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<UnityEngine.GameObject, UnityEngine.Vector2> o = LuaHelper.ActionGameObjectVector2(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding Action&lt;Transform, int&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionTransformInt(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<UnityEngine.Transform, int> o = LuaHelper.ActionTransformInt(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding Action&lt;GameObject&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionGameObject(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<UnityEngine.GameObject> o = LuaHelper.ActionGameObject(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding Action&lt;object&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionObject(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<object> o = LuaHelper.ActionObject(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding an Action with five parameters: one int followed by four strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionMsg(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<int, string, string, string, string> o = LuaHelper.ActionMsg(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Same shape, yielding UnityAction&lt;int&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnityActionInt(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		UnityEngine.Events.UnityAction<int> o = LuaHelper.UnityActionInt(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and returns none.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int deleteCache(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.deleteCache();
		return 0;
	}

	/// <summary>
	/// Passes one string through LuaHelper.FileExist and pushes the bool result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FileExist(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool o = LuaHelper.FileExist(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Same table-plus-function shape, yielding Action&lt;bool&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ActionBool(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		System.Action<bool> o = LuaHelper.ActionBool(arg0, arg1);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Takes a single Lua function. In the local declaration, CommonEventHandler names the delegate
	/// type rather than this method, because only types are looked up in that position.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CommonEventHandler(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		CommonEventHandler o = LuaHelper.CommonEventHandler(arg0);
		LuaScriptMgr.Push(L, (System.Delegate)o);
		return 1;
	}

	/// <summary>
	/// Takes a single GameObject and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllChildren(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.ClearAllChildren(arg0);
		return 0;
	}

	/// <summary>
	/// Same argument shape as ClearAllChildren, but it calls the separate Immediate member of
	/// LuaHelper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllChildrenImmediate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.ClearAllChildrenImmediate(arg0);
		return 0;
	}

	/// <summary>
	/// Takes one string and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMap(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.LoadMap(arg0);
		return 0;
	}

	/// <summary>
	/// The first argument is read with GetVarObject, so any Lua value is accepted there. The second
	/// must be a Lua function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartCoroutine(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.StartCoroutine(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Same as StartCoroutine with a float inserted in the middle. A value such as 0.5 stays 0.5
	/// because it is cast to float, not int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartCoroutine2(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
		LuaHelper.StartCoroutine2(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Chooses among four LuaHelper.Load overloads. One argument means a path alone, and three
	/// arguments mean a path, a Type and a bool. Two arguments are told apart by the type of the
	/// second one.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			UnityEngine.Object o = LuaHelper.Load(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(bool)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			bool arg1 = LuaDLL.lua_toboolean(L, 2);
			UnityEngine.Object o = LuaHelper.Load(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(System.Type)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			System.Type arg1 = LuaScriptMgr.GetTypeObject(L, 2);
			UnityEngine.Object o = LuaHelper.Load(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			System.Type arg1 = LuaScriptMgr.GetTypeObject(L, 2);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			UnityEngine.Object o = LuaHelper.Load(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.Load");
			return 0;
		}
	}

	/// <summary>
	/// Both forms take two arguments, and the type of the first one decides between them: a string
	/// path or a GameObject. The second argument is a GameObject in both forms. Any other count or
	/// type combination reaches the error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Instantiate(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(UnityEngine.GameObject)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.GameObject o = LuaHelper.Instantiate(arg0, arg1);
			// The string form returns a GameObject, which is cast to UnityEngine.Object to select
			// that Push overload. The other branch already gets a UnityEngine.Object back.
			LuaScriptMgr.Push(L, (UnityEngine.Object)o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject)))
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetLuaObject(L, 1);
			UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Object o = LuaHelper.Instantiate(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.Instantiate");
			return 0;
		}
	}

	/// <summary>
	/// Two or three arguments are accepted: a path followed by one or two bools. No type check
	/// decides between the forms, because the count alone selects the overload.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadGo(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			UnityEngine.Object o = LuaHelper.LoadGo(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			UnityEngine.Object o = LuaHelper.LoadGo(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.LoadGo");
			return 0;
		}
	}

	/// <summary>
	/// Takes an Animator and a string name, and pushes the bool from LuaHelper.hasAnimation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int hasAnimation(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = LuaHelper.hasAnimation(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Same arguments as hasAnimation, but it pushes a float result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAnimationTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Animator arg0 = (UnityEngine.Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		float o = LuaHelper.getAnimationTime(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a single GameObject and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int removeBattleEffectCallback(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.removeBattleEffectCallback(arg0);
		return 0;
	}

	/// <summary>
	/// Takes no arguments and pushes the int that LuaHelper returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int clearBattleEffectRangeCount(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.clearBattleEffectRangeCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and returns none. It is distinct from the Count variant above, which
	/// returns a value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int clearBattleEffectRange(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelper.clearBattleEffectRange();
		return 0;
	}

	/// <summary>
	/// Reads two Vector3 values, a Color and a float, in that order. The float is the only plain
	/// number among them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int drawLine(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Color arg2 = LuaScriptMgr.GetColor(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.drawLine(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Six arguments in a fixed order: parent Transform, name string, Vector3, Quaternion, Vector3
	/// and float. Each is read by its exact stack index, so reordering them in Lua misreads every
	/// value that follows.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Effect_PlayInParent(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 6);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Vector3 arg2 = LuaScriptMgr.GetVector3(L, 3);
		UnityEngine.Quaternion arg3 = LuaScriptMgr.GetQuaternion(L, 4);
		UnityEngine.Vector3 arg4 = LuaScriptMgr.GetVector3(L, 5);
		float arg5 = (float)LuaScriptMgr.GetNumber(L, 6);
		LuaHelper.Effect_PlayInParent(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	/// <summary>
	/// The float keeps its fraction, but the third argument is truncated, so 1.9 becomes 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Effect_delayHide(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaHelper.Effect_delayHide(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Takes a single GameObject and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentMeshCollider(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.AddComponentMeshCollider(arg0);
		return 0;
	}

	/// <summary>
	/// Takes a GameObject followed by one float, which is passed without truncation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentBoxCollider(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.AddComponentBoxCollider(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Takes a single GameObject, the same shape as the mesh collider variant.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddComponentSphereCollider(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		LuaHelper.AddComponentSphereCollider(arg0);
		return 0;
	}

	/// <summary>
	/// Pushes the Vector3 that LuaHelper computes for the given GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMeshBoundSize(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Vector3 o = LuaHelper.GetMeshBoundSize(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a path string and a Lua function. The wrapper itself pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadPackageFileAsync(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		LuaHelper.LoadPackageFileAsync(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Two arguments mean a URL-style string and a callback, and three add a float. Neither form
	/// pushes a result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int httpRequest(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
			LuaHelper.httpRequest(arg0, arg1);
			return 0;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaHelper.httpRequest(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.httpRequest");
			return 0;
		}
	}

	/// <summary>
	/// Both forms take three arguments, so the second argument's type decides: a Lua function
	/// selects the first overload and a bool selects the second. A three-argument call whose second
	/// value is neither of these raises the error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int httpRequest2(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(LuaFunction), typeof(float)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			LuaFunction arg1 = LuaScriptMgr.ToLuaFunction(L, 2);
			// CheckTypes has already accepted index 3 as a float, so the value is read directly
			// with lua_tonumber and narrowed to float.
			float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
			LuaHelper.httpRequest2(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(bool), typeof(float)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			bool arg1 = LuaDLL.lua_toboolean(L, 2);
			float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
			LuaHelper.httpRequest2(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.httpRequest2");
			return 0;
		}
	}

	/// <summary>
	/// Requires exactly four arguments. The last one is truncated to int while the third keeps its
	/// fraction as a float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int httpRequest3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.httpRequest3(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Both inputs are truncated to int before LuaHelper.genLong combines them into the long that
	/// is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int genLong(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		long o = LuaHelper.genLong(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a GameObject and a bool and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActiveRecursively(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelper.SetActiveRecursively(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// The Transform result is cast to UnityEngine.Object to select the matching Push overload.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkinnedMeshRendererRootBoneTran(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Transform o = LuaHelper.GetSkinnedMeshRendererRootBoneTran(arg0);
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	/// <summary>
	/// Takes exactly one string and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Print(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.Print(arg0);
		return 0;
	}

	/// <summary>
	/// Takes no arguments and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getNetType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getNetType();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The single argument is truncated to int before the call, and the int result is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getWifiSignalStrength(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = LuaHelper.getWifiSignalStrength(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getBatteryLevel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getBatteryLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAvailMemory(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getAvailMemory();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTotalMemory(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getTotalMemory();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getStorgePath(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaHelper.getStorgePath();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes the int offset from LuaHelper.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getTimeZoneOffset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getTimeZoneOffset();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a Transform and a bool and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int showChildren(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelper.showChildren(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Turns one string into a Color through LuaHelper.defineColor and pushes it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int defineColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Color o = LuaHelper.defineColor(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Pushes the int that LuaHelper returns, so scripts receive a number rather than an enum name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int internetReachability(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.internetReachability();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getIpAddress(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaHelper.getIpAddress();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Truncates the argument to int and pushes the int that LuaHelper.IntToObject returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToObject(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = LuaHelper.IntToObject(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The second argument must be a System.Type read with GetTypeObject. The Component result is
	/// cast to UnityEngine.Object for Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddMissingComponent(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		System.Type arg1 = LuaScriptMgr.GetTypeObject(L, 2);
		UnityEngine.Component o = LuaHelper.AddMissingComponent(arg0, arg1);
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	/// <summary>
	/// The number is cast straight to AnchorEnum. C# enum casts do not validate, so an undefined
	/// value such as 99 reaches LuaHelper unchanged, and a fractional value is truncated first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAchorPos(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.RectTransform));
		AnchorEnum arg1 = (AnchorEnum)LuaScriptMgr.GetNumber(L, 2);
		LuaHelper.SetAchorPos(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// The list and the option are both fetched as .NET objects. The list LuaHelper returns is
	/// pushed with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int listOptionDataAdd(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData> arg0 = (System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData>));
		UnityEngine.UI.Dropdown.OptionData arg1 = (UnityEngine.UI.Dropdown.OptionData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.UI.Dropdown.OptionData));
		System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData> o = LuaHelper.listOptionDataAdd(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Same argument and return shape as listOptionDataAdd, but it calls the removal member.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int listOptionDataRemove(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData> arg0 = (System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData>));
		UnityEngine.UI.Dropdown.OptionData arg1 = (UnityEngine.UI.Dropdown.OptionData)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.UI.Dropdown.OptionData));
		System.Collections.Generic.List<UnityEngine.UI.Dropdown.OptionData> o = LuaHelper.listOptionDataRemove(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a RawImage and then three Transforms, each read by its fixed index. Nothing is
	/// returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRenderTexture(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.UI.RawImage arg0 = (UnityEngine.UI.RawImage)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.RawImage));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		UnityEngine.Transform arg2 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		UnityEngine.Transform arg3 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Transform));
		LuaHelper.SetRenderTexture(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Passes one string and pushes the Dictionary&lt;int, EmojiText&gt; that LuaHelper returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int emojiText(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		System.Collections.Generic.Dictionary<int, EmojiText> o = LuaHelper.emojiText(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes the dictionary from LuaHelper.getEmojiText.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getEmojiText(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Collections.Generic.Dictionary<int, EmojiText> o = LuaHelper.getEmojiText();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// One argument selects the name-only overload, and two add a bool. The SpriteAtlas result is
	/// cast to UnityEngine.Object for Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getAtlas(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			UnityEngine.U2D.SpriteAtlas o = LuaHelper.getAtlas(arg0);
			LuaScriptMgr.Push(L, (UnityEngine.Object)o);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			UnityEngine.U2D.SpriteAtlas o = LuaHelper.getAtlas(arg0, arg1);
			LuaScriptMgr.Push(L, (UnityEngine.Object)o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.getAtlas");
			return 0;
		}
	}

	/// <summary>
	/// Takes two strings and pushes the Sprite cast to UnityEngine.Object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Sprite o = LuaHelper.getSprite(arg0, arg1);
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	/// <summary>
	/// Passes one string and pushes the bool result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_init_spriteAtlas2Texture(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool o = LuaHelper.S_init_spriteAtlas2Texture(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes two strings and pushes the Texture2D cast to UnityEngine.Object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_GetSpriteAtlasToTexture2D(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Texture2D o = LuaHelper.S_GetSpriteAtlasToTexture2D(arg0, arg1);
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	/// <summary>
	/// Takes two Transforms in a fixed order and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeCloth(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		LuaHelper.ChangeCloth(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// There is no count check. Index 1 is the root Transform, and every value after it is gathered
	/// into an object array. Calling it with a transform and "a", "b" gives a count of 3, so
	/// GetParamsObject collects count - 1 = 2 values starting at index 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindObjectRecursively(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		object[] arg1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		System.Collections.Generic.List<UnityEngine.Transform> o = LuaHelper.FindObjectRecursively(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Same variadic shape as FindObjectRecursively. The List&lt;Transform&gt; result is pushed
	/// with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindObject(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		object[] arg1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		System.Collections.Generic.List<UnityEngine.Transform> o = LuaHelper.FindObject(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSystemMemorySize(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.GetSystemMemorySize();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOperatingSystem(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaHelper.GetOperatingSystem();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The number is cast to NetWorkType without validation, so 1.8 becomes value 1 and values
	/// outside the enum pass through.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setCurNetworkType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NetWorkType arg0 = (NetWorkType)LuaScriptMgr.GetNumber(L, 1);
		LuaHelper.setCurNetworkType(arg0);
		return 0;
	}

	/// <summary>
	/// Pushes the int value from LuaHelper, not an enum.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNetWorkType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.GetNetWorkType();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The first three numbers become floats. The fourth argument is fetched with GetNetObject as a
	/// .NET System.Action&lt;float&gt;, not with GetLuaFunction, so it must already be a delegate
	/// of that type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int floatGradual(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		System.Action<float> arg3 = (System.Action<float>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<float>));
		LuaHelper.floatGradual(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Takes a GameObject followed by three floats, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SpriteRendererAlphaGradual(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.SpriteRendererAlphaGradual(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// The six ping-pong callbacks share one shape: a Transform and three floats read by index,
	/// with no return value. They differ only in which LuaHelper member they call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doLocalPingPongX(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.doLocalPingPongX(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Same shape as doLocalPingPongX; it calls the Y member.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doLocalPingPongY(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.doLocalPingPongY(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Same shape; it calls the Z member.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doLocalPingPongZ(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.doLocalPingPongZ(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Same shape; it calls doPingPongX instead of the local variant.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doPingPongX(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.doPingPongX(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Same shape; it calls doPingPongY.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doPingPongY(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.doPingPongY(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Same shape; it calls doPingPongZ.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int doPingPongZ(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelper.doPingPongZ(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Index 1 is read as a Lua array converted to byte[]. The next two numbers are truncated to
	/// int. The Sprite is pushed as a UnityEngine.Object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpriteFromBytes(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		UnityEngine.Sprite o = LuaHelper.GetSpriteFromBytes(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	/// <summary>
	/// Takes one string and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartUpdateGame(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.StartUpdateGame(arg0);
		return 0;
	}

	/// <summary>
	/// Takes one string and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int sendClientLog(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.sendClientLog(arg0);
		return 0;
	}

	/// <summary>
	/// Takes no arguments and pushes a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getWinName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = LuaHelper.getWinName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getWinNameCount(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = LuaHelper.getWinNameCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes exactly one string. It calls LuaHelper.error and does not raise a Lua error itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int error(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelper.error(arg0);
		return 0;
	}

	/// <summary>
	/// Variadic like FindObject: index 1 is the format string and the rest become an object array.
	/// errorFormat("{0} {1}", a, b) gives a count of 3, so two values are collected. There is no
	/// count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int errorFormat(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		object[] arg1 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		LuaHelper.errorFormat(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Takes a GameObject, a string and a number truncated to int, and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_SetPiaoZhi(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaHelper.S_SetPiaoZhi(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Two arguments mean a Text and a string. Four mean a Font, an int size, a FontStyle cast from
	/// a number, and a string. Both forms push an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_GetTextStringLength(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UnityEngine.UI.Text arg0 = (UnityEngine.UI.Text)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Text));
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			int o = LuaHelper.S_GetTextStringLength(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			UnityEngine.Font arg0 = (UnityEngine.Font)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Font));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			UnityEngine.FontStyle arg2 = (UnityEngine.FontStyle)LuaScriptMgr.GetNumber(L, 3);
			string arg3 = LuaScriptMgr.GetLuaString(L, 4);
			int o = LuaHelper.S_GetTextStringLength(arg0, arg1, arg2, arg3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.S_GetTextStringLength");
			return 0;
		}
	}

	/// <summary>
	/// Three arguments use a TextMesh, a string and a float, and return one string. Six arguments
	/// select the Font form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_TextStringLinefeed(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			UnityEngine.TextMesh arg0 = (UnityEngine.TextMesh)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.TextMesh));
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			string o = LuaHelper.S_TextStringLinefeed(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 6)
		{
			// In this branch positions 1 to 5 feed the call, and the out int is returned to Lua as
			// a second value.
			UnityEngine.Font arg0 = (UnityEngine.Font)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Font));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			UnityEngine.FontStyle arg2 = (UnityEngine.FontStyle)LuaScriptMgr.GetNumber(L, 3);
			string arg3 = LuaScriptMgr.GetLuaString(L, 4);
			float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
			int arg5;
			string o = LuaHelper.S_TextStringLinefeed(arg0, arg1, arg2, arg3, arg4, out arg5);
			LuaScriptMgr.Push(L, o);
			// Pushed after the string, so Lua receives the string first and the int second. The
			// return of 2 announces both values.
			LuaScriptMgr.Push(L, arg5);
			return 2;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelper.S_TextStringLinefeed");
			return 0;
		}
	}

	/// <summary>
	/// Takes two strings and pushes the string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S_getFilePaths(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string o = LuaHelper.S_getFilePaths(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a GameObject and pushes the int that LuaHelper returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int clearUINavgation(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		int o = LuaHelper.clearUINavgation(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one bool and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setSendNavigationEvents(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelper.setSendNavigationEvents(arg0);
		return 0;
	}

	/// <summary>
	/// Set once by the static initializer, before GetClassType can read it. GetClassType pushes
	/// this cached Type instead of calling typeof on each call.
	/// </summary>
	private static System.Type classType = typeof(LuaHelper);
}
