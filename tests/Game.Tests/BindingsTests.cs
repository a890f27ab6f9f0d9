// Jobs J7-J11: the wraps, SysCall's `cs` table, Lua components, LuaHelper and LuaCS, all used from
// Lua through LuaScriptMgr as the start joins it; then the rules the bindings rest on.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class BindingsTests
{
    /// <summary>
    /// Runs a chunk in the one Lua state LuaScriptMgr holds. The chunk name "=test" makes Lua
    /// report positions as "test:&lt;line&gt;:", which the error tests match.
    /// </summary>
    static object[] Run(string code)
    {
        return LuaScriptMgr.lua.DoString(code, "=test");
    }

    /// <summary>
    /// Prepends "return", so only single expressions work. Only the first result is kept;
    /// expressions that return several values go through Run instead.
    /// </summary>
    static object Eval(string expression)
    {
        return Run("return " + expression)[0];
    }

    // Calls the global Lua function `name` with C# values.
    static object[] Call(string name, params object[] args)
    {
        // The arguments reach Lua through the state's translator, so Unity objects arrive as
        // userdata and C# numbers arrive as Lua numbers. Every number that comes back is a double,
        // which is why the asserts compare against 24.0, 5.0 and so on.
        return LuaScriptMgr.lua.GetFunction(name).Call(args);
    }

    // A Lua state as LuaScriptMgr.Start makes it, without booting GameMain.
    static void StartLua(string main = "")
    {
        // Reset comes first and the main script is written before Start, so Start finds a main to
        // run. With the default empty main, only the bindings get set up.
        TestGame.Reset();
        TestGame.WriteLua("main", main);
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();
    }

    /// <summary>
    /// Fails the test unless the chunk throws LuaScriptException. It returns the whole message,
    /// traceback included, for Contains or StartsWith checks.
    /// </summary>
    static string Error(string chunk)
    {
        LuaScriptException e = Assert.Throws<LuaScriptException>(() => Run(chunk));
        return e.Message;
    }

    [Fact]
    public void J7_every_wrap_is_registered_and_its_members_work_from_lua()
    {
        StartLua();
        // Counts, by reflection, every class whose name ends in "Wrap" and that has a Register
        // method.
        int wraps = typeof(LuaBinder).Assembly.GetTypes().Count(t => t.IsClass && t.Name.EndsWith("Wrap") && t.GetMethod("Register") != null);
        // rawget looks only at a table's own fields, not its metatable. That way each registered
        // class table is counted once, and tables that merely inherit GetClassType through a base
        // are skipped.
        Run("types = {} for _, v in pairs(_G) do if type(v) == 'table' and rawget(v, 'GetClassType') then types[#types + 1] = v.GetClassType() end end");
        // Both counts are fixed at 50. A new wrap must also be registered with LuaBinder, or the
        // two asserts part ways.
        Assert.Equal(50, wraps);
        Assert.Equal(50.0, Eval("#types"));
        Assert.Contains(typeof(GameMain), ((LuaTable)Eval("types")).Values.Cast<object>());

        GUIButton button = new GameObject("button", typeof(RectTransform)).AddComponent<GUIButton>();
        ContentSizeFitter fitter = button.gameObject.AddComponent<ContentSizeFitter>();
        // Builds objects through New constructors, sets fields on a C# component and assigns an
        // enum from the plain number 2. It also adds a Lua listener and makes a C# delegate from a
        // Lua function bound to a self table.
        Run(@"function j7(button, fitter, path)
            local s = TextGenerationSettings.New()
            s.fontSize = 24
            local dir = DirectoryInfo.New(path)
            local req = UnityWebRequest.New('http://127.0.0.1/a', 'POST')
            req:SetRequestHeader('X-Test', 'yes')
            button.duration = 0.5
            button.interactable = false
            fitter.horizontalFit = 2
            got = {}
            button.onClick:AddListener(function() got.click = button.gameObject.name end)
            local toggled = LuaHelper.UnityActionIntBool({ tag = 't' }, function(self, i, b) got.toggle = self.tag .. i .. tostring(b) end)
            return s.fontSize, dir.Name, req.method, req:GetRequestHeader('X-Test'), LuaHelper.Xor(6, 3), cs.EnumValue(fitter.horizontalFit), tostring(fitter.horizontalFit), toggled
        end");
        // The data path's folder is named Assets, so DirectoryInfo.Name reads "Assets".
        object[] r = Call("j7", button, fitter, TestGame.DataPath);

        // Xor(6, 3) is 0b110 ^ 0b011 = 0b101 = 5. EnumValue gives the number 2, while tostring
        // gives the enum member name. Take(7) leaves out r[7], the delegate, which is called
        // below.
        Assert.Equal(new object[] { 24.0, "Assets", "POST", "yes", 5.0, 2.0, "PreferredSize" }, r.Take(7));
        Assert.Equal(0.5f, button.duration);
        Assert.False(button.interactable);
        Assert.Equal(ContentSizeFitter.FitMode.PreferredSize, fitter.horizontalFit);
        // Invoking from C# runs the Lua listener, which records the button's GameObject name.
        button.onClick.Invoke();
        ((UnityEngine.Events.UnityAction<int, bool>)r[7])(3, true);
        Assert.Equal(new object[] { "button", "t3true" }, Run("return got.click, got.toggle"));
        // A class wrap with no constructor still answers New, with a Lua error instead of an
        // object.
        Assert.Contains("GameMain class does not have a constructor", Error("GameMain.New()"));
    }

    [Fact]
    public void J8_cs_table_converts_tables_files_globals_and_casts_rays()
    {
        StartLua();
        Camera cam = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
        // The MainCamera tag lets code that looks up the main camera find this one.
        cam.tag = "MainCamera";
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.position = new Vector3(0, 0, 10);
        // Layer 8 is bit 1 << 8 = 256. The mask 256 hits the cube, while mask 1 (layer 0 only)
        // misses it.
        cube.layer = 8;
        Run(@"function j8(cam, cube, file)
            local arr = cs.TableToArray({ 'a', cube, 'b', 7, 'c' })
            cs.SaveStringToFile(file, 'héllo')
            cs.SetGlobalString('hero', 'Ann')
            local ht = cs.TableToHashTable({ name = 'x', level = 3 })
            local hit, info = cs.Raycast2(256, cam, { x = Screen_w / 2, y = Screen_h / 2 }, 100)
            local miss = cs.Raycast2(1, cam, { x = Screen_w / 2, y = Screen_h / 2 }, 100)
            local ptr, len, handle = cs.LoadFile('/bind.txt')
            cs.FreeGCHandle(handle)
            local n = 0 for _ in pairs(cs) do n = n + 1 end
            return n, arr.Length, table.concat(cs.PackTable('a', 1, 'b'), ','), cs.LoadFileToString(file), cs.GetGlobalString('hero'),
                ht:get_Item('level'), hit, info.collider, miss, len, type(ptr), cs.IsNull(cube), #cs.NewGUID()
        end");
        // The j8 body reads Screen_w and Screen_h when it is called, not when it is defined, so
        // setting them after the definition is enough. Both rays go through the screen centre
        // toward the cube at z = 10.
        Run("Screen_w, Screen_h = " + Screen.width + ", " + Screen.height);
        object[] r = Call("j8", cam, cube, GameConfig.cachePath + "/bind.txt");

        // 30 is the number of entries in the cs table, counted with pairs. Adding a function to cs
        // moves this number.
        Assert.Equal(new object[] { 30.0, 3.0, "a,b", "héllo", "Ann", 3.0, true }, r.Take(7));
        Assert.Same(cube.GetComponent<BoxCollider>(), r[7]);
        // 6 is the UTF-8 length of 'héllo': h, é (two bytes), l, l, o. LoadFile('/bind.txt') reads
        // from the cache path that SaveStringToFile wrote to. A GUID string is 32 hex digits plus
        // 4 hyphens, giving 36.
        Assert.Equal(new object[] { false, 6.0, "userdata", false, 36.0 }, r.Skip(8));
        // SetGlobalString writes to the same store that HCGlobal reads on the C# side.
        Assert.Equal("Ann", HCGlobal.getGlobalValue("hero"));

        cam.transform.position = new Vector3(0, 10, 0);
        // The camera is 10 units above the origin and looks straight down. Screen points taken at
        // depth 10 therefore land on the y = 0 plane, and the view is symmetric about x = 0.
        cam.transform.eulerAngles = new Vector3(90, 0, 0);
        Run("p0, p1, p2 = cs.GetScreenMapPos(0)");
        Vector3 corner = cam.ScreenToWorldPoint(new Vector3(0, 0, 10));
        // p0 is the bottom-left screen corner on that plane and p2 is its mirror in x. Precision 3
        // allows for float rounding.
        Assert.Equal(corner.x, (double)Eval("p0.x"), 3);
        Assert.Equal(0.0, (double)Eval("p0.y"), 3);
        Assert.Equal(-corner.x, (double)Eval("p2.x"), 3);
        // A list-style table fails with InvalidCastException, which reaches Lua as an error.
        Assert.Contains("InvalidCastException", Error("cs.TableToHashTable({ 1, 2 })"));
    }

    [Fact]
    public void J9_a_lua_component_runs_its_lua_class_and_receives_drops()
    {
        GameMain main = TestGame.Boot("");
        // Each lifecycle method appends to the global log, and so does the drop handler under the
        // name the component calls. select(4, ...) takes the first argument object from
        // GetLuaComponentArgs, so Awake logs the window's name.
        TestGame.WriteLua("panel", @"
            local Panel = {}
            log = {}
            function Panel:Awake() log[#log + 1] = 'Awake ' .. self.gameObject.name .. ' ' .. select(4, cs.GetLuaComponentArgs(self.csComponent)).name end
            function Panel:OnEnable() log[#log + 1] = 'OnEnable' end
            function Panel:Start() log[#log + 1] = 'Start' end
            function Panel:OnDisable() log[#log + 1] = 'OnDisable' end
            function Panel:OnDestroy() log[#log + 1] = 'OnDestroy' end
            function Panel:DragReveive(item) log[#log + 1] = 'Drop ' .. item.name .. ' from ' .. item.fromUIName .. ' to ' .. item.toUIName end
            function Panel:say(text) log[#log + 1] = 'say ' .. text end
            return Panel");
        Canvas canvas = main._uiRoot.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        // In ScreenSpaceCamera mode the UI is drawn by the UI camera, so its WorldToScreenPoint
        // gives the screen pixels the simulated mouse needs.
        canvas.worldCamera = main._uiCamera;
        GameObject window = new GameObject("Window", typeof(RectTransform), typeof(CSUIBase));
        window.transform.SetParent(main._uiRoot, false);
        GameObject panel = new GameObject("Panel", typeof(RectTransform), typeof(Image), typeof(DragReceiver));
        // The panel stays inactive while the component is added and filled in. Unity delays Awake
        // on an inactive object until it is activated, so Awake sees luaScript and argObjs already
        // set.
        panel.SetActive(false);
        panel.transform.SetParent(window.transform, false);
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        CSLuaComponent comp = panel.AddComponent<CSLuaComponent>();
        comp.luaScript = "panel";
        comp.argObjs.Add(new LuaObjArgs { name = "window", value = window });
        GameObject item = new GameObject("Item", typeof(RectTransform), typeof(Image), typeof(DragItem));
        item.transform.SetParent(window.transform, false);
        // The item sits 400 units left of the centre. The drag below has to travel from it into
        // the 200×200 panel.
        item.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 0);
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        panel.SetActive(true);
        Host.RunFrames(1);

        // argObjs are copied into dic by name when the component wakes.
        Assert.Same(window, comp.dic["window"]);
        Run("function j9(p) id = cs.GetLuaComponent(p, 'pan') cs.GetCsComponent(p, ''):callLuaFunction('say', 'hi') end");
        Call("j9", panel);
        // The id is the component's number in the Lua LuaComponents table, and Lua returns it as a
        // double.
        Assert.Equal(comp.luaComponentObject, (double)Eval("id"));
        Assert.Equal("Awake Panel Window,OnEnable,Start,say hi", Eval("table.concat(log, ',')"));
        // From a coroutine the cs functions answer on the coroutine's own stack; no component gives nil.
        Run("function j9co(p, other) return coroutine.wrap(function() return cs.GetLuaComponentInChildren(other, 'pan'), cs.GetLuaComponentInChildren(p, 'pan'), cs.GetLuaComponentArgs(LuaComponents[id].csComponent) end)() end");
        // The other object has no Lua component, so the first value is nil. The four argument
        // values are 4, 1, the first argument's name and the object itself.
        Assert.Equal(new object[] { null, comp.luaComponentObject, 4.0, 1.0, "window", window }, Call("j9co", panel, item));

        Vector2 from = main._uiCamera.WorldToScreenPoint(item.transform.position);
        Vector2 to = main._uiCamera.WorldToScreenPoint(panel.transform.position);
        // The button is held down on the item for two frames so the press registers before any
        // movement.
        Input.SetMouse(from, true);
        Host.RunFrames(2);
        for (int i = 1; i <= 4; i++)
        {
            // Four equal steps of a quarter of the distance each, one frame apart, so drag events
            // arrive over several frames.
            Input.SetMouse(from + (to - from) * (i / 4f), true);
            Host.RunFrames(1);
        }
        // Releasing over the panel plus two more frames lets the drop reach the DragReceiver and,
        // from there, the Lua DragReveive.
        Input.SetMouse(to, false);
        Host.RunFrames(2);
        Assert.Equal("Drop Item from Window to Window", Eval("log[#log]"));

        UnityEngine.Object.Destroy(panel);
        // Destroy takes effect at the end of a frame, so one frame runs before OnDisable and
        // OnDestroy appear in the log. After OnDestroy the component's LuaComponents entry is
        // gone.
        Host.RunFrames(1);
        Assert.Equal("OnDisable,OnDestroy", Eval("log[#log - 1] .. ',' .. log[#log]"));
        Assert.Equal("nil", Eval("tostring(LuaComponents[id])"));
    }

    [Fact]
    public void J10_lua_helper_calls_back_loads_requests_and_resets()
    {
        using Server server = new Server();
        // Every boot's main adds one to the global 'boots'. Setting it to "1" after this boot
        // makes the boot started by ClientReset leave exactly "2".
        GameMain main = TestGame.Boot("cs.SetGlobalString('boots', tostring((tonumber(cs.GetGlobalString('boots')) or 0) + 1))");
        HCGlobal.setGlobalValue("boots", "1");
        string url = server.Url;
        // put(k) makes a callback that stores err .. '|' .. text, so a success reads "|body" and a
        // failure reads "error|". URL is replaced textually by the quoted server address before
        // the chunk runs.
        Run(@"results = {}
            local function put(k) return function(err, text) results[k] = err .. '|' .. text end end
            LuaHelper.httpRequest('http://127.0.0.1:1/refused,' .. URL .. 'missing,' .. URL .. 'ok', put('fallback'))
            LuaHelper.httpRequest3(URL .. 'slow', put('timeout'), 0, 1)
            LuaHelper.httpRequest2(URL .. 'missing', put('missing'), 0.1)
            LuaHelper.StartCoroutine({ n = 'next' }, function(self) results.co = self.n end)
            LuaHelper.StartCoroutine2({ n = 'later' }, 0.2, function(self) results.co2 = self.n end)
            box = LuaHelper.Instantiate('UI_MessageBox', GameMain.instance._uiRoot.gameObject)
            onGo = LuaHelper.ActionGameObject({ n = 'me' }, function(self, go) results.go = self.n .. ' ' .. go.name end)".Replace("URL", "'" + url + "'"));
        ((Action<GameObject>)Eval("onGo"))(main.gameObject);
        // Waits for the three slowest results, up to 10 s: the timeout, the delayed coroutine and
        // the 404.
        TestGame.RunUntil(() => (bool)Eval("results.timeout ~= nil and results.co2 ~= nil and results.missing ~= nil"), 10);

        Assert.Equal("|served /ok", Eval("results.fallback"));
        Assert.Equal("isNetworkError|", Eval("results.timeout"));
        Assert.Equal("isHttpError|", Eval("results.missing"));
        Assert.Equal("next later me GameMain", Eval("results.co .. ' ' .. results.co2 .. ' ' .. results.go"));
        GameObject box = (GameObject)Eval("box");
        Assert.Same(main._uiRoot, box.transform.parent);
        Assert.NotNull(box.transform.Find("m_GO_Go/Panel/m_Ensure_Btn").GetComponent<GUIButton>());
        // '80ff0000' puts alpha first. 0x80 / 255 ≈ 0.502, and floor(5.02) / 10 = 0.5, while ff
        // gives r = 1. Unity's built-in UI layer is 5, and an unknown layer name gives -1.
        Assert.Equal(new object[] { 1.0, 0.5, 5.0, -1.0 }, Run("local c = LuaHelper.defineColor('80ff0000') return c.r, math.floor(c.a * 10) / 10, LuaHelper.NameToLayer('UI'), LuaHelper.NameToLayer('none')"));
        Assert.Equal(new object[] { 1.0, 0.5 }, Run("local c = LuaHelper.defineColor('#80ff0000') return c.r, math.floor(c.a * 10) / 10"));
        var options = new System.Collections.Generic.List<Dropdown.OptionData> { new Dropdown.OptionData("a"), new Dropdown.OptionData("b") };
        Run("function dropOption(list, od) LuaHelper.listOptionDataRemove(list, od) end");
        // The option is removed by reference from the C# list that was passed in.
        Call("dropOption", options, options[0]);
        Assert.Equal("b", Assert.Single(options).text);

        LuaState before = LuaScriptMgr.lua;
        Run("LuaHelper.ClientReset()");
        // ClientReset swaps in a new Lua state and boots again, so the wait watches for both a
        // different LuaScriptMgr.lua and the start screen prefab.
        TestGame.RunUntil(() => LuaScriptMgr.lua != before && main._uiRoot.Find("UI_GameStart(Clone)") != null, 5);
        Assert.Equal("2", HCGlobal.getGlobalValue("boots"));
        // Globals of the old state, such as results, are absent from the new one.
        Assert.Equal("nil", Eval("tostring(results)"));

        Directory.CreateDirectory(GameConfig.cachePath + "/junk");
        File.WriteAllText(GameConfig.cachePath + "/luaversion", "1");
        // deleteCache removes folders under the cache and the luaversion file.
        Run("LuaHelper.deleteCache()");
        Assert.False(Directory.Exists(GameConfig.cachePath + "/junk"));
        Assert.False(File.Exists(GameConfig.cachePath + "/luaversion"));
    }

    [Fact]
    public void J11_device_info_comes_from_the_device_only_on_android()
    {
        StartLua();
        string platform = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
        const string Ask = "LuaCS.cmd('deviceInfo.oaid'), LuaCS.cmd('deviceInfo.android_id'), LuaCS.cmd('deviceInfo.mac'), LuaCS.cmd('deviceInfo.imei'), LuaCS.cmd('deviceInfo')";
        // Off Android every deviceInfo query answers an empty string.
        Assert.Equal(new object[] { "", "", "", "", "" }, Run("return " + Ask));
        try
        {
            // The platform is read from this variable, so setting it makes LuaCS take the Android
            // path. The finally block puts back the earlier value for the tests that follow.
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
            object[] r = Run("return " + Ask);
            // android_id equals the last 16 of the 32 hex digits of the oaid once its hyphens are
            // removed.
            Assert.Equal(((string)r[0]).Replace("-", "").Substring(16), r[1]);
            Assert.True(Guid.TryParse((string)r[0], out _));
            Assert.Matches("^([0-9a-f]{2}:){5}[0-9a-f]{2}$", (string)r[2]);
            // imei and the bare 'deviceInfo' query stay empty even on Android.
            Assert.Equal(new object[] { "", "" }, r.Skip(3));
            // The MAC came from a call recorded on the Android device side.
            Assert.Contains("com.zenveren.common.C_DeviceInfo.mac()", AndroidDevice.Calls);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
        }
        // A non-string argument fails with a standard Lua argument error.
        Assert.Contains("bad argument #1 (string expected, got table)", Error("LuaCS.cmd({})"));
    }

    [Fact]
    public void Overloads_are_chosen_by_argument_count_and_types()
    {
        StartLua();
        // bind holds a.txt and c.log, and bind/sub holds b.txt.
        Directory.CreateDirectory(TestGame.DataPath + "/bind/sub");
        File.WriteAllText(TestGame.DataPath + "/bind/a.txt", "");
        File.WriteAllText(TestGame.DataPath + "/bind/sub/b.txt", "");
        File.WriteAllText(TestGame.DataPath + "/bind/c.log", "");
        GameObject go = new GameObject("go", typeof(RectTransform), typeof(Text));
        new GameObject("child").transform.SetParent(go.transform);
        Run("function over(dir, go, t) d, g, textType = DirectoryInfo.New(dir), go, t end");
        Call("over", TestGame.DataPath + "/bind", go, typeof(Text));

        // wraps: by count, then by type (string or Uri)
        Assert.Equal(new object[] { 2.0, 1.0, 2.0 }, Run("return d:GetFiles().Length, d:GetFiles('*.txt').Length, d:GetFiles('*.txt', 1).Length"));
        // The three constructor calls pick the string, Uri and (url, method) overloads.
        Run("a = UnityWebRequest.New('http://127.0.0.1/a') b = UnityWebRequest.New(a.uri) c = UnityWebRequest.New('http://127.0.0.1/c', 'PUT')");
        Assert.Equal(new object[] { "http://127.0.0.1/a", "http://127.0.0.1/a", "PUT" }, Run("return a.url, b.url, c.method"));
        Assert.Contains("invalid arguments to method: System.IO.DirectoryInfo.GetFiles", Error("d:GetFiles('*', 1, 2)"));

        // reflected members: by the Lua types of the arguments, instance (':') or static (here
        // UnityEngine.Object.DestroyImmediate through GameMain's base)
        Assert.Same(go.GetComponent<Text>(), Eval("g:GetComponent('Text')"));
        Assert.Same(go.GetComponent<Text>(), Eval("g:GetComponent(textType)"));
        Assert.Equal("child", Eval("g.transform:GetChild(0).name"));
        Assert.Equal("child", Eval("g.transform:Find('child').name"));
        // The count of 2 includes the object the method is called on.
        Assert.Contains("no overload of RectTransform.GetChild fits these 2 arguments", Error("g.transform:GetChild('x')"));
        // DestroyImmediate is a static member of UnityEngine.Object, reached through GameMain's
        // class table.
        Run("GameMain.DestroyImmediate(g.transform:GetChild(0).gameObject)");
        Assert.Equal(0, go.transform.childCount);
    }

    [Fact]
    public void Members_are_found_through_the_base_types_the_wraps_name()
    {
        StartLua();
        GameObject go = new GameObject("go", typeof(RectTransform));
        CSUIBase ui = go.AddComponent<CSUIBase>();
        GUIButton button = go.AddComponent<GUIButton>();
        FileInfo file = new FileInfo(TestGame.DataPath + "/StreamingAssets/config.txt");
        Run("function base(ui, button, file) u, b, f = ui, button, file end");
        Call("base", ui, button, file);

        // The metatable of a CSUIBase userdata points through '.base' to the CSLuaComponent class,
        // so members of the base are found from the derived object.
        Assert.Equal("CSLuaComponent", Eval("rawget(getmetatable(u), '.base')['.name']"));
        Run("u.luaTag = 'tagged'");
        Assert.Equal("tagged", ui.luaTag);
        // A plain table with x, y and z is accepted where a Vector3 is expected.
        Run("b.interactable = false b.transform.localPosition = { x = 3, y = 4, z = 0 }");
        Assert.False(button.interactable);
        Assert.Equal(new Vector3(3, 4, 0), go.transform.localPosition);
        Assert.Equal(new object[] { "go", "UnityEngine.UI.Selectable", true }, Run("return b.gameObject.name, rawget(getmetatable(b), '.base')['.name'], b:IsActive()"));
        Assert.Equal(new object[] { "config.txt", file.FullName, (double)file.Length }, Run("return f.Name, f.FullName, f.Length"));
        // Length has a getter only, so assigning to it is an error.
        Assert.Contains("Length does not exist or is read-only", Error("f.Length = 1"));
        Assert.Contains("Selectable.gameObject is read-only", Error("b.gameObject = b.gameObject"));
    }

    [Fact]
    public void Nil_and_destroyed_objects_read_as_nil_and_fail_when_used()
    {
        StartLua();
        GameObject go = new GameObject("go", typeof(RectTransform));
        GUIButton button = go.AddComponent<GUIButton>();
        Run("function keep(button, go) b, g = button, go end");
        Call("keep", button, go);
        // Lua still holds userdata for both objects after the destroy.
        UnityEngine.Object.DestroyImmediate(go);

        // userdata held before the destroy: IsNull says so, using them is an error
        Assert.Equal(new object[] { true, true, true, false }, Run("return cs.IsNull(b), cs.IsNull(g), cs.IsNull(nil), b == nil"));
        // Reading a field of a destroyed component reads as nil and fails on the index. Calling a
        // method or reading a property fails with the destroyed-object message.
        Assert.Contains("attempt to index duration on a nil value", Error("return b.duration"));
        Assert.Contains("the GUIButton object has been destroyed", Error("b:OnSubmit(nil)"));
        Assert.Contains("the GameObject object has been destroyed", Error("g:SetActive(true)"));
        Assert.Contains("the GameObject object has been destroyed", Error("return g.name"));
        // pushed after the destroy: nil
        Call("keep", button, go);
        Assert.Equal(new object[] { true, true }, Run("return b == nil, g == nil"));
        // No GameMain was booted in this test, so instance is nil.
        Assert.Null(Eval("GameMain.instance"));
    }

    [Fact]
    public void Errors_in_wraps_and_callbacks_reach_the_other_side()
    {
        StartLua();
        // luaL_error in a wrap is a Lua error at the caller's line that pcall catches
        Assert.Equal("test:1: bad argument #1 (number expected, got string)", Error("LuaHelper.Xor('a', 1)").Split('\n')[0]);
        // Under pcall the message comes back without the position prefix that a direct error gets.
        Assert.Equal(new object[] { false, "bad argument #1 (number expected, got string)" }, Run("return pcall(LuaHelper.Xor, 'a', 1)"));
        Assert.StartsWith("no overload for method takes '1' arguments", (string)Run("return pcall(LuaHelper.Xor, 1)")[1]);
        // a C# exception thrown inside a wrap
        Assert.Contains("FormatException", (string)Run("return pcall(LuaHelper.defineColor, '#x')")[1]);
        // a wrong value for a field, a read-only field
        Assert.Contains("boolean expected, got string", Error("GameConfig.DebugMode = 'yes'"));
        Assert.Contains("cachePath does not exist or is read-only", Error("GameConfig.cachePath = 'x'"));
        // a Lua error inside a Lua function that C# calls through a delegate
        Action<bool> act = (Action<bool>)Eval("LuaHelper.ActionBool({}, function(self, v) error('from lua ' .. tostring(v)) end)");
        LuaScriptException e = Assert.Throws<LuaScriptException>(() => act(true));
        Assert.Contains("from lua true", e.Message);
        Assert.Contains("stack traceback", e.Message);
    }

    [Fact]
    public void Lua_keeps_objects_alive_until_it_collects_them()
    {
        StartLua();
        // The object is made in Hold, so no local in this method keeps it reachable once Lua lets
        // go of it.
        WeakReference weak = Hold();
        ObjectTranslator translator = LuaScriptMgr.lua.translator;
        // The translator keeps one entry for each C# object that Lua holds.
        int held = translator.objects.Count;
        // Two full cycles are run, because Lua frees userdata that have a finalizer only in the
        // cycle after the finalizer runs.
        Run("held = nil collectgarbage() collectgarbage()");
        // Lua's collection removes exactly the one entry for the ArrayList.
        Assert.Equal(held - 1, translator.objects.Count);
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.False(weak.IsAlive);
    }

    static WeakReference Hold()
    {
        object o = new ArrayList { 1 };
        Run("function keep(o) held = o end");
        Call("keep", o);
        Run("collectgarbage()");
        GC.Collect();
        // Lua's collection and the .NET GC both ran, yet the object stays alive because the global
        // 'held' refers to it.
        Assert.Equal(1.0, Eval("held.Count"));
        return new WeakReference(o);
    }

    // Answers /ok and others with "served <path>", /missing with 404, /slow after 3 s.
    sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public Server()
        {
            // Binding to port 0 lets the OS pick a free port. The probe is then stopped so
            // HttpListener can take the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread does not keep the test process alive after the tests end.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try
                {
                    c = listener.GetContext();
                }
                catch (Exception)
                {
                    // GetContext throws once Dispose closes the listener, which ends this thread.
                    return;
                }
                // Each request runs on a pool thread, so a sleeping /slow request does not hold up
                // the others.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    string path = c.Request.Url.AbsolutePath;
                    if (path == "/slow")
                        Thread.Sleep(3000);
                    byte[] body = System.Text.Encoding.UTF8.GetBytes("served " + path);
                    try
                    {
                        // The status is set before the body is written, since it goes out with the
                        // headers.
                        c.Response.StatusCode = path == "/missing" ? 404 : 200;
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                    catch (Exception)
                    {
                        // the client gave up (timeout) or the server was closed
                    }
                });
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
