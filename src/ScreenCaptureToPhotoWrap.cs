/*
 * Binds static picture helpers and a constructor into the script runtime under the global name
 * ScreenCaptureToPhoto. Register must run on a script state before scripts can call any of them.
 * Each callback checks its argument count, reads arguments from the script stack, forwards them to
 * the matching static method and returns how many values it pushed back.
 */
using System;
using LuaInterface;

public class ScreenCaptureToPhotoWrap
{
	public static void Register(IntPtr L)
	{
		// Script-visible names map to the callbacks below, and "New" is the constructor entry.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("S_ScreenCaptureToPhoto", S_ScreenCaptureToPhoto),
			new LuaMethod("S_SavePic", S_SavePic),
			new LuaMethod("GetPicture", GetPicture),
			new LuaMethod("CaptureCamera", CaptureCamera),
			new LuaMethod("New", _CreateScreenCaptureToPhoto),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "ScreenCaptureToPhoto", typeof(ScreenCaptureToPhoto), regs, fields, typeof(object));
	}

	/// <summary>
	/// Marks a callback that native code invokes, which ahead-of-time Mono builds require.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateScreenCaptureToPhoto(IntPtr L)
	{
		// Only the argument-free form is accepted, and any argument raises a script error.
		if (LuaDLL.lua_gettop(L) == 0)
		{
			ScreenCaptureToPhoto obj = new ScreenCaptureToPhoto();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ScreenCaptureToPhoto.New");
		}

		// luaL_error unwinds the call, so this return is normally never reached.
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int S_ScreenCaptureToPhoto(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ScreenCaptureToPhoto.S_ScreenCaptureToPhoto();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int S_SavePic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Texture2D arg0 = (UnityEngine.Texture2D)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Texture2D));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		ScreenCaptureToPhoto.S_SavePic(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPicture(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Texture2D o = ScreenCaptureToPhoto.GetPicture(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CaptureCamera(IntPtr L)
	{
		// The overload is chosen by argument count: zero uses the default capture, and two take a
		// camera at index 1 and a Rect at index 2.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UnityEngine.Texture2D o = ScreenCaptureToPhoto.CaptureCamera();
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			UnityEngine.Camera arg0 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Camera));
			UnityEngine.Rect arg1 = (UnityEngine.Rect)LuaScriptMgr.GetNetObject(L, 2, typeof(UnityEngine.Rect));
			UnityEngine.Texture2D o = ScreenCaptureToPhoto.CaptureCamera(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ScreenCaptureToPhoto.CaptureCamera");
		}

		return 0;
	}

	/// <summary>
	/// GetClassType pushes this single shared type object.
	/// </summary>
	static Type classType = typeof(ScreenCaptureToPhoto);
}
