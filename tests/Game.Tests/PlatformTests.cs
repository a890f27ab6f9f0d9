// Jobs J24-J26 and J11's device side: the SDK bridge (SDKMgr with WeChat OAuth against a sign-in
// stand-in on this machine), the ad/analytics/web-view agents, device memory, album and screenshots,
// all answered by the Android device stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using com.zenveren.common;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the device-facing code. Lua, SDKMgr, the agents and the album run against
/// AndroidDevice, which records each Java call as text in AndroidDevice.Calls, and against small
/// HTTP servers on the loopback address. GameConfig, LuaScriptMgr and the agents keep static state,
/// so every test starts from TestGame.Reset or StartOnAndroid, and it restores any environment
/// variable or file it changes.
/// </summary>
public class PlatformTests
{
    /// <summary>
    /// The Lua prelude. LuaSendEvent stores each event as a table {id, args...} in the global
    /// events, so a test can read the latest one as events[#events].
    /// </summary>
    const string EntryLua = @"
events = {}
function LuaSendEvent(id, ...) events[#events + 1] = { id, ... } end
";

    static object Lua(string expression)
    {
        // Prepending "return " makes the expression's value the first result. Lua numbers come
        // back as double, which is why the assertions compare against values like 3.0 or cast to
        // double.
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    // Lua without booting GameMain; GameConfig's paths are read on the desktop platform first.
    static void StartLua(string code)
    {
        // Reset comes first so the main script is written into a clean game folder. create must
        // run before Start, which loads the script.
        TestGame.Reset();
        TestGame.WriteLua("main", EntryLua + code);
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();
    }

    // The scene object that com.sdk.API answers through UnitySendMessage.
    // The scene's SDKMgr picked its SDK in Awake on the desktop; the device's one wakes on Android.
    static SDKMgr SceneSdkMgr()
    {
        // Destroying the scene's SDKMgr first ensures Find sees only one. The new component then
        // runs Awake under the platform that is current now.
        GameObject go = GameObject.Find("SDKMgr");
        if (go != null)
            UnityEngine.Object.DestroyImmediate(go);
        return new GameObject("SDKMgr", typeof(SDKMgr)).GetComponent<SDKMgr>();
    }

    static List<string> CaptureLogs()
    {
        var logs = new List<string>();
        // Messages are kept as "Type: message" so assertions can match prefixes such as "Error:"
        // or "Exception". Only messages logged after this call are collected.
        Application.logMessageReceived += (condition, stack, type) => logs.Add(type + ": " + condition);
        return logs;
    }

    // Device calls reach the device only on Android. GameConfig keeps the paths it reads first, so
    // they are read on the desktop platform that the other tests use. The agents keep the instance
    // they registered with the device: a run on the device starts without one.
    static void OnAndroid(Action action)
    {
        // Reading cachePath makes GameConfig read and keep its paths now, while the platform is
        // still the desktop one.
        _ = GameConfig.cachePath;
        // Clearing each agent's private static instance makes the next GetInstance build a new
        // agent. That agent then registers with the device during this run.
        foreach (Type t in new[] { typeof(C_PhotoAlbumActivity), typeof(com.zenveren.xiguSDKAgent), typeof(com.zenveren.Zenveren_WebViewAgent) })
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        WithEnv("UNITY_PLATFORM", "Android", action);
    }

    // The start on Android: the test's Assets packed into the APK as the start packs them, GameConfig's
    // paths read anew on the device, GameMain booted through the start's scene with the given Lua.
    internal static void StartOnAndroid(string lua, Action action)
    {
        // The APK is built from the current test data, so edits made to StreamingAssets before
        // this call are packed. UNITY_DATA_PATH is set inside OnAndroid, so the two variables are
        // restored in reverse order.
        string apk = Program.PackApk(TestGame.DataPath);
        OnAndroid(() => WithEnv("UNITY_DATA_PATH", apk, () =>
        {
            // Clearing the cached paths makes the boot read them under Android. This is why the
            // assertion that dataPath equals the APK can hold.
            ReadPathsAnew();
            try
            {
                TestGame.Boot(EntryLua + lua);
                Assert.Equal(apk, GameConfig.dataPath);
                action();
            }
            finally
            {
                // This runs before the variables are restored. The next read of the paths then
                // happens under the desktop settings that later tests expect.
                ReadPathsAnew();
            }
        }));
    }

    static void ReadPathsAnew()
    {
        // A misspelt field name makes GetField return null, and SetValue then throws
        // NullReferenceException.
        foreach (string name in new[] { "_luapath", "_dataPath", "_dataPathWWW", "_cachePath" })
            typeof(GameConfig).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // With inited false, GameConfig runs its initialisation again on the next access.
        typeof(GameConfig).GetField("inited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    static void WithEnv(string name, string value, Action action)
    {
        // old is null when the variable was unset. Setting null afterwards removes the variable,
        // so the environment goes back to how it was.
        string old = Environment.GetEnvironmentVariable(name);
        Environment.SetEnvironmentVariable(name, value);
        try
        {
            action();
        }
        finally
        {
            Environment.SetEnvironmentVariable(name, old);
        }
    }

    // Serves answers on 127.0.0.1 by path; keeps the requested paths and queries.
    sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Func<string, (int, string)> answer;
        public readonly List<string> Requests = new List<string>();
        public readonly int Port;

        public Server(Func<string, (int, string)> answer)
        {
            this.answer = answer;
            // Binding to port 0 lets the OS choose a free port. The probe is then released so
            // HttpListener can listen on that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            // The thread is a background thread, so it does not keep the test process alive after
            // the tests finish.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until a request arrives, so requests are answered one at a
                    // time in arrival order.
                    HttpListenerContext c = listener.GetContext();
                    // The recorded entry keeps the query, but answer only sees AbsolutePath. For
                    // example, "/sns/auth?access_token=tok-1&openid=open-1" is recorded, and it is
                    // routed as "/sns/auth".
                    string request = c.Request.Url.PathAndQuery;
                    // The lock is needed because this thread appends while the test thread reads
                    // Seen.
                    lock (Requests)
                        Requests.Add(request);
                    (int code, string body) = answer(c.Request.Url.AbsolutePath);
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    c.Response.StatusCode = code;
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
            }
        }

        public string[] Seen
        {
            // A copy is returned so callers can enumerate it while the server keeps appending.
            get { lock (Requests) return Requests.ToArray(); }
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContext throw, and the catch above ends
            // Serve quietly.
            listener.Close();
        }
    }

    // WeChat's sign-in service: the token check answers authCheck ("0" valid, else expired).
    static Server SignIn(int authCheck)
    {
        // Only the three OAuth paths answer; any other path gets 404. With authCheck 42001, the
        // auth check reports an expired token, and the client is expected to fetch tok-2 through
        // the refresh route.
        return new Server(path => path switch
        {
            "/sns/oauth2/access_token" => (200, "{\"access_token\":\"tok-1\",\"expires_in\":7200,\"refresh_token\":\"ref-1\",\"openid\":\"open-1\",\"scope\":\"snsapi_userinfo\"}"),
            "/sns/auth" => (200, "{\"errcode\":" + authCheck + ",\"errmsg\":\"" + (authCheck == 0 ? "ok" : "access_token expired") + "\"}"),
            "/sns/oauth2/refresh_token" => (200, "{\"access_token\":\"tok-2\",\"expires_in\":7200,\"refresh_token\":\"ref-2\",\"openid\":\"open-1\"}"),
            _ => (404, "")
        });
    }

    static string WeChatMap(Server s)
    {
        // UNITY_HOST_MAP takes "host=base URL". Here it sends requests for the WeChat API host to
        // this server's port.
        return "api.weixin.qq.com=http://127.0.0.1:" + s.Port;
    }

    [Fact]
    public void J24_sdk_signs_in_through_oauth_pays_unpaid_and_its_callbacks_reach_lua()
    {
        using Server signIn = SignIn(0);
        WithEnv("UNITY_HOST_MAP", WeChatMap(signIn), () =>
        {
            // DoStart boots the game with its scene, and SdkOnTheDevice then checks the calls and
            // the login that the SDK made on the device.
            StartOnAndroid("GameMain.DoStart()", () => SdkOnTheDevice(signIn));
        });

        // sdk_umeng=0 in config.txt, read by GameMain's Awake before the scene's SDKMgr wakes: no SDK.
        string config = Path.Combine(TestGame.DataPath, "StreamingAssets", "config.txt");
        string text = File.ReadAllText(config);
        // The change is written into the test data before StartOnAndroid packs its APK, so the
        // device reads sdk_umeng=0.
        File.WriteAllText(config, text.Replace("sdk_umeng=1", "sdk_umeng=0"));
        try
        {
            StartOnAndroid("", () => Assert.DoesNotContain(AndroidDevice.Calls, c => c.StartsWith("com.sdk.API.")));
        }
        finally
        {
            File.WriteAllText(config, text);
            // GameConfig keeps the flag it read in a static field. Restoring the file alone would
            // leave it false for later tests.
            GameConfig.sdk_umeng = true;
        }
    }

    static void SdkOnTheDevice(Server signIn)
    {
        List<string> logs = CaptureLogs();
        SDKMgr sdk = SDKMgr.Instance;
        // The scene's SDKMgr woke on the device and asked for the version.
        Assert.Equal(new[] { "com.sdk.API.SetCallback(SDKForAndroid+UnityCallback)", "com.sdk.API.GetVersion()" }, AndroidDevice.Calls.Where(c => c.StartsWith("com.sdk.API.")).Take(2));
        // Clearing the log means the ordered assertion below sees only the calls made from the Lua
        // script.
        AndroidDevice.Calls.Clear();
        // Blanking these fields lets RunUntil wait for a new token, and it shows that
        // clientVersion is refilled by the GetVersion answer.
        GameConfig.clientVersion = GameConfig.userTocken = GameConfig.openId = "";

        // The Lua callback joins its type, name and first two values. The QG order's unpaid answer
        // therefore becomes the string "3 pay -1 order-7".
        LuaScriptMgr.lua.DoString(@"
            messages = {}
            local sdk = SDKMgr.Instance
            sdk:S_SetCallback(function(t, name, m1, m2, m3) messages[#messages + 1] = t .. ' ' .. name .. ' ' .. m1 .. ' ' .. m2 end)
            sdk:Login()
            sdk:QGRoleInfo('r1', '12', 'Hero', 'S1', '3')
            sdk:CreteRoleFinish('r1')
            sdk:QGOrderInfo('60 gems', 'order-7', 'x', 6, 'http://pay.example/cb', 'g60')
            sdk:Pay('prepay-1', 'nonce', 'sign')
            sdk:ZhiFuBaoPay('alipay-order')
            sdk:IosPay('charge-1', 2)
            sdk:OnProfileSignIn('wx', 'u1')
            sdk:UmengPay(6, 60)
            sdk:UMEventReport('level_up', '12')
            sdk:OnProfileSignOff()
            sdk:GetVersion()
            sdk:LogOut()", "=test");
        // Waits until the OAuth chain stores a token, giving up after the limit of 10.
        TestGame.RunUntil(() => GameConfig.userTocken != "", 10);

        Assert.Equal("1.0.0", Lua("GameConfig.clientVersion"));
        Assert.Equal("tok-1", Lua("GameConfig.userTocken"));
        Assert.Equal("open-1", Lua("GameConfig.openId"));
        // The first request trades the login code for a token. The device makes up that code as 32
        // hex characters.
        Assert.Matches("^/sns/oauth2/access_token\\?appid=YOUR_APP_ID&secret=YOUR_APP_SECRET&code=[0-9a-f]{32}&grant_type=authorization_code$", signIn.Seen[0]);
        // With errcode 0 the token is accepted after one check, so no refresh request follows.
        Assert.Equal(new[] { "/sns/auth?access_token=tok-1&openid=open-1" }, signIn.Seen.Skip(1));
        // Every pay answers unpaid: the channel order through the callback, WeChat/Alipay by PayCallBack.
        Assert.Equal("3 pay -1 order-7", Lua("table.concat(messages, '|')"));
        // The two logged unpaid answers come from Pay and ZhiFuBaoPay.
        Assert.Equal(2, logs.Count(l => l.EndsWith("PayCallBack PAY code = -1")));
        // IosPay makes no device call on Android, so it appears neither here nor in the list
        // below.
        Assert.DoesNotContain(AndroidDevice.Calls, c => c.Contains("charge-1"));
        Assert.Equal(new[]
        {
            "com.sdk.API.Login()",
            "com.sdk.API.SaveQGRoleInfo(r1, 12, Hero, S1, 3)", "com.sdk.API.CreteRoleFinish(r1)",
            "com.sdk.API.SaveQGOrderInfo(60 gems, order-7, x, 6, http://pay.example/cb, g60)",
            "com.sdk.API.Pay(prepay-1, nonce, sign)", "com.sdk.API.ZhiFuBaoPay(alipay-order)",
            "com.sdk.API.OnProfileSignIn(wx, u1)", "com.sdk.API.UmengPay(6, 60)", "com.sdk.API.UMEventReport(level_up, 12)",
            "com.sdk.API.OnProfileSignOff()", "com.sdk.API.GetVersion()", "com.sdk.API.LogOut()",
        }, AndroidDevice.Calls.Where(c => c.StartsWith("com.sdk.API.")));

        // A notched device reports its notch; turning the screen then reaches Lua.
        sdk.gameObject.SendMessage("NotchCallBack", "true|88");
        // The notch reported just before this makes the orientation change send an event to Lua.
        // The frames run afterwards deliver it.
        Screen.orientation = ScreenOrientation.Portrait;
        Host.RunFrames(2);
        Assert.Equal((double)EventCode.EVENT_SCREENORIENTATION_CHANGED, Lua("events[#events][1]"));
        Assert.Equal((double)ScreenOrientation.Portrait, Lua("events[#events][2]"));
        Assert.DoesNotContain(logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    [Fact]
    public void OAuth_refreshes_an_expired_token_and_stops_when_a_request_fails()
    {
        TestGame.Reset();
        // No Lua is started here. The OAuth chain is driven through the SDKMgr component alone.
        SDKMgr sdk = SceneSdkMgr();
        using Server signIn = SignIn(42001);
        WithEnv("UNITY_HOST_MAP", WeChatMap(signIn), () =>
        {
            GameConfig.userTocken = GameConfig.openId = "";
            // StartLogin is called by message, as the device would call it, with the code the
            // device reported.
            sdk.gameObject.SendMessage("StartLogin", "code-x");
            TestGame.RunUntil(() => GameConfig.userTocken != "", 10);

            // tok-2 can only come from the refresh answer. The auth check rejected tok-1 with
            // errcode 42001.
            Assert.Equal("tok-2", GameConfig.userTocken);
            Assert.Equal("open-1", GameConfig.openId);
            // The refresh request reuses ref-1 from the first answer and sends no secret.
            Assert.Equal(new[]
            {
                "/sns/oauth2/access_token?appid=YOUR_APP_ID&secret=YOUR_APP_SECRET&code=code-x&grant_type=authorization_code",
                "/sns/auth?access_token=tok-1&openid=open-1",
                "/sns/oauth2/refresh_token?appid=YOUR_APP_ID&grant_type=refresh_token&refresh_token=ref-1",
            }, signIn.Seen);
        });

        using Server down = new Server(path => (500, "busy"));
        WithEnv("UNITY_HOST_MAP", WeChatMap(down), () =>
        {
            GameConfig.userTocken = "";
            sdk.StartLogin("code-y");
            TestGame.RunUntil(() => down.Seen.Length == 1, 10);
            // The extra frames give the chain time to send more requests. The next two assertions
            // show that it stopped after the failure.
            Host.RunFrames(5);
            Assert.Equal("", GameConfig.userTocken);
            Assert.Single(down.Seen);
        });
    }

    [Fact]
    public void Device_callbacks_are_parsed_into_state_and_lua_events()
    {
        StartLua("");
        SDKMgr sdk = SceneSdkMgr();
        GameObject go = sdk.gameObject;

        // The answer is split on '|' into the token and then the open id.
        go.SendMessage("LoginSuccessCallBack", "tok-9|open-9");
        Assert.Equal("tok-9", GameConfig.userTocken);
        Assert.Equal("open-9", GameConfig.openId);

        // The flag and the width are parsed from "true|64.5". The width becomes the float 64.5.
        go.SendMessage("NotchCallBack", "true|64.5");
        Assert.True(sdk.isLiuhaiDevice);
        Assert.Equal(64.5f, sdk.liuhaiWidth);
        // While the device is notched, this change adds one orientation event.
        // ScreenOrientation.LandscapeRight is 4, which gives the event "-201 4".
        Screen.orientation = ScreenOrientation.LandscapeRight;
        Host.RunFrames(3);
        go.SendMessage("NotchCallBack", "false");
        Assert.False(sdk.isLiuhaiDevice);
        // After "false" the change to Portrait adds no event; the expected string has only one
        // orientation event.
        Screen.orientation = ScreenOrientation.Portrait;
        Host.RunFrames(2);

        // The first '_' field, -2, becomes the event's value. The empty answer gives an event with
        // no value.
        go.SendMessage("IosPayCallback", "-2_0_0");
        go.SendMessage("IosPayCallback", "");
        // One orientation event while notched; the pay code, then the empty answer without one.
        Assert.Equal("-201 4|-203 -2|-203", Lua(@"(function()
            local t = {}
            for _, e in ipairs(events) do
                local s = {}
                for i, v in ipairs(e) do s[i] = string.format('%d', v) end
                t[#t + 1] = table.concat(s, ' ')
            end
            return table.concat(t, '|') end)()"));
    }

    [Fact]
    public void Permission_results_run_their_callbacks_and_the_album_waits_for_storage_permission()
    {
        TestGame.Reset();
        List<string> logs = CaptureLogs();
        SDKMgr sdk = SceneSdkMgr();
        int granted = 0;
        // Callbacks are keyed by the request code that the device reports back.
        sdk.onRequestPermissionsResultCallbackDic[7] = () => granted++;
        // " 7 " is trimmed, parsed and matched, so its callback runs once. "9" has no callback and
        // "x" does not parse; each of the two logs one error.
        sdk.gameObject.SendMessage("onRequestPermissionsResult", " 7 ");
        sdk.gameObject.SendMessage("onRequestPermissionsResult", "9");
        sdk.gameObject.SendMessage("onRequestPermissionsResult", "x");
        Assert.Equal(1, granted);
        Assert.Equal(2, logs.Count(l => l.StartsWith("Error: 获取权限")));

        // The user denies storage: nothing is saved; the next save asks again and saves once granted.
        OnAndroid(() =>
        {
            AndroidDevice.StoragePermission = false;
            // The album folder is emptied so that any file seen later was saved by this test.
            string album = C_PhotoAlbumActivity.GetInstamce().S_getAlbumStorageDir();
            foreach (string f in Directory.GetFiles(album))
                File.Delete(f);
            // One frame lets the device answer the permission request that the album made on
            // creation.
            Host.RunFrames(1);
            Assert.False(C_PhotoAlbumActivity.isPermit);
            ScreenCaptureToPhoto.S_SavePic(new Texture2D(8, 4), "denied");
            Host.RunFrames(1);
            Assert.Empty(Directory.GetFiles(album));

            // The device answers in the next frame, not inside the Java call.
            AndroidDevice.StoragePermission = true;
            // This save asks for permission again. The file is written only after the grant
            // arrives in the next frame.
            ScreenCaptureToPhoto.S_SavePic(new Texture2D(8, 4), "granted");
            Assert.Empty(Directory.GetFiles(album));
            Host.RunFrames(1);
            Assert.True(C_PhotoAlbumActivity.isPermit);
            string saved = Assert.Single(Directory.GetFiles(album));
            Assert.StartsWith("granted_", Path.GetFileName(saved));
            // Once the file is saved, its path is passed to the device's refresh call.
            Assert.Contains("com.zenveren.common.PhotoAlbum.C_PhotoTools.S_refreshImagePath(" + saved + ")", AndroidDevice.Calls);
        });
    }

    [Fact]
    public void J25_agents_forward_to_the_device_and_its_answers_reach_lua()
    {
        using Server page = new Server(path => path == "/notice.html" ? (200, "<html>notice</html>") : (404, ""));
        string lua = @"
            function run(area)
            answers = {}
            local function keep(t, a, b, c, d) answers[#answers + 1] = t .. ' ' .. a .. ' ' .. b .. ' ' .. c end
            local baidu = C_BaiDuSDKAgent.GetInstance()
            baidu:Init()
            baidu:SendLogin('u1')
            baidu:SendUpLevel(12)
            C_GuangDianTongSDKAgent.GetInstance():SendPay('order-1', 'gems', 'wx', 6)
            local juliang = C_JuLiangSDKAgent.GetInstance()
            juliang:S_Init('app-9', 'ch1')
            juliang:S_CustomEvent('shop', { 'item', 'count' }, { 'gem', '3' })
            xigu = xiguSDKAgent.GetInstance()
            xigu:S_SetCallback(keep)
            xigu:S_login()
            xigu:S_AndroidPay('p1', 'gems', 600, 'order-2', 's1', 'S1', 'r1', 'Hero', '12', '')
            web = Zenveren_WebViewAgent.GetInstance()
            web:S_SetCallback(keep)
            web:S_OpenUrl('http://127.0.0.1:" + page.Port + @"/notice.html', area)
            appid = juliang.o_appid
            end";
        StartOnAndroid(lua, () =>
        {
            // The Rect becomes the area argument of S_OpenUrl.
            LuaScriptMgr.lua.GetFunction("run").Call(new Rect(0, 0, 640, 360));
            // Waits for three answers: the login, the pay and the page load.
            TestGame.RunUntil(() => Lua("#answers").Equals(3.0), 10);
        });

        // o_appid keeps the appid passed to S_Init.
        Assert.Equal("app-9", Lua("appid"));
        Assert.Matches("^1 login [0-9a-f]{32} [0-9a-f]{32}$", (string)Lua("answers[1]"));
        Assert.Equal("3 pay -1 order-2", Lua("answers[2]"));
        // The answer holds the URL and status 200, with an empty fourth value.
        Assert.Equal("1 http://127.0.0.1:" + page.Port + "/notice.html 200 ", Lua("answers[3]"));
        Assert.Equal(new[] { "/notice.html" }, page.Seen);
        // Calls from the callback agents are left out; only the forwarding agents are checked, in
        // call order. Lua tables reach the device joined with '|'.
        Assert.Equal(new[]
        {
            "com.zenveren.C_BaiDuSDKAgent.Init()", "com.zenveren.C_BaiDuSDKAgent.SendLogin(u1)", "com.zenveren.C_BaiDuSDKAgent.SendUpLevel(12)",
            "com.zenveren.C_GuangDianTongSDKAgent.SendPay(order-1, gems, wx, 6)",
            "com.zenveren.C_JuLiangSDKAgent.S_Init(app-9, ch1)", "com.zenveren.C_JuLiangSDKAgent.S_CustomEvent(shop, item|count, gem|3)",
        }, AndroidDevice.Calls.Where(c => c.Contains("Agent.") && !c.Contains("xigu") && !c.Contains("WebView")));
    }

    [Fact]
    public void J26_memory_device_ids_screenshots_and_album_answer_from_the_device()
    {
        const string lua = @"
            function run()
            info = Zenveren_Memory.S_GetMemoryInfo()
            total = Zenveren_Memory.getSystemTotalMemory()
            process = Zenveren_Memory.getCurrentProcessMemory()
            ids = LuaCS.cmd('deviceInfo.oaid') .. ' ' .. LuaCS.cmd('deviceInfo android_id') .. ' ' .. LuaCS.cmd('deviceInfo.mac') .. ' [' .. LuaCS.cmd('deviceInfo.imei') .. ']'
            ScreenCaptureToPhoto.S_ScreenCaptureToPhoto()
            end";
        // The files present before the test are recorded so that the new screenshots can be told
        // apart.
        string mine = Application.persistentDataPath;
        Directory.CreateDirectory(mine);
        string[] before = Directory.GetFiles(mine);
        string album = null;
        StartOnAndroid(lua, () =>
        {
            Assert.Equal(mine, Application.persistentDataPath);
            album = C_PhotoAlbumActivity.GetInstamce().S_getAlbumStorageDir();
            // The album can only be found on the device, so its existing files are added to the
            // list there.
            before = before.Concat(Directory.GetFiles(album)).ToArray();
            LuaScriptMgr.lua.GetFunction("run").Call();
            // The album picker opens on the device.
            C_PhotoAlbumActivity.GetInstamce().S_OpenPhotoAlbum(path => { });
        });
        Assert.Matches("^total:[1-9][0-9]*MB,avail:[0-9]+MB,process:[1-9][0-9]*MB$", (string)Lua("info"));
        Assert.InRange((double)Lua("total"), 1, 1e7);
        Assert.InRange((double)Lua("process"), 1, (double)Lua("total"));
        // The ids are the OAID, the Android id and the MAC address. The IMEI comes back empty,
        // hence "[]".
        Assert.Matches("^[0-9a-f-]{36} [0-9a-f]{16} ([0-9a-f]{2}:){5}[0-9a-f]{2} \\[\\]$", (string)Lua("ids"));
        Assert.Contains("com.zenveren.common.PhotoAlbum.C_PhotoAlbumActivity.S_Open()", AndroidDevice.Calls);

        // Screenshots: to the album on Android, to the game's folder on the desktop, read back.
        LuaScriptMgr.lua.DoString("ScreenCaptureToPhoto.S_ScreenCaptureToPhoto()", "=test");
        string inAlbum = Assert.Single(Directory.GetFiles(album).Except(before));
        string inGame = Assert.Single(Directory.GetFiles(mine).Except(before));
        Assert.StartsWith("Game_账号截图_", Path.GetFileName(inAlbum));
        Assert.StartsWith("Game_账号截图_", Path.GetFileName(inGame));
        LuaScriptMgr.lua.DoString("pic = ScreenCaptureToPhoto.GetPicture('" + inAlbum + "')", "=test");
        // The picture is read back at the screen's size.
        Assert.Equal("1280 720", Lua("pic.width .. ' ' .. pic.height"));

        // C_SaveScreenImage saves a screenshot on a click.
        new GameObject("Saver", typeof(C_SaveScreenImage));
        string images = Path.Combine(mine, "image");
        // Files already in the folder are counted, so the check below expects exactly one more.
        int had = Directory.Exists(images) ? Directory.GetFiles(images).Length : 0;
        // One frame lets the new component start before the mouse is pressed.
        Host.RunFrames(1);
        Input.SetMouse(new Vector3(10, 10, 0), true);
        Host.RunFrames(2);
        Input.SetMouse(new Vector3(10, 10, 0), false);
        Host.RunFrames(2);
        // The click saves exactly one new ss_*.jpg in the image folder.
        Assert.Equal(had + 1, Directory.GetFiles(images, "ss_*.jpg").Length);
    }
}
