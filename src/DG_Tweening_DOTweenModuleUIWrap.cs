/*
 * Exposes the DOTween UI extension methods to Lua scripts. Register installs a table of
 * name-to-callback pairs under the library name "DOTweenModuleUI". Each callback reads its
 * arguments from the Lua stack at indices 1..n and converts them to Unity or .NET types. It then
 * calls the matching DOTweenModuleUI method, pushes the returned Tweener or Sequence and returns
 * 1. Overloaded methods count the arguments with lua_gettop and test type lists branch by branch,
 * raising a Lua error when none matches; single-signature methods check the count and read each
 * argument by its expected type. The only shared state is the static classType field.
 */
using System;
using LuaInterface;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds only static callbacks and one static field. Nothing creates an instance, and the Lua-side
/// "New" entry refuses construction.
/// </summary>
public class DG_Tweening_DOTweenModuleUIWrap
{
	/// <summary>
	/// Must run against a live Lua state before any script uses the library. It reads nothing from
	/// the stack and only installs the table built below.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua scripts use with a static callback, and the names match
		// the DOTweenModuleUI methods, so a script calls e.g. DOTweenModuleUI.DOFade(image, 0,
		// 0.5). A wrapper method added below is unreachable from Lua until it is listed here.
		LuaMethod[] array = new LuaMethod[]
		{
			new LuaMethod("DOFade", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOFade)),
			new LuaMethod("DOColor", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOColor)),
			new LuaMethod("DOFillAmount", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOFillAmount)),
			new LuaMethod("DOGradientColor", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOGradientColor)),
			new LuaMethod("DOFlexibleSize", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOFlexibleSize)),
			new LuaMethod("DOMinSize", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOMinSize)),
			new LuaMethod("DOPreferredSize", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOPreferredSize)),
			new LuaMethod("DOScale", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOScale)),
			new LuaMethod("DOAnchorPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPos)),
			new LuaMethod("DOAnchorPosX", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPosX)),
			new LuaMethod("DOAnchorPosY", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPosY)),
			new LuaMethod("DOAnchorPos3D", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPos3D)),
			new LuaMethod("DOAnchorPos3DX", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPos3DX)),
			new LuaMethod("DOAnchorPos3DY", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPos3DY)),
			new LuaMethod("DOAnchorPos3DZ", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorPos3DZ)),
			new LuaMethod("DOAnchorMax", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorMax)),
			new LuaMethod("DOAnchorMin", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOAnchorMin)),
			new LuaMethod("DOPivot", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOPivot)),
			new LuaMethod("DOPivotX", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOPivotX)),
			new LuaMethod("DOPivotY", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOPivotY)),
			new LuaMethod("DOSizeDelta", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOSizeDelta)),
			new LuaMethod("DOPunchAnchorPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOPunchAnchorPos)),
			new LuaMethod("DOShakeAnchorPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOShakeAnchorPos)),
			new LuaMethod("DOJumpAnchorPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOJumpAnchorPos)),
			new LuaMethod("DONormalizedPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DONormalizedPos)),
			new LuaMethod("DOHorizontalNormalizedPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOHorizontalNormalizedPos)),
			new LuaMethod("DOVerticalNormalizedPos", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOVerticalNormalizedPos)),
			new LuaMethod("DOValue", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOValue)),
			new LuaMethod("DOText", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOText)),
			new LuaMethod("DOBlendableColor", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.DOBlendableColor)),
			new LuaMethod("New", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap._CreateDG_Tweening_DOTweenModuleUI)),
			new LuaMethod("GetClassType", new LuaCSFunction(DG_Tweening_DOTweenModuleUIWrap.GetClassType))
		};
		// The string passed here is the name scripts use to reach these functions, independent of
		// the C# class name.
		LuaScriptMgr.RegisterLib(L, "DOTweenModuleUI", array);
	}

	/// <summary>
	/// The attribute marks the method as a callback entered from native Lua code, which
	/// ahead-of-time compiled Mono and IL2CPP builds need for static methods handed to native code;
	/// every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDG_Tweening_DOTweenModuleUI(IntPtr L)
	{
		// In the Lua C API, luaL_error raises an error and does not return, so the return 0 below
		// only satisfies the C# compiler. A script calling DOTweenModuleUI.New() gets this
		// message.
		LuaDLL.luaL_error(L, "DG.Tweening.DOTweenModuleUI class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the cached Type from classType. The return value of every callback here is the
		// number of results left on the Lua stack, so 1 means one value is returned to the script.
		LuaScriptMgr.Push(L, DG_Tweening_DOTweenModuleUIWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOFade(IntPtr L)
	{
		// Arguments occupy stack indices 1..n, so the stack top equals the argument count. All
		// five overloads take three arguments: target, end value, duration.
		int num = LuaDLL.lua_gettop(L);
		// Branches are tried in order, and the first one whose CheckTypes accepts the stack wins.
		// Image and Text derive from Graphic in Unity's UI library, so the order of the Graphic,
		// Image and Text branches decides which DOTweenModuleUI.DOFade overload receives those
		// targets. Reordering them changes that choice.
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(CanvasGroup), typeof(float), typeof(float)))
		{
			CanvasGroup target = (CanvasGroup)LuaScriptMgr.GetLuaObject(L, 1);
			// lua_tonumber returns a double, and the cast narrows it to float; for example, 0.1
			// becomes the nearest float, 0.100000001. num2 carries the end value and num3 the
			// duration.
			float num2 = (float)LuaDLL.lua_tonumber(L, 2);
			float num3 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOFade(target, num2, num3);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Graphic), typeof(float), typeof(float)))
		{
			Graphic target2 = (Graphic)LuaScriptMgr.GetLuaObject(L, 1);
			float num2 = (float)LuaDLL.lua_tonumber(L, 2);
			float num3 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOFade(target2, num2, num3);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Image), typeof(float), typeof(float)))
		{
			Image target3 = (Image)LuaScriptMgr.GetLuaObject(L, 1);
			float num2 = (float)LuaDLL.lua_tonumber(L, 2);
			float num3 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOFade(target3, num2, num3);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Outline), typeof(float), typeof(float)))
		{
			Outline target4 = (Outline)LuaScriptMgr.GetLuaObject(L, 1);
			float num2 = (float)LuaDLL.lua_tonumber(L, 2);
			float num3 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOFade(target4, num2, num3);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Text), typeof(float), typeof(float)))
		{
			Text target5 = (Text)LuaScriptMgr.GetLuaObject(L, 1);
			float num2 = (float)LuaDLL.lua_tonumber(L, 2);
			float num3 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOFade(target5, num2, num3);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Reached when the count is not 3 or no branch accepts the argument types. The message
		// names the C# method so a script error can be traced to this wrapper.
		LuaDLL.luaL_error(L, "invalid arguments to method: DG.Tweening.DOTweenModuleUI.DOFade");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOColor(IntPtr L)
	{
		int num = LuaDLL.lua_gettop(L);
		// The color must be a Lua table at position 2, and GetColor converts it to a Color after
		// the type check passes. Argument 3 is the duration.
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Graphic), typeof(LuaTable), typeof(float)))
		{
			Graphic target = (Graphic)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOColor(target, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// As in DOFade, Image derives from Graphic, so the order of the branches affects which
		// overload handles an Image target.
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Image), typeof(LuaTable), typeof(float)))
		{
			Image target2 = (Image)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOColor(target2, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Outline), typeof(LuaTable), typeof(float)))
		{
			Outline target3 = (Outline)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOColor(target3, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Text), typeof(LuaTable), typeof(float)))
		{
			Text target4 = (Text)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOColor(target4, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Any argument count other than 3, or a target that is not one of the four checked types,
		// ends here.
		LuaDLL.luaL_error(L, "invalid arguments to method: DG.Tweening.DOTweenModuleUI.DOColor");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOFillAmount(IntPtr L)
	{
		// Single-signature wrappers skip type dispatch. They pass the exact expected count, then
		// read each argument with a getter that is told its expected type.
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The object at argument 1 is fetched as an Image. Argument 2 is the end fill amount and
		// argument 3 the duration.
		Image target = (Image)LuaScriptMgr.GetUnityObject(L, 1, typeof(Image));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		Tweener o = DOTweenModuleUI.DOFillAmount(target, endValue, duration);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOGradientColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		Image target = (Image)LuaScriptMgr.GetUnityObject(L, 1, typeof(Image));
		// The gradient is read as a .NET object through GetNetObject rather than as a Lua table,
		// so scripts pass a Gradient object at argument 2. The call returns a Sequence, which is
		// pushed the same way as a Tweener.
		Gradient gradient = (Gradient)LuaScriptMgr.GetNetObject(L, 2, typeof(Gradient));
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		Sequence o = DOTweenModuleUI.DOGradientColor(target, gradient, duration);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOFlexibleSize(IntPtr L)
	{
		// Four arguments: target, end size as a Vector2, duration and snapping flag. DOMinSize and
		// DOPreferredSize below use the same order and differ only in which DOTweenModuleUI method
		// they call.
		LuaScriptMgr.CheckArgsCount(L, 4);
		LayoutElement target = (LayoutElement)LuaScriptMgr.GetUnityObject(L, 1, typeof(LayoutElement));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOFlexibleSize(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOMinSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		LayoutElement target = (LayoutElement)LuaScriptMgr.GetUnityObject(L, 1, typeof(LayoutElement));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOMinSize(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOPreferredSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		LayoutElement target = (LayoutElement)LuaScriptMgr.GetUnityObject(L, 1, typeof(LayoutElement));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOPreferredSize(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOScale(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The target here is an Outline, and the end value is a Vector2 at argument 2. There is no
		// snapping argument, so exactly three arguments are expected.
		Outline target = (Outline)LuaScriptMgr.GetUnityObject(L, 1, typeof(Outline));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		Tweener o = DOTweenModuleUI.DOScale(target, endValue, duration);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPos(IntPtr L)
	{
		// The RectTransform wrappers that follow all read argument 1 as a RectTransform. The
		// vector forms take a Vector2 or Vector3 at argument 2, while the single-axis forms take a
		// plain number there.
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPos(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPosX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		// Only one axis is moved, so argument 2 is a number rather than a vector. For example,
		// DOAnchorPosX(rt, 120, 0.3, false) passes 120 as the end value.
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPosX(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPosY(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPosY(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPos3D(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		// Reads a Vector3 here, whereas DOAnchorPos reads a Vector2, so the script must supply a
		// three-component value.
		Vector3 endValue = LuaScriptMgr.GetVector3(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPos3D(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPos3DX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPos3DX(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPos3DY(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPos3DY(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorPos3DZ(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorPos3DZ(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorMax(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorMax(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOAnchorMin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOAnchorMin(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOPivot(IntPtr L)
	{
		// The pivot wrappers take three arguments and pass no snapping flag, unlike the other
		// RectTransform wrappers.
		LuaScriptMgr.CheckArgsCount(L, 3);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		Tweener o = DOTweenModuleUI.DOPivot(target, endValue, duration);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOPivotX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		Tweener o = DOTweenModuleUI.DOPivotX(target, endValue, duration);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOPivotY(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		Tweener o = DOTweenModuleUI.DOPivotY(target, endValue, duration);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOSizeDelta(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOSizeDelta(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOPunchAnchorPos(IntPtr L)
	{
		// Six arguments in this order: target, punch vector, duration, vibrato, elasticity,
		// snapping.
		LuaScriptMgr.CheckArgsCount(L, 6);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 punch = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		// The cast truncates toward zero, so 10.9 becomes 10 and -1.5 becomes -1. No rounding or
		// range check happens here.
		int vibrato = (int)LuaScriptMgr.GetNumber(L, 4);
		float elasticity = (float)LuaScriptMgr.GetNumber(L, 5);
		bool snapping = LuaScriptMgr.GetBoolean(L, 6);
		Tweener o = DOTweenModuleUI.DOPunchAnchorPos(target, punch, duration, vibrato, elasticity, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOShakeAnchorPos(IntPtr L)
	{
		// Two overloads, both with seven arguments, differ only in argument 3. A number there is
		// passed as a float strength, and a Lua table is converted to a Vector2 strength. The
		// number form is tested first.
		int num = LuaDLL.lua_gettop(L);
		if (num == 7 && LuaScriptMgr.CheckTypes(L, 1, typeof(RectTransform), typeof(float), typeof(float), typeof(int), typeof(float), typeof(bool), typeof(bool)))
		{
			RectTransform target = (RectTransform)LuaScriptMgr.GetLuaObject(L, 1);
			// Unlike in DOPunchAnchorPos, the duration is argument 2, and the strength follows at
			// argument 3.
			float duration = (float)LuaDLL.lua_tonumber(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			int vibrato = (int)LuaDLL.lua_tonumber(L, 4);
			float randomness = (float)LuaDLL.lua_tonumber(L, 5);
			// lua_toboolean treats every value except nil and false as true. CheckTypes has
			// already required booleans at positions 6 and 7.
			bool snapping = LuaDLL.lua_toboolean(L, 6);
			bool fadeOut = LuaDLL.lua_toboolean(L, 7);
			Tweener o = DOTweenModuleUI.DOShakeAnchorPos(target, duration, num2, vibrato, randomness, snapping, fadeOut);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 7 && LuaScriptMgr.CheckTypes(L, 1, typeof(RectTransform), typeof(float), typeof(LuaTable), typeof(int), typeof(float), typeof(bool), typeof(bool)))
		{
			RectTransform target2 = (RectTransform)LuaScriptMgr.GetLuaObject(L, 1);
			float duration = (float)LuaDLL.lua_tonumber(L, 2);
			Vector2 strength = LuaScriptMgr.GetVector2(L, 3);
			int vibrato = (int)LuaDLL.lua_tonumber(L, 4);
			float randomness = (float)LuaDLL.lua_tonumber(L, 5);
			bool snapping = LuaDLL.lua_toboolean(L, 6);
			bool fadeOut = LuaDLL.lua_toboolean(L, 7);
			Tweener o = DOTweenModuleUI.DOShakeAnchorPos(target2, duration, strength, vibrato, randomness, snapping, fadeOut);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Reached when the count is not 7 or argument 3 is neither a number nor a table in an
		// otherwise matching list.
		LuaDLL.luaL_error(L, "invalid arguments to method: DG.Tweening.DOTweenModuleUI.DOShakeAnchorPos");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOJumpAnchorPos(IntPtr L)
	{
		// The argument order differs from the other wrappers: duration is argument 5, after jump
		// power at 3 and jump count at 4.
		LuaScriptMgr.CheckArgsCount(L, 6);
		RectTransform target = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float jumpPower = (float)LuaScriptMgr.GetNumber(L, 3);
		// The jump count is truncated to int, so 2.7 becomes 2. The call returns a Sequence rather
		// than a Tweener.
		int numJumps = (int)LuaScriptMgr.GetNumber(L, 4);
		float duration = (float)LuaScriptMgr.GetNumber(L, 5);
		bool snapping = LuaScriptMgr.GetBoolean(L, 6);
		Sequence o = DOTweenModuleUI.DOJumpAnchorPos(target, endValue, jumpPower, numJumps, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DONormalizedPos(IntPtr L)
	{
		// The target is a ScrollRect and argument 2 is a Vector2 position. The horizontal and
		// vertical wrappers below take a single number at that slot instead.
		LuaScriptMgr.CheckArgsCount(L, 4);
		ScrollRect target = (ScrollRect)LuaScriptMgr.GetUnityObject(L, 1, typeof(ScrollRect));
		Vector2 endValue = LuaScriptMgr.GetVector2(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DONormalizedPos(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOHorizontalNormalizedPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		ScrollRect target = (ScrollRect)LuaScriptMgr.GetUnityObject(L, 1, typeof(ScrollRect));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOHorizontalNormalizedPos(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOVerticalNormalizedPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		ScrollRect target = (ScrollRect)LuaScriptMgr.GetUnityObject(L, 1, typeof(ScrollRect));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOVerticalNormalizedPos(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		// The target is a Slider, with a numeric end value, a duration and a snapping flag in that
		// order.
		Slider target = (Slider)LuaScriptMgr.GetUnityObject(L, 1, typeof(Slider));
		float endValue = (float)LuaScriptMgr.GetNumber(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool snapping = LuaScriptMgr.GetBoolean(L, 4);
		Tweener o = DOTweenModuleUI.DOValue(target, endValue, duration, snapping);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOText(IntPtr L)
	{
		// Six arguments: target, end string, duration, rich-text flag, scramble mode as a number,
		// and the scramble character string.
		LuaScriptMgr.CheckArgsCount(L, 6);
		Text target = (Text)LuaScriptMgr.GetUnityObject(L, 1, typeof(Text));
		string endValue = LuaScriptMgr.GetLuaString(L, 2);
		float duration = (float)LuaScriptMgr.GetNumber(L, 3);
		bool richTextEnabled = LuaScriptMgr.GetBoolean(L, 4);
		// The mode number is truncated to int and cast directly to ScrambleMode. C# allows any int
		// in that cast, so an out-of-range number yields an enum value with no named member
		// instead of raising an error here.
		ScrambleMode scrambleMode = (ScrambleMode)((int)LuaScriptMgr.GetNumber(L, 5));
		string scrambleChars = LuaScriptMgr.GetLuaString(L, 6);
		Tweener o = DOTweenModuleUI.DOText(target, endValue, duration, richTextEnabled, scrambleMode, scrambleChars);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DOBlendableColor(IntPtr L)
	{
		// The dispatch matches DOColor but has no Outline branch: only Graphic, Image and Text
		// targets, each with a color table and a duration, are accepted.
		int num = LuaDLL.lua_gettop(L);
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Graphic), typeof(LuaTable), typeof(float)))
		{
			Graphic target = (Graphic)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOBlendableColor(target, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Image), typeof(LuaTable), typeof(float)))
		{
			Image target2 = (Image)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOBlendableColor(target2, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Text), typeof(LuaTable), typeof(float)))
		{
			Text target3 = (Text)LuaScriptMgr.GetLuaObject(L, 1);
			Color color = LuaScriptMgr.GetColor(L, 2);
			float num2 = (float)LuaDLL.lua_tonumber(L, 3);
			Tweener o = DOTweenModuleUI.DOBlendableColor(target3, color, num2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Raised for any count other than 3, for an unmatched target type, or for a color given as
		// something other than a table.
		LuaDLL.luaL_error(L, "invalid arguments to method: DG.Tweening.DOTweenModuleUI.DOBlendableColor");
		return 0;
	}

	/// <summary>
	/// The cached Type that GetClassType returns to Lua. It is the class's only static state and is
	/// set once when the type is initialized.
	/// </summary>
	private static Type classType = typeof(DOTweenModuleUI);
}
