/*
 * Exposes UnityWebRequest to Lua scripts. Register hands LuaScriptMgr.RegisterLib a table of
 * static and instance functions and a table of property accessors, all under the Lua name
 * UnityWebRequest. Each callback receives only the Lua state pointer. It reads its arguments from
 * the Lua stack, calls the matching UnityWebRequest member, pushes any result and returns how many
 * values it pushed. Overloaded members are chosen at run time by argument count and, where needed,
 * by CheckTypes over the argument types; the first matching branch wins and luaL_error is raised
 * when none match. Property getters and setters share one guard that turns a missing target object
 * into a Lua error before the member is touched.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using LuaInterface;

/// <summary>
/// A static holder for callbacks. Nothing here keeps per-request state; every request a script
/// handles is a UnityWebRequest that was pushed onto the Lua stack and is fetched back from it on
/// each call.
/// </summary>
public class UnityEngine_Networking_UnityWebRequestWrap {
	/// <summary>
	/// Builds the two tables and registers them once per Lua state, passing typeof(object) as the
	/// base type. Scripts can only reach a member after this has run, and only if it appears in one
	/// of the tables.
	/// </summary>
	public static void Register(IntPtr L) {
		// Each entry pairs the name a script calls with its callback. New is routed to the
		// constructor dispatcher, so a script writes UnityWebRequest.New(...) rather than calling
		// a constructor directly.
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("ClearCookieCache", ClearCookieCache),
			new LuaMethod("Dispose", Dispose),
			new LuaMethod("SendWebRequest", SendWebRequest),
			new LuaMethod("Abort", Abort),
			new LuaMethod("GetRequestHeader", GetRequestHeader),
			new LuaMethod("SetRequestHeader", SetRequestHeader),
			new LuaMethod("GetResponseHeader", GetResponseHeader),
			new LuaMethod("GetResponseHeaders", GetResponseHeaders),
			new LuaMethod("Get", Get),
			new LuaMethod("Delete", Delete),
			new LuaMethod("Head", Head),
			new LuaMethod("Put", Put),
			new LuaMethod("Post", Post),
			new LuaMethod("EscapeURL", EscapeURL),
			new LuaMethod("UnEscapeURL", UnEscapeURL),
			new LuaMethod("SerializeFormSections", SerializeFormSections),
			new LuaMethod("GenerateBoundary", GenerateBoundary),
			new LuaMethod("SerializeSimpleForm", SerializeSimpleForm),
			new LuaMethod("New", _CreateUnityEngine_Networking_UnityWebRequest),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each field entry lists a getter and a setter. A null setter makes the member read-only
		// from Lua, as for the kHttpVerb constants, error, responseCode, the progress values, the
		// byte counters and the isModifiable, isDone, isNetworkError and isHttpError flags.
		LuaField[] fields = new LuaField[]{
			new LuaField("kHttpVerbGET", get_kHttpVerbGET, null),
			new LuaField("kHttpVerbHEAD", get_kHttpVerbHEAD, null),
			new LuaField("kHttpVerbPOST", get_kHttpVerbPOST, null),
			new LuaField("kHttpVerbPUT", get_kHttpVerbPUT, null),
			new LuaField("kHttpVerbCREATE", get_kHttpVerbCREATE, null),
			new LuaField("kHttpVerbDELETE", get_kHttpVerbDELETE, null),
			new LuaField("disposeCertificateHandlerOnDispose", get_disposeCertificateHandlerOnDispose, set_disposeCertificateHandlerOnDispose),
			new LuaField("disposeDownloadHandlerOnDispose", get_disposeDownloadHandlerOnDispose, set_disposeDownloadHandlerOnDispose),
			new LuaField("disposeUploadHandlerOnDispose", get_disposeUploadHandlerOnDispose, set_disposeUploadHandlerOnDispose),
			new LuaField("method", get_method, set_method),
			new LuaField("error", get_error, null),
			new LuaField("useHttpContinue", get_useHttpContinue, set_useHttpContinue),
			new LuaField("url", get_url, set_url),
			new LuaField("uri", get_uri, set_uri),
			new LuaField("responseCode", get_responseCode, null),
			new LuaField("uploadProgress", get_uploadProgress, null),
			new LuaField("isModifiable", get_isModifiable, null),
			new LuaField("isDone", get_isDone, null),
			new LuaField("isNetworkError", get_isNetworkError, null),
			new LuaField("isHttpError", get_isHttpError, null),
			new LuaField("downloadProgress", get_downloadProgress, null),
			new LuaField("uploadedBytes", get_uploadedBytes, null),
			new LuaField("downloadedBytes", get_downloadedBytes, null),
			new LuaField("redirectLimit", get_redirectLimit, set_redirectLimit),
			new LuaField("uploadHandler", get_uploadHandler, set_uploadHandler),
			new LuaField("downloadHandler", get_downloadHandler, set_downloadHandler),
			new LuaField("certificateHandler", get_certificateHandler, set_certificateHandler),
			new LuaField("timeout", get_timeout, set_timeout),
		};

		// Binds both arrays to the Lua name UnityWebRequest and the UnityWebRequest type. Renaming
		// a string in the tables above changes what scripts must call, even though the C# callback
		// stays the same.
		LuaScriptMgr.RegisterLib(L, "UnityWebRequest", typeof(UnityEngine.Networking.UnityWebRequest), regs, fields, typeof(object));
	}

	/// <summary>
	/// Lua-side New picks a constructor from the argument count and types, pushes the new request
	/// and returns 1. For example, New(url, "GET") has a count of 2 with two strings and takes the
	/// (string, string) branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnityEngine_Networking_UnityWebRequest(IntPtr L) {
		// At entry the callback's stack holds only its arguments, so lua_gettop gives their
		// number.
		int count = LuaDLL.lua_gettop(L);

		// With no arguments the default constructor runs, and the script sets the address and verb
		// afterwards through the url, uri and method fields.
		if (count == 0)
		{
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(string)))
		{
			// A single string is taken as the URL. This test comes before the Uri test, so a
			// string argument never reaches the Uri branch.
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest(LuaScriptMgr.GetString(L, 1));
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri)))
		{
			// A single System.Uri object goes to the Uri overload; GetNetObject fetches slot 1
			// with System.Uri as the expected type.
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest((System.Uri)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Uri)));
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(string)))
		{
			// Two strings are passed as URL then method, e.g. (url, "PUT"). Their order on the
			// stack is the order the constructor receives them.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest(arg0, arg1);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(string)))
		{
			// This is the same pairing as the two-string branch, with a Uri object in place of the
			// URL string.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Uri));
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest(arg0, arg1);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 4 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(string), typeof(UnityEngine.Networking.DownloadHandler), typeof(UnityEngine.Networking.UploadHandler)))
		{
			// With four arguments, slots 1 to 4 hold the URL, the method, the download handler and
			// the upload handler, in that order. Each handler is fetched by its expected type.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.DownloadHandler arg2 = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.Networking.DownloadHandler));
			UnityEngine.Networking.UploadHandler arg3 = (UnityEngine.Networking.UploadHandler)LuaScriptMgr.GetNetObject(L, 4, typeof(UnityEngine.Networking.UploadHandler));
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest(arg0, arg1, arg2, arg3);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 4 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(string), typeof(UnityEngine.Networking.DownloadHandler), typeof(UnityEngine.Networking.UploadHandler)))
		{
			// The four-argument form with a Uri first. It is tested only after the string form has
			// failed to match.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Uri));
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.DownloadHandler arg2 = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.Networking.DownloadHandler));
			UnityEngine.Networking.UploadHandler arg3 = (UnityEngine.Networking.UploadHandler)LuaScriptMgr.GetNetObject(L, 4, typeof(UnityEngine.Networking.UploadHandler));
			UnityEngine.Networking.UnityWebRequest obj = new UnityEngine.Networking.UnityWebRequest(arg0, arg1, arg2, arg3);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// Reached when no branch matched, e.g. three arguments, or a number in slot 1. luaL_error
		// raises a Lua error and does not return normally, so the return 0 below only satisfies
		// the compiler.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.New");
		return 0;
	}

	/// <summary>
	/// Pushes the System.Type held in classType and returns 1. It reads nothing from the stack, so
	/// any arguments passed are ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// The verb-constant getters need no instance. Each one pushes a static string from
	/// UnityWebRequest and ignores whatever is on the stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kHttpVerbGET(IntPtr L) {
		LuaScriptMgr.Push(L, UnityEngine.Networking.UnityWebRequest.kHttpVerbGET);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kHttpVerbHEAD(IntPtr L) {
		LuaScriptMgr.Push(L, UnityEngine.Networking.UnityWebRequest.kHttpVerbHEAD);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kHttpVerbPOST(IntPtr L) {
		LuaScriptMgr.Push(L, UnityEngine.Networking.UnityWebRequest.kHttpVerbPOST);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kHttpVerbPUT(IntPtr L) {
		LuaScriptMgr.Push(L, UnityEngine.Networking.UnityWebRequest.kHttpVerbPUT);
		return 1;
	}

	/// <summary>
	/// Like the other verb getters, this one is read-only because its field entry has no setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kHttpVerbCREATE(IntPtr L) {
		LuaScriptMgr.Push(L, UnityEngine.Networking.UnityWebRequest.kHttpVerbCREATE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kHttpVerbDELETE(IntPtr L) {
		LuaScriptMgr.Push(L, UnityEngine.Networking.UnityWebRequest.kHttpVerbDELETE);
		return 1;
	}

	/// <summary>
	/// Every instance getter has this shape. Slot 1 holds the object being indexed, GetLuaObject
	/// fetches it, and the cast turns it into the request.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_disposeCertificateHandlerOnDispose(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		// A null target is reported in one of two ways. A Lua table in slot 1 means the member
		// name was looked up on a table that is not a request; any other value means a nil was
		// indexed. Either error stops the callback before obj is dereferenced.
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name disposeCertificateHandlerOnDispose");
			else
				LuaDLL.luaL_error(L, "attempt to index disposeCertificateHandlerOnDispose on a nil value");
		}

		// Pushes the flag as a Lua boolean; scripts change it through the matching setter further
		// down.
		LuaScriptMgr.Push(L, obj.disposeCertificateHandlerOnDispose);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_disposeDownloadHandlerOnDispose(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name disposeDownloadHandlerOnDispose");
			else
				LuaDLL.luaL_error(L, "attempt to index disposeDownloadHandlerOnDispose on a nil value");
		}

		// This is the same guard and push as the certificate flag, but it reads the
		// download-handler disposal flag.
		LuaScriptMgr.Push(L, obj.disposeDownloadHandlerOnDispose);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_disposeUploadHandlerOnDispose(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name disposeUploadHandlerOnDispose");
			else
				LuaDLL.luaL_error(L, "attempt to index disposeUploadHandlerOnDispose on a nil value");
		}

		// Reads the upload-handler disposal flag, the third of the three flags that share this
		// pattern.
		LuaScriptMgr.Push(L, obj.disposeUploadHandlerOnDispose);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_method(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name method");
			else
				LuaDLL.luaL_error(L, "attempt to index method on a nil value");
		}

		// Pushes the verb string as it currently stands on the request, whether it was set by a
		// constructor, a static factory or set_method.
		LuaScriptMgr.Push(L, obj.method);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_error(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name error");
			else
				LuaDLL.luaL_error(L, "attempt to index error on a nil value");
		}

		// Read-only from Lua. The request's error string is pushed with no conversion here.
		LuaScriptMgr.Push(L, obj.error);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_useHttpContinue(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name useHttpContinue");
			else
				LuaDLL.luaL_error(L, "attempt to index useHttpContinue on a nil value");
		}

		// Pushes the HTTP-continue flag as a boolean; set_useHttpContinue writes the same
		// property.
		LuaScriptMgr.Push(L, obj.useHttpContinue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_url(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name url");
			else
				LuaDLL.luaL_error(L, "attempt to index url on a nil value");
		}

		// Pushes the address as a plain string. get_uri hands the same request's address to Lua as
		// a Uri object instead.
		LuaScriptMgr.Push(L, obj.url);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uri(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uri");
			else
				LuaDLL.luaL_error(L, "attempt to index uri on a nil value");
		}

		// Uses PushObject rather than Push because System.Uri has no Lua primitive form and goes
		// to Lua as a .NET object.
		LuaScriptMgr.PushObject(L, obj.uri);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_responseCode(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name responseCode");
			else
				LuaDLL.luaL_error(L, "attempt to index responseCode on a nil value");
		}

		// responseCode is a long on UnityWebRequest, and Push hands it to Lua as a number. It has
		// no setter.
		LuaScriptMgr.Push(L, obj.responseCode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uploadProgress(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uploadProgress");
			else
				LuaDLL.luaL_error(L, "attempt to index uploadProgress on a nil value");
		}

		// Pushes the upload progress as a number. It is read-only because its field entry has no
		// setter.
		LuaScriptMgr.Push(L, obj.uploadProgress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isModifiable(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isModifiable");
			else
				LuaDLL.luaL_error(L, "attempt to index isModifiable on a nil value");
		}

		// Pushes whether the request can still be changed. Scripts can check this before calling
		// the setters.
		LuaScriptMgr.Push(L, obj.isModifiable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isDone(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isDone");
			else
				LuaDLL.luaL_error(L, "attempt to index isDone on a nil value");
		}

		// Scripts polling for completion read this flag, typically together with the async
		// operation that SendWebRequest pushes.
		LuaScriptMgr.Push(L, obj.isDone);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isNetworkError(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isNetworkError");
			else
				LuaDLL.luaL_error(L, "attempt to index isNetworkError on a nil value");
		}

		// Read-only flag. Together with isHttpError it lets a script tell the two failure kinds
		// apart.
		LuaScriptMgr.Push(L, obj.isNetworkError);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isHttpError(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isHttpError");
			else
				LuaDLL.luaL_error(L, "attempt to index isHttpError on a nil value");
		}

		// Pushes the HTTP-error flag unchanged; no status interpretation happens in this callback.
		LuaScriptMgr.Push(L, obj.isHttpError);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadProgress(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name downloadProgress");
			else
				LuaDLL.luaL_error(L, "attempt to index downloadProgress on a nil value");
		}

		// Pushes the download progress value. It is read-only, matching uploadProgress.
		LuaScriptMgr.Push(L, obj.downloadProgress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uploadedBytes(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uploadedBytes");
			else
				LuaDLL.luaL_error(L, "attempt to index uploadedBytes on a nil value");
		}

		// This read-only counter is pushed with Push, the same as the other primitive getters.
		LuaScriptMgr.Push(L, obj.uploadedBytes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadedBytes(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name downloadedBytes");
			else
				LuaDLL.luaL_error(L, "attempt to index downloadedBytes on a nil value");
		}

		// Pushes the download byte counter; there is no setter, just as for uploadedBytes.
		LuaScriptMgr.Push(L, obj.downloadedBytes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_redirectLimit(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name redirectLimit");
			else
				LuaDLL.luaL_error(L, "attempt to index redirectLimit on a nil value");
		}

		// Pushes the current redirect limit. set_redirectLimit writes it after converting the Lua
		// number to Int32.
		LuaScriptMgr.Push(L, obj.redirectLimit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uploadHandler(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uploadHandler");
			else
				LuaDLL.luaL_error(L, "attempt to index uploadHandler on a nil value");
		}

		// Handlers are pushed with PushObject because they are .NET objects, not Lua primitives.
		LuaScriptMgr.PushObject(L, obj.uploadHandler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_downloadHandler(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name downloadHandler");
			else
				LuaDLL.luaL_error(L, "attempt to index downloadHandler on a nil value");
		}

		// Pushes the current download handler object, the one set by a constructor, a factory or
		// set_downloadHandler.
		LuaScriptMgr.PushObject(L, obj.downloadHandler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_certificateHandler(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name certificateHandler");
			else
				LuaDLL.luaL_error(L, "attempt to index certificateHandler on a nil value");
		}

		// Pushes the certificate handler object the same way as the other two handler getters.
		LuaScriptMgr.PushObject(L, obj.certificateHandler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_timeout(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;

		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name timeout");
			else
				LuaDLL.luaL_error(L, "attempt to index timeout on a nil value");
		}

		// Pushes the timeout value. set_timeout writes it from a Lua number truncated to Int32.
		LuaScriptMgr.Push(L, obj.timeout);
		return 1;
	}

	/// <summary>
	/// Setters use the same null guard as the getters, then read the new value from stack slot 3.
	/// Slot 1 is the object and slot 2 is not read. Nothing is pushed, so each setter returns 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_disposeCertificateHandlerOnDispose(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name disposeCertificateHandlerOnDispose");
			else
				LuaDLL.luaL_error(L, "attempt to index disposeCertificateHandlerOnDispose on a nil value");
		}
		// GetBoolean converts the Lua value in slot 3 to a bool before the assignment.
		obj.disposeCertificateHandlerOnDispose = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_disposeDownloadHandlerOnDispose(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name disposeDownloadHandlerOnDispose");
			else
				LuaDLL.luaL_error(L, "attempt to index disposeDownloadHandlerOnDispose on a nil value");
		}
		// Writes the flag that get_disposeDownloadHandlerOnDispose reports.
		obj.disposeDownloadHandlerOnDispose = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_disposeUploadHandlerOnDispose(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name disposeUploadHandlerOnDispose");
			else
				LuaDLL.luaL_error(L, "attempt to index disposeUploadHandlerOnDispose on a nil value");
		}
		// Writes the upload-handler disposal flag in the same way as the other two flags.
		obj.disposeUploadHandlerOnDispose = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_method(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name method");
			else
				LuaDLL.luaL_error(L, "attempt to index method on a nil value");
		}
		// Any string is accepted as the verb. This callback makes no check against the kHttpVerb
		// constants.
		obj.method = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_useHttpContinue(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name useHttpContinue");
			else
				LuaDLL.luaL_error(L, "attempt to index useHttpContinue on a nil value");
		}
		// Writes the HTTP-continue flag from the boolean in slot 3.
		obj.useHttpContinue = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_url(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name url");
			else
				LuaDLL.luaL_error(L, "attempt to index url on a nil value");
		}
		// Takes the address as a string. To assign a System.Uri object, a script uses the uri
		// field instead.
		obj.url = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uri(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uri");
			else
				LuaDLL.luaL_error(L, "attempt to index uri on a nil value");
		}
		// GetNetObject fetches slot 3 with System.Uri as the expected type, so a script must pass
		// a Uri object, not a plain string.
		obj.uri = (System.Uri)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Uri));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_redirectLimit(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name redirectLimit");
			else
				LuaDLL.luaL_error(L, "attempt to index redirectLimit on a nil value");
		}
		// The explicit Int32 cast drops any fraction of the Lua number, so 2.9 becomes 2.
		obj.redirectLimit = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uploadHandler(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uploadHandler");
			else
				LuaDLL.luaL_error(L, "attempt to index uploadHandler on a nil value");
		}
		// Fetches slot 3 with UploadHandler as the expected type and assigns it as the request's
		// upload handler.
		obj.uploadHandler = (UnityEngine.Networking.UploadHandler)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.Networking.UploadHandler));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_downloadHandler(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name downloadHandler");
			else
				LuaDLL.luaL_error(L, "attempt to index downloadHandler on a nil value");
		}
		// Assigns the download handler from slot 3; get_downloadHandler then pushes this object
		// back.
		obj.downloadHandler = (UnityEngine.Networking.DownloadHandler)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.Networking.DownloadHandler));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_certificateHandler(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name certificateHandler");
			else
				LuaDLL.luaL_error(L, "attempt to index certificateHandler on a nil value");
		}
		// Fetches slot 3 as a CertificateHandler and assigns it to the request.
		obj.certificateHandler = (UnityEngine.Networking.CertificateHandler)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.Networking.CertificateHandler));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_timeout(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)o;
		if(obj == null){
			if(LuaDLL.lua_type(L, 1)==LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name timeout");
			else
				LuaDLL.luaL_error(L, "attempt to index timeout on a nil value");
		}
		// The fraction is truncated here as well, so 10.5 is stored as 10.
		obj.timeout = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// A static call. With zero arguments the whole cookie cache is cleared; with one argument the
	/// Uri is passed to the overload that limits clearing to that address.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearCookieCache(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UnityEngine.Networking.UnityWebRequest.ClearCookieCache();
			return 0;
		}
		else if (count == 1)
		{
			// Only the argument count is checked, not its type; GetNetObject fetches slot 1 with
			// System.Uri as the expected type.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Uri));
			UnityEngine.Networking.UnityWebRequest.ClearCookieCache(arg0);
			return 0;
		}
		// Two or more arguments fall through to this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.ClearCookieCache");
		return 0;
	}

	/// <summary>
	/// An instance method called with colon syntax, so the request is the single argument in slot
	/// 1. CheckArgsCount rejects any other count before the object is fetched.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Dispose(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObjectSelf fetches slot 1 as the request, given the type's full name.
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		obj.Dispose();
		return 0;
	}

	/// <summary>
	/// Takes exactly one argument, the request itself. It returns 1 because the async operation is
	/// pushed back to the script.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendWebRequest(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		// Starts the request and pushes the returned UnityWebRequestAsyncOperation, so scripts can
		// track progress through that object as well as through isDone.
		UnityEngine.Networking.UnityWebRequestAsyncOperation o = obj.SendWebRequest();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the request, calls Abort on it and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Abort(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		obj.Abort();
		return 0;
	}

	/// <summary>
	/// Takes two arguments: the request in slot 1 and the header name in slot 2. The header's value
	/// is pushed as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRequestHeader(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string o = obj.GetRequestHeader(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes three arguments: the request, the header name and the header value. Nothing is pushed,
	/// so it returns 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRequestHeader(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.SetRequestHeader(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Looks up a single response header by the name in slot 2 and pushes the resulting string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResponseHeader(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string o = obj.GetResponseHeader(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the request. The complete header dictionary is produced by UnityWebRequest and
	/// pushed as one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResponseHeaders(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Networking.UnityWebRequest obj = (UnityEngine.Networking.UnityWebRequest)LuaScriptMgr.GetNetObjectSelf(L, 1, "UnityEngine.Networking.UnityWebRequest");
		System.Collections.Generic.Dictionary<string, string> o = obj.GetResponseHeaders();
		// The Dictionary is pushed as a single .NET object and is not converted to a Lua table
		// here.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// A static factory that accepts one string or one Uri. The string test comes first and the
	/// first match wins.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Get(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(string)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Get(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri)))
		{
			// CheckTypes has already matched System.Uri in slot 1, so this branch fetches the
			// argument with GetLuaObject and a plain cast.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Get(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Zero arguments, two or more arguments, or a first argument of another type all end here.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.Get");
		return 0;
	}

	/// <summary>
	/// Dispatches like Get: a string URL is tested before a Uri, and the new request is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Delete(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(string)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Delete(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri)))
		{
			// Uri form of Delete, fetched with a cast after CheckTypes has matched it.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Delete(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.Delete");
		return 0;
	}

	/// <summary>
	/// The same two-way dispatch as Get and Delete, this time for Head.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Head(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(string)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Head(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri)))
		{
			// Uri form of Head, fetched with a cast after CheckTypes has matched it.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Head(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.Head");
		return 0;
	}

	/// <summary>
	/// Four overloads, each taking two arguments: a string or Uri target, then a byte-array or
	/// string body. Branches are tried in order, byte-array bodies before string bodies, and the
	/// first matching pair wins.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Put(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(byte[])))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			// GetArrayNumber<byte> builds a byte array from the Lua value in slot 2.
			byte[] arg1 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Put(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(byte[])))
		{
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			byte[] arg1 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Put(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(string)))
		{
			// A string body, tested only after both byte-array branches have failed.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Put(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(string)))
		{
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Put(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Any count other than 2, or any type pairing not listed above, raises this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.Put");
		return 0;
	}

	/// <summary>
	/// Ten overloads. Eight take two arguments: a string or Uri target paired with a string body, a
	/// WWWForm, a list of IMultipartFormSection or a string dictionary. Two take three arguments
	/// and add a boundary byte array after the section list.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Post(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		// A string body is tested first. A script posting raw text with a string URL lands here.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(string)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(string)))
		{
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(UnityEngine.WWWForm)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			// The WWWForm in slot 2 is fetched with a cast, since CheckTypes has already matched
			// its type.
			UnityEngine.WWWForm arg1 = (UnityEngine.WWWForm)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(UnityEngine.WWWForm)))
		{
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			UnityEngine.WWWForm arg1 = (UnityEngine.WWWForm)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)))
		{
			// A section list posted to a string URL. It is passed to Post with no copying or
			// conversion here.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection> arg1 = (System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)))
		{
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection> arg1 = (System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(System.Collections.Generic.Dictionary<string, string>)))
		{
			// A string dictionary in slot 2 selects the simple-form overload.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			System.Collections.Generic.Dictionary<string, string> arg1 = (System.Collections.Generic.Dictionary<string, string>)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(System.Collections.Generic.Dictionary<string, string>)))
		{
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			System.Collections.Generic.Dictionary<string, string> arg1 = (System.Collections.Generic.Dictionary<string, string>)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>), typeof(byte[])))
		{
			// With three arguments, slot 3 holds the boundary bytes, built with
			// GetArrayNumber<byte>.
			string arg0 = LuaScriptMgr.GetString(L, 1);
			System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection> arg1 = (System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)LuaScriptMgr.GetLuaObject(L, 2);
			byte[] arg2 = LuaScriptMgr.GetArrayNumber<byte>(L, 3);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1, arg2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Uri), typeof(System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>), typeof(byte[])))
		{
			// The three-argument form with a Uri target. It is the last branch tried before the
			// error.
			System.Uri arg0 = (System.Uri)LuaScriptMgr.GetLuaObject(L, 1);
			System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection> arg1 = (System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)LuaScriptMgr.GetLuaObject(L, 2);
			byte[] arg2 = LuaScriptMgr.GetArrayNumber<byte>(L, 3);
			UnityEngine.Networking.UnityWebRequest o = UnityEngine.Networking.UnityWebRequest.Post(arg0, arg1, arg2);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		// Reached for any count other than 2 or 3, or for argument types that none of the ten
		// branches match.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.Post");
		return 0;
	}

	/// <summary>
	/// Dispatches on count alone. Slot 1 is read as a string, and an optional second argument must
	/// be a System.Text.Encoding object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EscapeURL(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string o = UnityEngine.Networking.UnityWebRequest.EscapeURL(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			// The encoding is fetched with System.Text.Encoding as the expected type and passed to
			// the two-argument overload.
			System.Text.Encoding arg1 = (System.Text.Encoding)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Text.Encoding));
			string o = UnityEngine.Networking.UnityWebRequest.EscapeURL(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		// Zero arguments, or more than two, end here.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.EscapeURL");
		return 0;
	}

	/// <summary>
	/// Mirrors EscapeURL: one string, or a string plus an Encoding, with dispatch on count only.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnEscapeURL(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string o = UnityEngine.Networking.UnityWebRequest.UnEscapeURL(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			// Slot 2 is fetched as a System.Text.Encoding and passed to the decoding overload.
			System.Text.Encoding arg1 = (System.Text.Encoding)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Text.Encoding));
			string o = UnityEngine.Networking.UnityWebRequest.UnEscapeURL(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		// Any count other than 1 or 2 raises this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: UnityEngine.Networking.UnityWebRequest.UnEscapeURL");
		return 0;
	}

	/// <summary>
	/// Takes exactly two arguments, the section list and the boundary bytes. The serialized body is
	/// pushed back as an array with PushArray.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SerializeFormSections(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection> arg0 = (System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.List<UnityEngine.Networking.IMultipartFormSection>));
		// The boundary arrives as a Lua value and is turned into a byte array with
		// GetArrayNumber<byte>.
		byte[] arg1 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		byte[] o = UnityEngine.Networking.UnityWebRequest.SerializeFormSections(arg0, arg1);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GenerateBoundary(IntPtr L) {
		// CheckArgsCount(L, 0) makes any argument an error. The generated bytes are returned to
		// Lua as an array.
		LuaScriptMgr.CheckArgsCount(L, 0);
		byte[] o = UnityEngine.Networking.UnityWebRequest.GenerateBoundary();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SerializeSimpleForm(IntPtr L) {
		// Takes exactly one argument, a string dictionary fetched by its expected type. The
		// encoded bytes are pushed with PushArray.
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Collections.Generic.Dictionary<string, string> arg0 = (System.Collections.Generic.Dictionary<string, string>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.Dictionary<string, string>));
		byte[] o = UnityEngine.Networking.UnityWebRequest.SerializeSimpleForm(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	/// <summary>
	/// The cached System.Type that GetClassType pushes, set once by its static initializer.
	/// </summary>
	static Type classType = typeof(UnityEngine.Networking.UnityWebRequest);
}
