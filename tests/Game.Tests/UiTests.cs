// Jobs J27-J29: the UI controls, inline text, system tips and UI helpers, driven by pointer
// events that the EventSystem reads from the scripted Input. Test views are written by the tests
// into the per-run Assets copy (Resources/UiTests/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GallaVan;
using UI00;
using UI02;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    // An overlay canvas (screen point = world x, y) with an EventSystem.
    static Transform Canvas()
    {
        // Tests on this canvas set cam to null, so At maps world positions straight to screen
        // points.
        new GameObject("EventSystem", typeof(EventSystem));
        return new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
    }

    // Writes the view text as Resources/UiTests/<name>.prefab.
    static string WriteView(string name, string text)
    {
        // Returns the Resources-relative path without extension, the form that Resources.Load and
        // GameMain.LoadView take. Writing the same name again overwrites the file.
        string dir = Path.Combine(TestGame.DataPath, "Resources", "UiTests");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, name + ".prefab"), text);
        return "UiTests/" + name;
    }

    static Transform View(string name, string text, Transform parent)
    {
        // Returns the instantiated copy's transform, so the tests' Find paths start below the
        // view's root node.
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(WriteView(name, text)), parent).transform;
    }

    // Boots the game with a Lua entry that logs; the UI root draws through the UI camera, as
    // DragItem and DragReceiver expect (they map screen points with GameMain.uiCamera).
    static GameMain Boot(string lua)
    {
        // log = {} is put first so every Lua hook in these tests can append to log without
        // creating it.
        GameMain main = TestGame.Boot("log = {}\n" + lua);
        Canvas root = main._uiRoot.GetComponent<Canvas>();
        // cam is shared with At, so from here on every screen point in the test is computed
        // through the UI camera.
        root.renderMode = RenderMode.ScreenSpaceCamera;
        root.worldCamera = cam = main._uiCamera;
        Host.RunFrames(1);
        return main;
    }

    // Lua without the game: the wraps, and a main that keeps a log.
    static void StartLua()
    {
        // Reset leaves Instance null, so create must run before Start is called on the Instance.
        TestGame.WriteLua("main", "log = {}");
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();
    }

    static string[] Log()
    {
        // An empty log yields one empty string rather than an empty array.
        return ((string)Lua("table.concat(log, '|')")).Split('|');
    }

    /// <summary>
    /// The camera that At maps through. It is null for the overlay-canvas tests and the UI camera
    /// after Boot; because it is static, each test sets it before pointing.
    /// </summary>
    static Camera cam;

    static Vector2 At(Transform t)
    {
        // With a null camera, WorldToScreenPoint returns the world x and y unchanged, which
        // matches the overlay canvas.
        return RectTransformUtility.WorldToScreenPoint(cam, t.position);
    }

    static void Pointer(Vector2 p, bool down)
    {
        // Each call is one frame, so the EventSystem sees each new mouse position and button state
        // once.
        Input.SetMouse(p, down);
        Host.RunFrames(1);
    }

    static void Click(Transform t)
    {
        // A click is a press frame and then a release frame at the same point.
        Pointer(At(t), true);
        Pointer(At(t), false);
    }

    // Press on from, move to to in steps, release there.
    static void Drag(Vector2 from, Vector2 to)
    {
        // Four held moves at quarter steps follow, then the release. For example, from (0,0) to
        // (100,0) the moves go to 25, 50, 75 and 100, and the release frame repeats 100.
        Pointer(from, true);
        for (int i = 1; i <= 4; i++)
            Pointer(from + (to - from) * (i / 4f), true);
        Pointer(to, false);
    }

    static void Wait(float seconds, Vector2 p, bool down)
    {
        // Measures unscaled time and repeats the pointer state every frame, so a held press keeps
        // counting toward a long press while the clock runs.
        float end = Time.unscaledTime + seconds;
        while (Time.unscaledTime < end)
            Pointer(p, down);
    }

    /// <summary>
    /// Buy carries the timings the next test checks: 0.2 for the long press and 0.25 for the
    /// double-click window. The three buttons sit 200 apart on x.
    /// </summary>
    const string ButtonsView = @"
Buttons : RectTransform
  Buy : RectTransform{anchoredPosition=-200,0} Image GUIButton{duration=0.2;IsNeedDoubleCkick=true;doubleClickTime=0.25} UtilButtonScaler
  Sell : RectTransform{anchoredPosition=0,0} Image Util_Button_Click
  Off : RectTransform{anchoredPosition=200,0} Image GUIButton
";

    [Fact]
    public void Long_press_needs_the_duration_held_and_double_click_the_second_click_in_time()
    {
        // cam is null because this view sits on the overlay canvas.
        TestGame.Reset();
        cam = null;
        Transform view = View("Buttons", ButtonsView, Canvas());
        GUIButton buy = view.Find("Buy").GetComponent<GUIButton>();
        List<string> log = new List<string>();
        buy.onClick.AddListener(() => log.Add("click"));
        buy.onDoubleClick.AddListener(() => log.Add("double"));
        buy.onLongPress.AddListener(() => log.Add("long"));
        // These are delegates assigned directly, not UnityEvent listeners, so a later assignment
        // replaces the handler.
        buy.OnButtonDownEvent = () => log.Add("down");
        buy.OnButtonUpEvent = () => log.Add("up");
        Host.RunFrames(1);

        // Held for the duration: one long press, no click; the scaler shrinks the button meanwhile.
        Pointer(At(buy.transform), true);
        // The scaler's 0.9 scale is expected on the press frame itself, compared to three
        // decimals.
        Assert.Equal(0.9f, buy.transform.localScale.x, 3);
        // Holding for 0.3 s passes the 0.2 duration, so the long press comes before the release
        // and no click follows.
        Wait(0.3f, At(buy.transform), true);
        Pointer(At(buy.transform), false);
        Assert.Equal(new[] { "down", "long", "up" }, log);
        Assert.Equal(1f, buy.transform.localScale.x, 3);

        // Two quick clicks: a click then a double click; a click after doubleClickTime is a click.
        log.Clear();
        Click(buy.transform);
        Click(buy.transform);
        // Waiting 0.3 s passes the 0.25 doubleClickTime, so the third click starts over as a plain
        // click.
        Wait(0.3f, At(buy.transform), false);
        Click(buy.transform);
        // The down and up entries are filtered out so that only the click order is compared.
        Assert.Equal(new[] { "click", "double", "click" }, log.Where(s => s == "click" || s == "double"));

        // Released outside the button: no click.
        log.Clear();
        Pointer(At(buy.transform), true);
        // The release comes 300 above the press point, off the button.
        Pointer(At(buy.transform) + new Vector2(0, 300), false);
        Assert.DoesNotContain("click", log);

        // Disabled: no events.
        GUIButton off = view.Find("Off").GetComponent<GUIButton>();
        // Setting the state to Disabled is expected to clear interactable as well, which is
        // asserted below.
        off.State = ButtonState.Disabled;
        bool clicked = false;
        off.onClick.AddListener(() => clicked = true);
        Click(off.transform);
        Assert.False(clicked);
        Assert.False(off.interactable);

        // Util_Button_Click runs its own callbacks after the base handlers.
        Util_Button_Click sell = view.Find("Sell").GetComponent<Util_Button_Click>();
        log.Clear();
        sell.OnButtonDownEvent = () => log.Add("base down");
        // The callbacks given to SetDeliageEvent run after OnButtonDownEvent; the click is logged
        // last, after the release.
        sell.SetDeliageEvent(() => log.Add("down"), () => log.Add("up"));
        sell.onClick.AddListener(() => log.Add("click"));
        Click(sell.transform);
        Assert.Equal(new[] { "base down", "down", "up", "click" }, log);
    }

    /// <summary>
    /// In Tabs a selected label turns red (1,0,0) and an unselected one blue. A has a label, B a
    /// mark and C neither. Filters allows several toggles on, and all of them off.
    /// </summary>
    const string TogglesView = @"
Toggles : RectTransform
  Tabs : RectTransform GUIToggleGroup{selectColor=1,0,0;normalColor=0,0,1}
    A : RectTransform{anchoredPosition=-200,0} Image GUIToggle{mLabel=@Tabs/A/Label}
      Label : RectTransform Text
    B : RectTransform{anchoredPosition=0,0} Image GUIToggle{markImage=@Tabs/B/Mark}
      Mark : RectTransform Image
    C : RectTransform{anchoredPosition=200,0} Image GUIToggle
  Filters : RectTransform GUIToggleGroup{m_ChoiceType=Multiple;m_AllowSwitchOff=true}
";

    [Fact]
    public void A_single_choice_group_keeps_one_toggle_on_and_reports_changes_by_index()
    {
        TestGame.Reset();
        cam = null;
        Transform view = View("Toggles", TogglesView, Canvas());
        GUIToggleGroup tabs = view.Find("Tabs").GetComponent<GUIToggleGroup>();
        // The toggles join Tabs at runtime in the order A, B, C, which is the order GetToggleGroup
        // is expected to return.
        GUIToggle[] toggles = "ABC".Select(c => view.Find("Tabs/" + c).GetComponent<GUIToggle>()).ToArray();
        foreach (GUIToggle t in toggles)
            t.group = tabs;
        List<string> log = new List<string>();
        // The group reports the index and the new state. B's own listener is expected to run after
        // both group entries.
        tabs.onValueChanged.AddListener((i, on) => log.Add(i + " " + on));
        toggles[1].onValueChanged.AddListener(on => log.Add("B " + on));
        Host.RunFrames(1);
        Assert.Equal(toggles, tabs.GetToggleGroup());

        // A silent set: no events; the label takes the group's selected colour.
        Text label = toggles[0].transform.Find("Label").GetComponent<Text>();
        // The one-argument set turns A on without any events, yet it still recolours the label.
        tabs.SetToggleIsOnByIndex(0);
        Assert.Empty(log);
        Assert.True(toggles[0].isOn);
        Assert.Equal(Color.red, label.color);

        // Clicking B turns A off (reported first, by list order) and B on.
        Click(toggles[1].transform);
        // A's switch-off is reported first, as index 0 comes first in the list, then index 1, then
        // B's own listener.
        Assert.Equal(new[] { "0 False", "1 True", "B True" }, log);
        Assert.Equal(new[] { false, true, false }, toggles.Select(t => t.isOn));
        Assert.Equal(new[] { toggles[1] }, tabs.ActiveToggles());
        // A's label takes normalColor, blue, once A is off.
        Assert.Equal(Color.blue, label.color);
        // B's mark fades in over 0.1 s.
        CanvasRenderer mark = toggles[1].markImage.canvasRenderer;
        // Alpha is below 1 right after the click and full after 0.15 s, past the 0.1 s fade.
        Assert.True(mark.GetColor().a < 1f);
        Wait(0.15f, Vector2.zero, false);
        Assert.Equal(1f, mark.GetColor().a);

        // Clicking the toggle that is on cannot switch the last one off.
        log.Clear();
        // Tabs does not set m_AllowSwitchOff, so clicking B again leaves it on.
        Click(toggles[1].transform);
        Assert.True(toggles[1].isOn);

        // Out-of-range indices are ignored; a toggle outside the group may not notify it.
        tabs.SetToggleIsOnByIndex(5);
        // A GUIToggle that was added but never registered with Tabs makes NotifyToggleOn throw
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => tabs.NotifyToggleOn(view.Find("Tabs").gameObject.AddComponent<GUIToggle>()));

        // Moving C to the multi-choice group leaves the old group.
        GUIToggleGroup filters = view.Find("Filters").GetComponent<GUIToggleGroup>();
        // Assigning the group moves C, so Tabs now lists only A and B.
        toggles[2].group = filters;
        Assert.Equal(new[] { toggles[0], toggles[1] }, tabs.GetToggleGroup());
        Assert.Equal(new[] { toggles[2] }, filters.GetToggleGroup());
        toggles[0].group = filters;
        // The indices refer to Filters' own list. After A joins, C is 0 and A is 1; as a
        // multiple-choice group, Filters keeps both on.
        filters.SetToggleIsOnByIndexCall(0);
        filters.SetToggleIsOnByIndexCall(1);
        Assert.True(toggles[2].isOn && toggles[0].isOn);
        // m_AllowSwitchOff lets Filters turn every toggle off.
        filters.SetAllTogglesOff();
        Assert.False(filters.AnyTogglesOn());
    }

    /// <summary>
    /// The root runs the uishop module, and Slot runs uislot through CSLuaComponent. Sword, a
    /// DragItem flagged sword, is 600 left of Slot on the same row.
    /// </summary>
    const string ShopView = @"
Shop : RectTransform CSUIBase{luaScript=uishop}
  Buy : RectTransform{anchoredPosition=-300,200} Image GUIButton
    Label : RectTransform Text
  Tabs : RectTransform GUIToggleGroup
    A : RectTransform{anchoredPosition=-100,200} Image GUIToggle
    B : RectTransform{anchoredPosition=100,200} Image GUIToggle
  Sword : RectTransform{anchoredPosition=-300,-100} Image DragItem{flag=sword}
  Bag : RectTransform CSUIBase
    Slot : RectTransform{anchoredPosition=300,-100;sizeDelta=200,200} Image DragReceiver CSLuaComponent{luaScript=uislot}
";

    [Fact]
    public void Lua_view_hooks_a_button_a_tab_group_and_a_drop_slot_that_answer_the_pointer()
    {
        // Button, tab and drop hooks exist only once the view's M:Start has run.
        TestGame.WriteLua("uishop", @"
local M = {}
function M:Start()
    local t = self.transform
    local buy = t:Find('Buy'):GetComponent('GUIButton')
    buy.Label = t:Find('Buy/Label'):GetComponent('Text')
    buy.text = 'Buy'
    buy.OnButtonDownEvent = function() log[#log + 1] = 'down' end
    buy.onClick:AddListener(function() log[#log + 1] = 'click ' .. buy.text end)
    local tabs = t:Find('Tabs'):GetComponent('GUIToggleGroup')
    t:Find('Tabs/A'):GetComponent('GUIToggle').group = tabs
    t:Find('Tabs/B'):GetComponent('GUIToggle').group = tabs
    tabs.onValueChanged:AddListener(function(i, on) log[#log + 1] = 'tab ' .. i .. ' ' .. tostring(on) end)
    tabs:SetToggleIsOnByIndex(0, true)
end
return M");
        // The receiver logs the item's flag, fromUIName and toUIName, and its own object name.
        TestGame.WriteLua("uislot", @"
local M = {}
function M:DragReveive(item) log[#log + 1] = 'drop ' .. item.flag .. ' from ' .. item.fromUIName .. ' to ' .. item.toUIName .. ' ' .. self.gameObject.name end
return M");
        // Only ids -102 and -103 are logged, with the item's flag. In the expected log they come
        // before and after the drop.
        GameMain main = Boot("function LuaSendEvent(id, item) if id == -102 or id == -103 then log[#log + 1] = id .. ' ' .. item.flag end end");
        // LoadView takes the path WriteView returns, and one frame is run before any pointer
        // input.
        main.LoadView(WriteView("Shop", ShopView));
        Host.RunFrames(1);
        Transform shop = main._uiRoot.Find("Shop(Clone)");

        Click(shop.Find("Buy"));
        Click(shop.Find("Tabs/B"));
        Drag(At(shop.Find("Sword")), At(shop.Find("Bag/Slot")));
        // fromUIName and toUIName are the names of the CSUIBase objects above the item and the
        // slot: Shop(Clone) and Bag.
        Assert.Equal(new[] { "down", "click Buy", "tab 0 false", "tab 1 true", "-102 sword", "drop sword from Shop(Clone) to Bag Slot", "-103 sword" }, Log());
        // After a drop onto a receiver, the item is expected to sit at the slot's screen position.
        Assert.Equal(At(shop.Find("Bag/Slot")), At(shop.Find("Sword")));
    }

    /// <summary>
    /// Left and Right are 200 square, so each reaches 100 either side of its centre. Gem starts
    /// below and between them.
    /// </summary>
    const string SlotsView = @"
Slots : RectTransform CSUIBase
  Left : RectTransform{anchoredPosition=-300,100;sizeDelta=200,200} Image DragReceiver CSLuaComponent{luaScript=uidrop}
  Right : RectTransform{anchoredPosition=300,100;sizeDelta=200,200} Image DragReceiver CSLuaComponent{luaScript=uidrop}
  Gem : RectTransform{anchoredPosition=0,-200} Image DragItem{flag=gem}
";

    [Fact]
    public void A_drop_goes_to_the_receiver_whose_rect_holds_the_point_and_a_second_touch_cancels_the_drag()
    {
        TestGame.WriteLua("uidrop", @"
local M = {}
function M:DragReveive(item) log[#log + 1] = 'drop ' .. self.gameObject.name end
return M");
        GameMain main = Boot("function LuaSendEvent(id, item) if id == -102 or id == -103 then log[#log + 1] = tostring(id) end end");
        main.LoadView(WriteView("Slots", SlotsView));
        Host.RunFrames(1);
        Transform view = main._uiRoot.Find("Slots(Clone)");
        Transform gem = view.Find("Gem");
        DragItem item = gem.GetComponent<DragItem>();
        // These points lie 90 and 110 right of Left's centre in its local space, one inside and
        // one outside its half-width of 100.
        Vector3 leftEdge = view.Find("Left").TransformPoint(new Vector3(90, 0, 0));
        Vector3 pastEdge = view.Find("Left").TransformPoint(new Vector3(110, 0, 0));

        // Three drags: onto Right, past Left's edge, and onto Left's inner edge. Each logs -102
        // and -103, and only the two inside a rect log a drop.
        Drag(At(gem), At(view.Find("Right")));
        Drag(At(gem), RectTransformUtility.WorldToScreenPoint(cam, pastEdge));
        Assert.False(item.hasReceiver);
        Drag(At(gem), RectTransformUtility.WorldToScreenPoint(cam, leftEdge));
        Assert.Equal(new[] { "-102", "drop Right", "-103", "-102", "-103", "-102", "drop Left", "-103" }, Log());

        // A second finger during the drag ends it with no drop and no end event.
        LuaScriptMgr.lua.DoString("log = {}", "=test");
        Vector2 from = At(gem), to = At(view.Find("Right"));
        // Finger 0 begins on Gem and then moves 50 up, which starts the drag and logs -102.
        Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
        Host.RunFrames(1);
        Input.SetTouches(new Touch { fingerId = 0, position = from + new Vector2(0, 50), phase = TouchPhase.Moved });
        Host.RunFrames(1);
        // Finger 1 begins while finger 0 is over Right. After this, neither a drop nor -103 is
        // expected, even though finger 0 ends over Right.
        Input.SetTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Moved },
            new Touch { fingerId = 1, position = Vector2.zero, phase = TouchPhase.Began });
        Host.RunFrames(1);
        Input.SetTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended },
            new Touch { fingerId = 1, position = Vector2.zero, phase = TouchPhase.Ended });
        // Two frames give any late drop or end event a chance to show up in the log.
        Host.RunFrames(2);
        Assert.Equal(new[] { "-102" }, Log());
    }

    /// <summary>
    /// Base and Thumb ignore raycasts, so presses land on Stick. Arrow carries UtilImageAgr and
    /// MoveCtrl.
    /// </summary>
    const string StickView = @"
Pad : RectTransform
  Stick : RectTransform{anchoredPosition=-300,-100;sizeDelta=300,300} Image Joystick2D{mTrans=@Stick/Thumb}
    Base : RectTransform Image{raycastTarget=false}
    Thumb : RectTransform Image{raycastTarget=false}
  Arrow : RectTransform UtilImageAgr MoveCtrl
";

    [Fact]
    public void Joystick_thumb_follows_the_drag_within_its_radius_and_springs_back_on_release()
    {
        TestGame.Reset();
        cam = null;
        Transform view = View("Stick", StickView, Canvas());
        Joystick2D stick = view.Find("Stick").GetComponent<Joystick2D>();
        GameObject pad = view.Find("Stick/Base").gameObject;
        Host.RunFrames(1);
        // The press is off-centre, at (20, 10) from the stick's centre, so the base is shown to
        // follow the press point rather than the centre.
        Vector2 from = At(stick.transform) + new Vector2(20, 10);

        Pointer(from, true);
        Assert.True(pad.activeSelf && MoveCtrl.isMove);
        Assert.Equal((Vector3)from, pad.transform.position);
        // Four moves of 25 take the pointer 100 right of the press, but the thumb and MovePosiNorm
        // are expected to stop at (40,0,0), not 100 and not a unit vector.
        for (int i = 1; i <= 4; i++)
            Pointer(from + new Vector2(25 * i, 0), true);
        Host.RunFrames(1);
        Assert.Equal(new Vector3(40, 0, 0), stick.MovePosiNorm);
        Assert.Equal(new Vector3(40, 0, 0), stick.mTrans.localPosition);

        // The arrow turns by the angle, the other way round for a direction to the left.
        UtilImageAgr arrow = view.Find("Arrow").GetComponent<UtilImageAgr>();
        // An angle of 30 with a rightward direction gives z 30. A direction with negative x gives
        // 360 - 30 = 330.
        arrow.SetJoyMsg(30, stick.MovePosiNorm);
        Assert.Equal(30f, arrow.transform.localEulerAngles.z, 3);
        arrow.SetJoyMsg(30, new Vector3(-1, 0, 1));
        Assert.Equal(330f, arrow.transform.localEulerAngles.z, 3);

        // The release is expected to hide Base, clear isMove and recentre the thumb on that same
        // frame.
        Pointer(from + new Vector2(100, 0), false);
        Assert.False(pad.activeSelf || MoveCtrl.isMove);
        Assert.Equal(Vector3.zero, stick.mTrans.localPosition);
        // MovePosiNorm is expected at zero only after one more frame.
        Host.RunFrames(1);
        Assert.Equal(Vector3.zero, stick.MovePosiNorm);
    }

    // Keeps the vertex stream a Text's mesh ends up with (it runs after the other modifiers).
    public class MeshProbe : BaseMeshEffect
    {
        /// <summary>
        /// Holds the triangle stream, six vertices per quad, so stream length divided by 6 counts
        /// quads.
        /// </summary>
        public List<UIVertex> stream = new List<UIVertex>();

        public override void ModifyMesh(VertexHelper vh)
        {
            vh.GetUIVertexStream(stream);
        }
    }

    /// <summary>
    /// Plain and Spaced share their text, size and font size, so their streams line up index by
    /// index. Only Spaced has a spacing of 5.
    /// </summary>
    const string TextsView = @"
Texts : RectTransform
  Plain : RectTransform{sizeDelta=400,100} Text{text=ab\ncd;fontSize=20} UiTests+MeshProbe
  Spaced : RectTransform{sizeDelta=400,100} Text{text=ab\ncd;fontSize=20} TextSpacing{_textSpacing=5} UiTests+MeshProbe
  Name : RectTransform{sizeDelta=400,100} Text BreakTextSpace
";

    [Fact]
    public void Letter_spacing_moves_each_letter_by_its_place_in_its_line_and_spaces_become_unbreakable()
    {
        TestGame.Reset();
        Transform view = View("Texts", TextsView, Canvas());
        Host.RunFrames(2);
        List<UIVertex> plain = view.Find("Plain").GetComponent<MeshProbe>().stream;
        List<UIVertex> spaced = view.Find("Spaced").GetComponent<MeshProbe>().stream;
        // Five quads of six stream vertices: a, b, the line break, c, d.
        Assert.Equal(30, spaced.Count);
        // For each vertex, the shift from Plain to Spaced; vertex i belongs to quad i / 6.
        float[] moved = Enumerable.Range(0, 30).Select(i => spaced[i].position.x - plain[i].position.x).ToArray();
        // At the first vertex of each quad the shifts are a 0, b 5, break 10, c 0 and d 5: the
        // count restarts after the break, so a letter moves by 5 times its place in its line.
        Assert.Equal(new float[] { 0, 5, 10, 0, 5 }, Enumerable.Range(0, 5).Select(q => moved[q * 6]));
        // All six vertices of a quad shift by the same amount, so letters move without stretching.
        Assert.All(Enumerable.Range(0, 30), i => Assert.Equal(moved[i / 6 * 6], moved[i]));

        Text name = view.Find("Name").GetComponent<Text>();
        // The space is replaced by U+00A0, the no-break space, as the text is set.
        name.text = "Li Lei Han";
        Assert.Equal("Li\u00a0Lei\u00a0Han", name.text);
    }

    /// <summary>
    /// UnitlClickBtn is on the root; Ok and Icon are plain Buttons 400 apart.
    /// </summary>
    const string ClicksView = @"
Clicks : RectTransform UnitlClickBtn
  Ok : RectTransform{anchoredPosition=-200,0} Image Button
  Icon : RectTransform{anchoredPosition=200,0} Image Button
";

    [Fact]
    public void Click_reporter_names_the_selected_object_and_click_hooks_answer_in_order()
    {
        TestGame.Reset();
        cam = null;
        Transform view = View("Clicks", ClicksView, Canvas());
        List<string> log = new List<string>();
        // The callback receives the selected object, or null, which is logged as none.
        view.GetComponent<UnitlClickBtn>().RegisterEvent(o => log.Add(o == null ? "none" : ((GameObject)o).name));
        Host.RunFrames(1);

        Click(view.Find("Ok"));
        Click(view.Find("Icon"));
        // A press on empty space at (10, 10) reports null.
        Pointer(new Vector2(10, 10), true);
        Assert.Equal(new[] { "Ok", "Icon", "none" }, log);

        // Hooks get the objects under the mouse; the first that answers true ends the chain, and
        // one that throws is skipped.
        UnitlClickBtn.S_ClickButtonEventClear();
        // hook1 logs how many objects are under the mouse and then throws; the expected log shows
        // the chain going on past it.
        UnitlClickBtn.S_ClickButtonEventAdd(objects => { log.Add("hook1 " + objects.Count); throw new InvalidOperationException(); });
        UnitlClickBtn.S_ClickButtonEventAdd(objects => objects.Any(o => o.name == "Icon"));
        UnitlClickBtn.S_ClickButtonEventAdd(objects => { log.Add("hook3"); return false; });
        // The pointer moves over Icon without a press. S_ClickUI runs the hooks: hook1 sees 1
        // object, hook2 finds Icon and returns true, so hook3 does not run.
        Pointer(At(view.Find("Icon")), false);
        Assert.True(UnitlClickBtn.S_ClickUI());
        // Over empty space, hook1 sees 0 objects and hook2 returns false, so hook3 runs and
        // S_ClickUI returns false.
        Pointer(new Vector2(10, 10), false);
        Assert.False(UnitlClickBtn.S_ClickUI());
        // Skips Ok, Icon and none, which were logged in the first part.
        Assert.Equal(new[] { "hook1 1", "hook1 0", "hook3" }, log.Skip(3));
        // The hooks are static, so clearing them keeps them out of later tests.
        UnitlClickBtn.S_ClickButtonEventClear();
    }

    /// <summary>
    /// Line and Line2 use sprite asset 1, drawn by the single SpriteGraphic. Emoji has its own
    /// probe.
    /// </summary>
    const string ChatView = @"
Chat : RectTransform InlineManager
  Sprites : RectTransform SpriteGraphic
  Line : RectTransform{anchoredPosition=0,100;sizeDelta=400,100} InlineText{spriteAssetId=1;fontSize=20}
  Line2 : RectTransform{anchoredPosition=0,-100;sizeDelta=400,100} InlineText{spriteAssetId=1;fontSize=20} UiTests+MeshProbe
  Emoji : RectTransform{anchoredPosition=0,-250;sizeDelta=400,100} GUIEmojiText{fontSize=20} UiTests+MeshProbe
";

    /// <summary>
    /// Builds a one-sprite group whose UVs run across x from u to u + 0.5 at full height, listed as
    /// bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    static SpriteInforGroup Group(string tag, float u)
    {
        SpriteInforGroup group = new SpriteInforGroup { Tag = tag };
        group.ListSpriteInfor.Add(new SpriteInfor { Tag = tag, Uv = new[] { new Vector2(u, 0), new Vector2(u, 1), new Vector2(u + 0.5f, 1), new Vector2(u + 0.5f, 0) } });
        return group;
    }

    [Fact]
    public void Inline_sprite_tags_become_quads_of_the_sprite_graphic_and_links_report_their_name()
    {
        TestGame.Reset();
        cam = null;
        StartLua();
        SpriteAsset faces = new SpriteAsset();
        faces.Id = 1;
        // smile maps to the left half of the texture (u 0 to 0.5) and cry to the right half.
        faces.ListSpriteGroup = new List<SpriteInforGroup> { Group("smile", 0), Group("cry", 0.5f) };
        GameObject template = Resources.Load<GameObject>(WriteView("Chat", ChatView));
        // The asset is set on the loaded template, so the copy instantiated next carries it.
        template.transform.Find("Sprites").GetComponent<SpriteGraphic>().m_spriteAsset = faces;
        Transform chat = UnityEngine.Object.Instantiate(template, Canvas()).transform;
        LuaScriptMgr.lua.DoString(@"
function show(line, text)
    line.text = text
    line:ActiveText()
end
function links(line)
    line.OnHrefClick:AddListener(function(name) log[#log + 1] = name end)
end
function emoji(label, text, faces)
    LuaHelper.emojiText(faces)
    label.text = text
    label.onClick:AddListener(function(name) log[#log + 1] = name end)
end
function clear(manager) manager:ClearAllSprites() end", "=test");
        InlineText line = chat.Find("Line").GetComponent<InlineText>();
        // Line has two known tags and a link. Line2's wink tag names no sprite in the asset.
        LuaScriptMgr.lua.GetFunction("show").Call(line, "hi<quad name=smile size=20 width=1 />ok<quad name=cry size=20 width=1 /><a href=shop>Shop</a>");
        LuaScriptMgr.lua.GetFunction("show").Call(chat.Find("Line2").GetComponent<InlineText>(), "<quad name=wink size=20 width=2 />a");
        Host.RunFrames(1);

        // Each tag is a quad at its place in the line (in the sprite graphic's space), with the
        // UVs of its sprite; an unknown sprite takes the whole texture. The letters after a sprite
        // start where its box ends.
        Mesh mesh = chat.Find("Sprites").GetComponent<CanvasRenderer>().GetMesh();
        Assert.Equal(12, mesh.vertexCount);
        // Line is 400 wide at y 100, so its left edge is -200 and its local top of 50 is 150 in
        // the graphic's space. hi takes 20, so smile spans x -180 to -160 and y 130 to 150.
        Assert.Equal(new Vector3[] { new(-180, 130), new(-180, 150), new(-160, 150), new(-160, 130) }, mesh.vertices.Take(4));
        // ok takes another 20, so cry spans x -140 to -120.
        Assert.Equal(new Vector3[] { new(-140, 130), new(-140, 150), new(-120, 150), new(-120, 130) }, mesh.vertices.Skip(4).Take(4));
        // width=2 makes wink 40 wide, from -200 to -160, at Line2's height of -100.
        Assert.Equal(new Vector3[] { new(-200, -70), new(-200, -50), new(-160, -50), new(-160, -70) }, mesh.vertices.Skip(8));
        // Line2's last letter vertex is at -160, where wink's box ends.
        Assert.Equal(-160, chat.Find("Line2").GetComponent<MeshProbe>().stream[^1].position.x);
        // smile has u 0 to 0.5 and cry 0.5 to 1; wink, an unknown sprite, has the whole 0 to 1.
        Assert.Equal(new[] { 0f, 0f, 0.5f, 0.5f, 0.5f, 0.5f, 1f, 1f, 0f, 0f, 1f, 1f }, mesh.uv.Select(v => v.x));
        // Each quad is two triangles, 0-1-2 and 2-3-0.
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, mesh.triangles.Take(6));

        // A click on the link text reports its name.
        LuaScriptMgr.lua.GetFunction("links").Call(line);
        // 110 from the left edge lands inside Shop, which starts 80 from it after hi, smile, ok
        // and cry, each 20 wide.
        Pointer(At(line.transform) + new Vector2(-200 + 110, 40), true);
        Pointer(At(line.transform) + new Vector2(-200 + 110, 40), false);
        Assert.Equal(new[] { "shop" }, Log());

        // A text that goes takes its quads with it; the manager can drop them all.
        UnityEngine.Object.DestroyImmediate(line.gameObject);
        // Destroying Line drops its two quads, leaving only wink's four vertices.
        Assert.Equal(4, chat.Find("Sprites").GetComponent<CanvasRenderer>().GetMesh().vertexCount);
        LuaScriptMgr.lua.GetFunction("clear").Call(chat.GetComponent<InlineManager>());
        Assert.Equal(0, chat.Find("Sprites").GetComponent<CanvasRenderer>().GetMesh().vertexCount);

        // Emoji faces [#key] known to LuaHelper.emojiText become blanks whose quad carries the face
        // for the emoji shader: its corners in the sheet (uv1), its size and frames (uv2). Links
        // report their name.
        GUIEmojiText emoji = chat.Find("Emoji").GetComponent<GUIEmojiText>();
        // [#9] matches no entry in the list that is passed, so only [#1] is expected to draw a
        // face.
        LuaScriptMgr.lua.GetFunction("emoji").Call(emoji, "Hi[#1] <a href=bag>Bag</a> [#9]", "faces;v1;1,4,64,32,32;2,1,32,0,32;");
        Host.RunFrames(1);
        List<UIVertex> face = emoji.GetComponent<MeshProbe>().stream.Where(v => v.uv2 != Vector4.zero).ToList();
        // The face vertices are the ones with non-zero uv2. The first starts 20 in from the left
        // edge, after Hi, at the top of the line.
        Assert.Equal(new Vector3(-180, 50), face[0].position);
        Assert.Equal(new Vector4[] { new(64, 64), new(96, 64), new(96, 32), new(96, 32), new(64, 32), new(64, 64) }, face.Select(v => v.uv1));
        Assert.All(face, v => Assert.Equal(new Vector4(32, 4), v.uv2));
        // A point expected to fall on the Bag link; shop is still in the log from before.
        Pointer(At(emoji.transform) + new Vector2(-200 + 55, 40), true);
        Pointer(At(emoji.transform) + new Vector2(-200 + 55, 40), false);
        Assert.Equal(new[] { "shop", "bag" }, Log());
    }

    /// <summary>
    /// Unlike Wait, it measures Time.time and sends no pointer input.
    /// </summary>
    static void WaitFrames(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end)
            Host.RunFrames(1);
    }

    [Fact]
    public void System_tips_show_dialogs_toasts_and_the_wait_spinner_over_the_ui()
    {
        TestGame.Reset();
        cam = null;
        List<string> log = new List<string>();
        UI_SystemTips tips = UI_SystemTips.GetInstance();
        // GetInstance creates the view on first use. With a single callback, confirmButton is
        // expected to stay hidden and confirm2Button to carry the callback.
        tips.S_TipsView("Notice", "Saved", () => log.Add("ok"));
        Transform view = tips.rectTransform;
        Assert.Equal("uiLayer_4front", view.parent.name);
        Transform dialog = view.Find("tipsView/view");
        Assert.Equal("Saved", dialog.Find("content").GetComponent<Text>().text);
        Assert.False(dialog.Find("confirmButton").gameObject.activeSelf);

        // The dialog grows open, its button runs the callback, and it shrinks away.
        Assert.Equal(Vector3.zero, view.Find("tipsView").localScale);
        WaitFrames(0.5f);
        Assert.Equal(Vector3.one, view.Find("tipsView").localScale);
        Click(dialog.Find("confirm2Button"));
        Assert.Equal(new[] { "ok" }, log);
        WaitFrames(0.5f);
        Assert.False(view.Find("tipsView").gameObject.activeSelf);

        // The cancel click is expected to pass false and the confirm click true.
        tips.S_TipsView2("Quit", "Sure?", yes => log.Add("quit " + yes));
        WaitFrames(0.5f);
        Click(dialog.Find("cancelButton"));
        tips.S_TipsView2("Quit", "Sure?", yes => log.Add("quit " + yes));
        WaitFrames(0.5f);
        Click(dialog.Find("confirmButton"));
        Assert.Equal(new[] { "ok", "quit False", "quit True" }, log);

        // A toast card rises from below the screen, then hides and goes back to the pool of three.
        tips.S_Toast("Hello");
        Transform cards = view.Find("C_HintsCardFather");
        Transform card = cards.Cast<Transform>().First(c => c.gameObject.activeSelf);
        Assert.Equal("Hello", card.Find("content").GetComponent<Text>().text);
        // Right after the call the card sits at y -180, below a screen whose centre is (640, 360).
        Assert.Equal(new Vector3(640, -180, 0), card.position);
        TestGame.RunUntil(() => !card.gameObject.activeSelf, 5);
        // A camera tagged MainCamera at z -10 is created first. The world origin is expected to
        // land at the screen centre, (640, 360).
        Camera camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        tips.o_Toast.S_ShowMessage3d(Vector3.zero, "Hit");
        // The second toast reuses a card, so the pool stays at three.
        Assert.Equal(3, cards.childCount);
        Assert.Equal(new Vector2(640, 360), (Vector2)cards.Cast<Transform>().First(c => c.gameObject.activeSelf).position);

        // The spinner turns while it is open.
        tips.S_TipsWaitOpen("Loading");
        Transform spinner = view.Find("tipsWait/rotateImage");
        WaitFrames(0.2f);
        // After 0.2 s open the spinner has turned more than 10 degrees. After closing, it keeps
        // that angle to within one decimal.
        float turned = spinner.eulerAngles.z;
        Assert.True(turned > 10f);
        tips.S_TipsWaitClose();
        WaitFrames(0.1f);
        Assert.Equal(turned, spinner.eulerAngles.z, 1);
        Assert.False(view.Find("tipsWait").gameObject.activeSelf);

        // Destroyed, the view is loaded again by the next call.
        UI_SystemTips.S_DestroyInstance();
        Host.RunFrames(1);
        Assert.True(view == null);
        tips.S_TipsWaitOpen("Again");
        Assert.Equal("Again", UI_SystemTips.GetInstance().rectTransform.Find("tipsWait/text").GetComponent<Text>().text);
    }

    [Fact]
    public void A_view_opened_from_a_button_grows_out_of_it_and_closes_back_into_it()
    {
        TestGame.Reset();
        // o_canvas is expected to exist right after Reset, before any view has been opened.
        Assert.NotNull(UI_Base.o_canvas);
        Host.RunFrames(1);
        Transform button = new GameObject("Mail", typeof(RectTransform)).transform;
        // The button sits at (100, 600), away from the screen centre (640, 360) where the view
        // settles.
        button.position = new Vector3(100, 600, 0);
        // Opening from a button starts the view at the button's position with scale zero; within
        // 0.5 s it reaches the centre at full scale.
        UI_SystemTips tips = UI_Base.Open<UI_SystemTips>(button, true);
        Transform view = tips.rectTransform;
        Assert.Equal(button.position, view.position);
        Assert.Equal(Vector3.zero, view.localScale);
        WaitFrames(0.5f);
        Assert.Equal(new Vector3(640, 360, 0), view.position);
        Assert.Equal(Vector3.one, view.localScale);

        UI_Base.Close<UI_SystemTips>();
        WaitFrames(0.2f);
        // Partway through closing, the view is shrinking and moving up toward the button at y 600.
        Assert.True(view.localScale.x < 1f && view.position.y > 360f);
        WaitFrames(0.3f);
        // Once closed, the view's position and scale are back at the centre and 1.
        Assert.False(tips.m_isOpen());
        Assert.Equal(new Vector3(640, 360, 0), view.position);
        Assert.Equal(Vector3.one, view.localScale);
    }

    const string BoxesView = @"
Reconnect : RectTransform
  Mask : RectTransform
    bgImage : RectTransform{sizeDelta=600,300} Image
      TxtTip1 : RectTransform Text
      TxtTip2 : RectTransform Text
      CancelBtn : RectTransform{anchoredPosition=0,-100;sizeDelta=200,60} Image Button
";

    [Fact]
    public void Operation_box_and_reconnect_dialog_run_their_callbacks_and_close()
    {
        TestGame.Reset();
        cam = null;
        new GameObject("Sound", typeof(D_SoundManager));
        List<string> log = new List<string>();
        Transform canvas = Canvas();
        // An empty confirm text falls back to the default label checked next, and the cancel text
        // is used as given. By default, a button click closes the box.
        GameObject box = new OperationMessageBox("Save", "Save all maps?", "", "Later", () => log.Add("confirm"), () => log.Add("cancel")).ui;
        Assert.Equal("确定", box.transform.Find("Bg/BtnContent/ConfirmBtn/ConfirmBtnText").GetComponent<Text>().text);
        Assert.Equal("Later", box.transform.Find("Bg/BtnContent/CancleBtn/CancleBtnText").GetComponent<Text>().text);
        Host.RunFrames(1);
        Click(box.transform.Find("Bg/BtnContent/ConfirmBtn"));
        // Unity's overloaded == makes a destroyed object equal null.
        Assert.True(box == null);

        // A box that stays open after its buttons; its close button closes it.
        box = new OperationMessageBox("Quit", "Quit the editor?", "Yes", "No", null, () => log.Add("cancel"), false).ui;
        Host.RunFrames(1);
        Click(box.transform.Find("Bg/BtnContent/CancleBtn"));
        Click(box.transform.Find("Bg/BtnContent/ConfirmBtn"));
        Assert.True(box != null);
        // ClostBtn closes the box even with the trailing false.
        Click(box.transform.Find("Bg/ClostBtn"));
        Assert.True(box == null);
        Assert.Equal(new[] { "confirm", "cancel" }, log);

        Transform dialog = View("Boxes", BoxesView, canvas);
        // The stop callback is expected to run when CancelBtn is clicked.
        NetworkReconnectUI reconnect = new NetworkReconnectUI(dialog.gameObject, () => log.Add("stop"));
        Host.RunFrames(1);
        Click(dialog.Find("Mask/bgImage/CancelBtn"));
        reconnect.InitShowText("Reconnecting...");
        Assert.Equal("Reconnecting...", dialog.Find("Mask/bgImage/TxtTip1").GetComponent<Text>().text);
        // InitShowText sets the first tip, makes the background transparent and hides CancelBtn.
        Assert.Equal(0f, dialog.Find("Mask/bgImage").GetComponent<Image>().color.a);
        Assert.False(dialog.Find("Mask/bgImage/CancelBtn").gameObject.activeSelf);
        // close destroys the dialog by the next frame.
        reconnect.close();
        Host.RunFrames(1);
        Assert.True(dialog == null);
        Assert.Equal(new[] { "confirm", "cancel", "stop" }, log);
    }

    /// <summary>
    /// About the view centre, Back spans x -150 to 150 and Front -50 to 250, so they overlap from
    /// -50 to 150. Front comes later in the hierarchy. Effect's UIDepth is not UI.
    /// </summary>
    const string DepthView = @"
Depth : RectTransform
  Back : RectTransform{sizeDelta=300,300} Image UIDepth
  Front : RectTransform{anchoredPosition=100,0;sizeDelta=300,300} Image
  Effect : UIDepth{isUI=false}
    Spark : SpriteRenderer
";

    [Fact]
    public void A_raised_depth_takes_the_click_from_the_panel_above_and_C_UGUI_reports_the_pointer()
    {
        TestGame.Reset();
        cam = null;
        Transform view = View("Depth", DepthView, Canvas());
        List<string> log = new List<string>();
        // Each C_UGUI gets an index, 1 or 2, that the handlers log.
        foreach (C_UGUI ui in new[] { C_UGUI.S_Get(view.Find("Back"), 1), C_UGUI.S_Get(view.Find("Front").gameObject, 2) })
        {
            ui.d_Click = u => log.Add("click " + u.index);
            ui.d_PressLeft = u => log.Add("press " + u.index);
            ui.d_LiftLeft = u => log.Add("lift " + u.index);
            ui.d_into = u => log.Add("in " + u.index);
            ui.d_leave = u => log.Add("out " + u.index);
            ui.d_DragBeginEvent = u => log.Add("begin " + u.index);
            ui.d_DragEndEvent = u => log.Add("end " + u.index + " " + u.o_PointerEventData.position.x);
        }
        Host.RunFrames(1);
        // overlap is 50 right of Back's centre, inside both panels. 150 left of that point is
        // inside Back only.
        Vector2 overlap = At(view.Find("Back")) + new Vector2(50, 0);
        Pointer(overlap - new Vector2(150, 0), true);
        Pointer(overlap - new Vector2(150, 0), false);
        // Moving into the overlap without a press leaves Back and enters Front, which is on top
        // there.
        Pointer(overlap, false);
        Assert.Equal(new[] { "press 1", "in 1", "lift 1", "click 1", "out 1", "in 2" }, log);

        log.Clear();
        // Order 5 gives Back a Canvas with sortingOrder 5, which lifts it above Front.
        view.Find("Back").GetComponent<UIDepth>().Order = 5;
        Assert.Equal(5, view.Find("Back").GetComponent<Canvas>().sortingOrder);
        Drag(overlap, overlap + new Vector2(0, 200));
        // Back now takes the press at the overlap. The drag goes straight up, so the end position
        // keeps overlap.x.
        Assert.Equal(new[] { "press 1", "out 2", "in 1", "begin 1", "out 1", "lift 1", "end 1 " + overlap.x }, log);

        // For a non-UI UIDepth the order goes to the child SpriteRenderer.
        view.Find("Effect").GetComponent<UIDepth>().Order = 3;
        Assert.Equal(3, view.Find("Effect/Spark").GetComponent<SpriteRenderer>().sortingOrder);
    }

    /// <summary>
    /// Title and Tag use best fit with overflow. Name has no best fit but has a ContentSizeFitter
    /// and an Outline. Empty has zero width and a minimum size of 12.
    /// </summary>
    const string FitView = @"
Fit : RectTransform
  Title : RectTransform{sizeDelta=100,40} Text{text=abcdefghij;fontSize=30;resizeTextForBestFit=true;resizeTextMaxSize=40;horizontalOverflow=Overflow;verticalOverflow=Overflow}
  Tag : RectTransform{sizeDelta=100,40} Text{text=ab;fontSize=10;resizeTextForBestFit=true;resizeTextMaxSize=40;horizontalOverflow=Overflow;verticalOverflow=Overflow}
  Name : RectTransform{sizeDelta=100,40} Text{text=abcdefghij;fontSize=30} ContentSizeFitter Outline UiTests+MeshProbe
  Empty : RectTransform{sizeDelta=0,40} Text{text=ab;fontSize=30;resizeTextForBestFit=true;resizeTextMinSize=12;horizontalOverflow=Overflow;verticalOverflow=Overflow}
";

    [Fact]
    public void Best_fit_texts_take_the_size_that_fits_their_width_and_lua_measures_and_fits_text()
    {
        TestGame.Reset();
        StartLua();
        Transform view = View("Fit", FitView, Canvas());
        Host.RunFrames(1);
        // The letters measure 10 each at size 20, so Title's ten letters fit 100 at 20, Tag's two
        // grow to the maximum of 40, Name keeps 30, and zero-wide Empty falls to its minimum of
        // 12.
        C_UGUI_Tools.S_BatchRefreshTextSize();
        Assert.Equal(20, view.Find("Title").GetComponent<Text>().fontSize);
        Assert.Equal(40, view.Find("Tag").GetComponent<Text>().fontSize);
        Assert.Equal(30, view.Find("Name").GetComponent<Text>().fontSize);
        Assert.Equal(12, view.Find("Empty").GetComponent<Text>().fontSize);

        LuaScriptMgr.lua.DoString(@"
function measure(name)
    local settings = TextGenerationSettings.New()
    settings.fontSize = 20
    settings.scaleFactor = 1
    local generator = TextGenerator.New()
    local width = generator:GetPreferredWidth('abcd', settings)
    local fitter = name:GetComponent('ContentSizeFitter')
    fitter.horizontalFit = 2
    fitter:SetLayoutHorizontal()
    name:GetComponent('Outline').effectDistance = { x = 2, y = 3 }
    return width, LayoutUtility.GetPreferredWidth(name.rectTransform), name.rectTransform.rect.width
end", "=test");
        object[] sizes = LuaScriptMgr.lua.GetFunction("measure").Call(view.Find("Name").GetComponent<Text>());
        // abcd at 20 measures 40, and Name's ten letters at 30 measure 150. horizontalFit 2 is
        // PreferredSize, so the rect widens to 150.
        Assert.Equal(new object[] { 40.0, 150.0, 150.0 }, sizes);

        // The outline draws the text's quads four times more, offset diagonally by its distance.
        Host.RunFrames(1);
        List<UIVertex> stream = view.Find("Name").GetComponent<MeshProbe>().stream;
        // Five copies of ten quads of six vertices makes 300.
        Assert.Equal(5 * 10 * 6, stream.Count);
        // Vertex 240, four copies of 60 in, starts the text itself; the first outline copy is
        // offset from it by (2, 3).
        Assert.Equal(new Vector3(2, 3, 0), stream[0].position - stream[240].position);
    }

    [Fact]
    public void A_loop_list_filled_from_Lua_makes_only_the_visible_rows_and_reuses_them_when_dragged()
    {
        TestGame.Reset();
        StartLua();
        // The cells are 40 high and the list is 100 high.
        string cell = WriteView("ListCell", "ListCell : RectTransform{sizeDelta=100,40}");
        GameObject list = new GameObject("List", typeof(RectTransform));
        ((RectTransform)list.transform).sizeDelta = new Vector2(100, 100);
        LoopVerticalScrollRect scroll = list.AddComponent<LoopVerticalScrollRect>();
        scroll.content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
        scroll.content.SetParent(list.transform, false);
        // prefabSource names the Resources path of the cell to instantiate.
        scroll.prefabSource.prefabName = cell;

        LuaScriptMgr.lua.DoString("function fill(list, n) list:RefillCells(n) end", "=test");
        // 20 rows of 40 give a content height of 800, yet only four cells are made.
        LuaScriptMgr.lua.GetFunction("fill").Call(scroll, 20);
        Assert.Equal(4, scroll.content.childCount);
        Assert.Equal(800, scroll.content.sizeDelta.y);

        // The 100-unit drag is passed straight to OnDrag, with no pointer input.
        scroll.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(0, 100) });
        Host.RunFrames(1);
        Assert.Equal(4, scroll.content.childCount);
        // A cell's row is its top offset divided by the 40 cell height. After the drag the rows
        // are 2 to 5, so the same four cells were moved down rather than new ones made.
        float[] rows = scroll.content.Cast<Transform>().Select(t => -((RectTransform)t).anchoredPosition.y / 40).OrderBy(y => y).ToArray();
        Assert.Equal(new float[] { 2, 3, 4, 5 }, rows);
    }
}
