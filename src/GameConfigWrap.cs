/*
 * Exposes the static GameConfig settings and helper methods to Lua scripts as a library table
 * named "GameConfig". Register builds two tables, callable methods and get/set field pairs, and
 * hands both to LuaScriptMgr.RegisterLib, which must run on a Lua state before any script touches
 * GameConfig. Each callback follows the same path: read arguments from the Lua stack of the state
 * passed in as L, call the matching static member of GameConfig, push any result, and return how
 * many values it pushed. The wrapper keeps no state of its own beyond the cached Type, so every
 * read and write goes straight to GameConfig's static members and is seen by both C# and Lua.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static callbacks and a registration entry point; no instance of this wrapper is ever
/// created by the code here.
/// </summary>
public class GameConfigWrap
{
    /// <summary>
    /// Cached Type object handed back to Lua by GetClassType, so each call pushes the same instance
    /// without repeating the typeof lookup.
    /// </summary>
    private static Type classType = typeof(GameConfig);

    /// <summary>
    /// Call once per Lua state during start-up; the names given in the two tables below are the
    /// exact keys scripts use, so renaming a string here breaks every Lua caller that uses the old
    /// key.
    /// </summary>
    public static void Register(IntPtr L)
    {
        // Method table: each entry binds a Lua-visible name to a static callback, and "New" is
        // mapped to _CreateGameConfig rather than to a method of the same name.
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("getConfig", getConfig),
            new LuaMethod("setConfig", setConfig),
            new LuaMethod("GetLuaPath", GetLuaPath),
            new LuaMethod("loadConfig", loadConfig),
            new LuaMethod("isApplePlatform", isApplePlatform),
            new LuaMethod("encodeASCII", encodeASCII),
            new LuaMethod("decodeASCII", decodeASCII),
            new LuaMethod("StrToInt", StrToInt),
            new LuaMethod("parseInt", parseInt),
            new LuaMethod("getPhoneModel", getPhoneModel),
            new LuaMethod("getRawModel", getRawModel),
            new LuaMethod("getChannelCode", getChannelCode),
            new LuaMethod("getRawVersion", getRawVersion),
            new LuaMethod("translate", translate),
            new LuaMethod("getScriptText", getScriptText),
            new LuaMethod("setScriptText", setScriptText),
            new LuaMethod("New", _CreateGameConfig),
            new LuaMethod("GetClassType", GetClassType),
        };

        // Field table: each entry pairs a getter with a setter, and entries whose setter is null
        // (clientFilesName, versionsFileName, ChannelNumber, ProductName, CanInputChannel,
        // Platform, dataPath, dataPathWWW, cachePath) get no write callback from this wrapper.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("MapDataPath", get_MapDataPath, set_MapDataPath),
            new LuaField("ServerDataPath", get_ServerDataPath, set_ServerDataPath),
            new LuaField("DebugMode", get_DebugMode, set_DebugMode),
            new LuaField("LocalMode", get_LocalMode, set_LocalMode),
            new LuaField("ProjName", get_ProjName, set_ProjName),
            new LuaField("clientVersion", get_clientVersion, set_clientVersion),
            new LuaField("ChannelCode", get_ChannelCode, set_ChannelCode),
            new LuaField("gameVersion", get_gameVersion, set_gameVersion),
            new LuaField("clientFilesName", get_clientFilesName, null),
            new LuaField("versionsFileName", get_versionsFileName, null),
            new LuaField("PlatformID", get_PlatformID, set_PlatformID),
            new LuaField("LoginMode", get_LoginMode, set_LoginMode),
            new LuaField("Language", get_Language, set_Language),
            new LuaField("sdk_umeng", get_sdk_umeng, set_sdk_umeng),
            new LuaField("sdk_bugly", get_sdk_bugly, set_sdk_bugly),
            new LuaField("sdk_wx", get_sdk_wx, set_sdk_wx),
            new LuaField("Accountlogin", get_Accountlogin, set_Accountlogin),
            new LuaField("Weixinlogin", get_Weixinlogin, set_Weixinlogin),
            new LuaField("isMiniGame", get_isMiniGame, set_isMiniGame),
            new LuaField("openId", get_openId, set_openId),
            new LuaField("userId", get_userId, set_userId),
            new LuaField("userTocken", get_userTocken, set_userTocken),
            new LuaField("dispatch", get_dispatch, set_dispatch),
            new LuaField("gateserver", get_gateserver, set_gateserver),
            new LuaField("apiVersion", get_apiVersion, set_apiVersion),
            new LuaField("slogon", get_slogon, set_slogon),
            new LuaField("baseUrl", get_baseUrl, set_baseUrl),
            new LuaField("catrack", get_catrack, set_catrack),
            new LuaField("juliangSdk_appid", get_juliangSdk_appid, set_juliangSdk_appid),
            new LuaField("isUseNavMesh", get_isUseNavMesh, set_isUseNavMesh),
            new LuaField("isUseXiGuSDK", get_isUseXiGuSDK, set_isUseXiGuSDK),
            new LuaField("yunyingSDKType", get_yunyingSDKType, set_yunyingSDKType),
            new LuaField("ChannelNumber", get_ChannelNumber, null),
            new LuaField("ProductName", get_ProductName, null),
            new LuaField("CanInputChannel", get_CanInputChannel, null),
            new LuaField("Platform", get_Platform, null),
            new LuaField("dataPath", get_dataPath, null),
            new LuaField("dataPathWWW", get_dataPathWWW, null),
            new LuaField("cachePath", get_cachePath, null),
        };

        // Registers the library under the global name "GameConfig" with typeof(object) given as
        // its base type, combining both tables in a single call.
        LuaScriptMgr.RegisterLib(L, "GameConfig", typeof(GameConfig), regs, fields, typeof(object));
    }

    /// <summary>
    /// The attribute marks the static method as a native callback so it can be handed to Lua under
    /// ahead-of-time compilation, where only static methods tagged this way can be called back from
    /// native code; every callback below carries it for the same reason.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int _CreateGameConfig(IntPtr L)
    {
        // lua_gettop returns the number of values on the stack, which at entry equals the number
        // of arguments the script passed.
        int count = LuaDLL.lua_gettop(L);

        // Only a call with zero arguments builds an object; GameConfig.New() succeeds, while
        // GameConfig.New(1) falls through to the error branch.
        if (count == 0)
        {
            GameConfig obj = new GameConfig();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }

        // Any other argument count is reported to the script as a Lua error carrying this message;
        // the following return 0 only gives the int signature a value.
        LuaDLL.luaL_error(L, "invalid arguments to method: GameConfig.New");
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Pushes the cached Type and reports one return value, so scripts receive the C# Type of
        // GameConfig.
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_MapDataPath(IntPtr L)
    {
        // Getter pattern used by every get_ callback: push the current static value and return 1
        // so Lua sees exactly one result; the value is read at call time, so later changes made
        // from C# are visible on the next read.
        LuaScriptMgr.Push(L, GameConfig.MapDataPath);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ServerDataPath(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.ServerDataPath);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_DebugMode(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.DebugMode);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_LocalMode(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.LocalMode);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ProjName(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.ProjName);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_clientVersion(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.clientVersion);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ChannelCode(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.ChannelCode);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_gameVersion(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.gameVersion);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_clientFilesName(IntPtr L)
    {
        // Read-only from Lua: this field was registered with a null setter, so this getter is its
        // only callback.
        LuaScriptMgr.Push(L, GameConfig.clientFilesName);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_versionsFileName(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.versionsFileName);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_PlatformID(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.PlatformID);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_LoginMode(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.LoginMode);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Language(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.Language);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_sdk_umeng(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.sdk_umeng);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_sdk_bugly(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.sdk_bugly);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_sdk_wx(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.sdk_wx);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Accountlogin(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.Accountlogin);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Weixinlogin(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.Weixinlogin);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_isMiniGame(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.isMiniGame);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_openId(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.openId);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_userId(IntPtr L)
    {
        // userId is pushed as a number; its setter truncates incoming Lua numbers to int, so a
        // value written from Lua as 42.7 reads back as 42.
        LuaScriptMgr.Push(L, GameConfig.userId);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_userTocken(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.userTocken);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_dispatch(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.dispatch);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_gateserver(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.gateserver);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_apiVersion(IntPtr L)
    {
        // apiVersion, like userId and yunyingSDKType, round-trips through an int cast, so
        // fractional Lua values do not survive a set followed by a get.
        LuaScriptMgr.Push(L, GameConfig.apiVersion);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_slogon(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.slogon);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_baseUrl(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.baseUrl);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_catrack(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.catrack);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_juliangSdk_appid(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.juliangSdk_appid);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_isUseNavMesh(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.isUseNavMesh);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_isUseXiGuSDK(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.isUseXiGuSDK);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_yunyingSDKType(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.yunyingSDKType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ChannelNumber(IntPtr L)
    {
        // ChannelNumber, ProductName, CanInputChannel, Platform and the three path getters below
        // have no setter, so scripts can read them but this wrapper offers no way to assign them.
        LuaScriptMgr.Push(L, GameConfig.ChannelNumber);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ProductName(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.ProductName);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_CanInputChannel(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.CanInputChannel);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Platform(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.Platform);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_dataPath(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.dataPath);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_dataPathWWW(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.dataPathWWW);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_cachePath(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameConfig.cachePath);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_MapDataPath(IntPtr L)
    {
        // Setters are invoked for an assignment such as GameConfig.MapDataPath = v, which reaches
        // the callback as (table, key, value), so the new value sits at stack index 3, not 1.
        GameConfig.MapDataPath = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_ServerDataPath(IntPtr L)
    {
        GameConfig.ServerDataPath = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_DebugMode(IntPtr L)
    {
        // Boolean fields read index 3 with GetBoolean, so the Lua value is converted to a C# bool
        // before being stored in the static field.
        GameConfig.DebugMode = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_LocalMode(IntPtr L)
    {
        GameConfig.LocalMode = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_ProjName(IntPtr L)
    {
        GameConfig.ProjName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_clientVersion(IntPtr L)
    {
        GameConfig.clientVersion = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_ChannelCode(IntPtr L)
    {
        GameConfig.ChannelCode = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_gameVersion(IntPtr L)
    {
        GameConfig.gameVersion = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_PlatformID(IntPtr L)
    {
        GameConfig.PlatformID = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_LoginMode(IntPtr L)
    {
        GameConfig.LoginMode = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_Language(IntPtr L)
    {
        GameConfig.Language = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_sdk_umeng(IntPtr L)
    {
        GameConfig.sdk_umeng = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_sdk_bugly(IntPtr L)
    {
        GameConfig.sdk_bugly = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_sdk_wx(IntPtr L)
    {
        GameConfig.sdk_wx = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_Accountlogin(IntPtr L)
    {
        GameConfig.Accountlogin = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_Weixinlogin(IntPtr L)
    {
        GameConfig.Weixinlogin = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_isMiniGame(IntPtr L)
    {
        GameConfig.isMiniGame = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_openId(IntPtr L)
    {
        GameConfig.openId = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_userId(IntPtr L)
    {
        // The Lua number arrives as a double and the cast truncates toward zero: 3.9 becomes 3 and
        // -2.5 becomes -2.
        GameConfig.userId = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_userTocken(IntPtr L)
    {
        GameConfig.userTocken = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_dispatch(IntPtr L)
    {
        GameConfig.dispatch = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_gateserver(IntPtr L)
    {
        GameConfig.gateserver = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_apiVersion(IntPtr L)
    {
        // Same truncating conversion as userId: writing 2.99 stores 2.
        GameConfig.apiVersion = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_slogon(IntPtr L)
    {
        GameConfig.slogon = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_baseUrl(IntPtr L)
    {
        GameConfig.baseUrl = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_catrack(IntPtr L)
    {
        GameConfig.catrack = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_juliangSdk_appid(IntPtr L)
    {
        GameConfig.juliangSdk_appid = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_isUseNavMesh(IntPtr L)
    {
        GameConfig.isUseNavMesh = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_isUseXiGuSDK(IntPtr L)
    {
        GameConfig.isUseXiGuSDK = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_yunyingSDKType(IntPtr L)
    {
        // Truncates like the other int setters, so a script that writes 1.5 sets the stored value
        // to 1.
        GameConfig.yunyingSDKType = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getConfig(IntPtr L)
    {
        // Method callbacks expect dot-call syntax, GameConfig.getConfig(key); a colon call would
        // push the library table as an extra first argument, giving a count of 2, which does not
        // match the expected count of 1.
        LuaScriptMgr.CheckArgsCount(L, 1);
        string key = LuaScriptMgr.GetLuaString(L, 1);
        // The key is passed to GameConfig.getConfig unchanged and its string result is pushed as
        // the single return value.
        string result = GameConfig.getConfig(key);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int setConfig(IntPtr L)
    {
        // Both key and value are required; the count is checked before either string is read, so a
        // call with only a key does not reach GameConfig.setConfig.
        LuaScriptMgr.CheckArgsCount(L, 2);
        string key = LuaScriptMgr.GetLuaString(L, 1);
        string value = LuaScriptMgr.GetLuaString(L, 2);
        // Returns 0 because nothing is pushed, so the Lua call produces no result values.
        GameConfig.setConfig(key, value);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int GetLuaPath(IntPtr L)
    {
        // Zero-argument methods still check the count, so passing any argument to GetLuaPath is
        // treated as a bad call rather than ignored.
        LuaScriptMgr.CheckArgsCount(L, 0);
        string result = GameConfig.GetLuaPath();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int loadConfig(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Runs GameConfig.loadConfig for its side effects only and pushes nothing back to the
        // script.
        GameConfig.loadConfig();
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int isApplePlatform(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // The C# bool is pushed as one Lua boolean result.
        bool result = GameConfig.isApplePlatform();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int encodeASCII(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string str = LuaScriptMgr.GetLuaString(L, 1);
        // The input string is passed to GameConfig.encodeASCII as is, and its return value is
        // pushed as the single result; decodeASCII below follows the same flow.
        string result = GameConfig.encodeASCII(str);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int decodeASCII(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string str = LuaScriptMgr.GetLuaString(L, 1);
        string result = GameConfig.decodeASCII(str);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int StrToInt(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string str = LuaScriptMgr.GetLuaString(L, 1);
        // The int result of GameConfig.StrToInt is pushed as a Lua number, so scripts receive a
        // whole-number value.
        int result = GameConfig.StrToInt(str);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int parseInt(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        string str = LuaScriptMgr.GetLuaString(L, 1);
        // The second argument is read as a boolean and forwarded unchanged as useZore, so the
        // script decides how GameConfig.parseInt treats its input.
        bool useZore = LuaScriptMgr.GetBoolean(L, 2);
        // Both arguments are required by the count check above, so a script must pass the flag
        // even when it wants false.
        int result = GameConfig.parseInt(str, useZore);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getPhoneModel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // getPhoneModel, getRawModel, getChannelCode and getRawVersion all take no arguments and
        // return one string taken directly from the matching GameConfig method.
        string result = GameConfig.getPhoneModel();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getRawModel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        string result = GameConfig.getRawModel();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getChannelCode(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        string result = GameConfig.getChannelCode();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getRawVersion(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        string result = GameConfig.getRawVersion();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int translate(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string txt = LuaScriptMgr.GetLuaString(L, 1);
        // The text is passed to GameConfig.translate and its string result is pushed back, giving
        // the script one return value.
        string result = GameConfig.translate(txt);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int getScriptText(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string key = LuaScriptMgr.GetLuaString(L, 1);
        // Reads the text stored for the given key through GameConfig.getScriptText; setScriptText
        // below writes through the matching GameConfig method with a key and value.
        string result = GameConfig.getScriptText(key);
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int setScriptText(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        string key = LuaScriptMgr.GetLuaString(L, 1);
        string value = LuaScriptMgr.GetLuaString(L, 2);
        // Like setConfig, this call pushes nothing and returns 0, so a script gets no confirmation
        // value from the write.
        GameConfig.setScriptText(key, value);
        return 0;
    }
}
