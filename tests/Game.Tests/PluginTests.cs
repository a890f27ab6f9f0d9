// Jobs J31 (animations over frames, DOTween from Lua), J34 (pools) and J35 (JSON), and the rules they
// rest on: ease end values, pool limits, JSON arrays and nesting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DG.Tweening;
using GallaVan;
using Pathfinding.Serialization.JsonFx;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests here advance the game frame by frame through TestGame.RunUntil, Host.RunFrames and Wait,
/// then check what components, DOTween, Lua calls, JSON helpers and pools have left behind.
/// </summary>
public class PluginTests
{
    // Runs the action and returns the errors it logged.
    static List<string> Errors(Action action)
    {
        var errors = new List<string>();
        // Only Error and Exception entries are kept, so warnings and plain log lines never count
        // as failures.
        Application.LogCallback log = (text, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception)
                errors.Add(text);
        };
        Application.logMessageReceived += log;
        try
        {
            action();
        }
        finally
        {
            // Unsubscribing in finally stops the handler from collecting later tests' errors, even
            // when the action throws, for example from an Assert inside it.
            Application.logMessageReceived -= log;
        }
        return errors;
    }

    /// <summary>
    /// The component is added to a deactivated object so its Awake and OnEnable wait until the test
    /// has set its fields and calls SetActive(true).
    /// </summary>
    static T Inactive<T>(string name, params Type[] components) where T : Component
    {
        var go = new GameObject(name, components);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static void Wait(float seconds)
    {
        // The target is an absolute Time.time, and RunUntil gets the wait plus 5 seconds as its
        // limit.
        float end = Time.time + seconds;
        TestGame.RunUntil(() => Time.time >= end, seconds + 5);
    }

    [Fact]
    public void J31_stage_frame_and_path_animations_and_camera_followers_run_over_frames()
    {
        TestGame.Reset();
        // Capping the frame rate at 60 gives each 0.05-second interval a few frames, so every
        // sprite and texture can be sampled.
        Application.targetFrameRate = 60;
        // GameObjAnimtion: two stages, one after the other, then round again.
        var anim = Inactive<GameObjAnimtion>("Anim");
        // The first stage moves to local (2,0,0) and the second then scales to 3 linearly, each
        // over 0.2 s; the loop below stops once the scale reaches 3.
        anim.stages = new[]
        {
            new GameObjAnimtion.C_Stage { isUseLocalPosition = true, localPosition = new Vector3(2, 0, 0), duration = 0.2f },
            new GameObjAnimtion.C_Stage { isUseLocalScale = true, localScale = new Vector3(3, 3, 3), localScaleEase = Ease.Linear, duration = 0.2f },
        };
        // ImageSpreteAnimtion and Texture2dAnimtion: one frame each interval, hidden after the last.
        var sprites = new[] { "s0", "s1", "s2" }.Select(n => { var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); s.name = n; return s; }).ToArray();
        var image = Inactive<ImageSpreteAnimtion>("Sprites", typeof(RectTransform), typeof(Image));
        image.sprites = sprites;
        image.intervalTime = 0.05f;
        int imageEnds = 0;
        // With three sprites at 0.05 s each, the run ends after about 0.15 s, and the end event
        // must fire exactly once.
        image.d_playEndEvent = () => imageEnds++;
        var textures = new[] { new Texture2D(2, 2), new Texture2D(4, 4) };
        var tex = Inactive<Texture2dAnimtion>("Textures", typeof(MeshRenderer));
        tex.texture2s = textures;
        // The texture animator's current texture is read back from the material's _MainTex, so the
        // renderer needs a material to hold it.
        tex.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        tex.intervalTime = 0.05f;
        // Looping keeps this object active after its last texture, unlike the sprite animator,
        // which is checked to hide itself.
        tex.isLoop = true;
        // The followers: a camera looking at a target, a sign turned like the main camera.
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.rotation = Quaternion.Euler(30, 45, 0);
        var target = new GameObject("Player").transform;
        target.position = new Vector3(1, 0, 1);
        var follow = Inactive<MapCameraFollow>("MapCamera");
        follow.target = target;
        var sign = new GameObject("Sign").AddComponent<LookAtCamera>();
        sign.Init(RotaType.RotaByMainCamera);

        anim.gameObject.SetActive(true);
        image.gameObject.SetActive(true);
        tex.gameObject.SetActive(true);
        // The follower places itself when activated, before any frame runs.
        follow.gameObject.SetActive(true);
        // Worked offset: the target at (1,0,1) puts the camera at target plus (-27.2,32,-23.8);
        // with the target later at (5,0,5), the same offset gives (-22.2,32,-18.8).
        Assert.Equal(new Vector3(-26.2f, 32f, -22.8f), follow.transform.position);
        var seen = new HashSet<string>();
        var seenTex = new HashSet<Texture>();
        // Each frame records the sprite shown while the image object is still active, and the
        // current texture. The loop stops when the second stage has reached scale 3.
        TestGame.RunUntil(() =>
        {
            if (image.gameObject.activeSelf) seen.Add(image.image.sprite.name);
            seenTex.Add(tex.material.GetTexture("_MainTex"));
            return anim.transform.localScale == new Vector3(3, 3, 3);
        }, 5);
        Assert.Equal(new Vector3(2, 0, 0), anim.transform.localPosition);
        // The set is sorted because a HashSet has no order; the check is that each of the three
        // sprites was shown at least once.
        Assert.Equal(new[] { "s0", "s1", "s2" }, seen.OrderBy(n => n));
        Assert.False(image.gameObject.activeSelf);
        Assert.Equal(1, imageEnds);
        // Seeing two distinct textures means the looping animator switched at least once.
        Assert.Equal(2, seenTex.Count);
        Assert.True(tex.gameObject.activeSelf);

        target.position = new Vector3(5, 0, 5);
        // One frame is enough for the follower to keep the same offset from the moved target.
        Host.RunFrames(1);
        Assert.Equal(new Vector3(-22.2f, 32f, -18.8f), follow.transform.position);
        // The follower also faces the target, within 0.1 degrees.
        Assert.True(Vector3.Angle(follow.transform.forward, target.position - follow.transform.position) < 0.1f);
        // The sign matches the main camera's (30,45,0) rotation, within 0.01 degrees.
        Assert.True(Quaternion.Angle(cam.transform.rotation, sign.transform.rotation) < 0.01f);

        // C_PathAnimction walks through the points in turn; arrays of unequal length are refused.
        var walker = new GameObject("Walker").transform;
        var path = new C_PathAnimction(walker, anim, null);
        int ends = 0;
        path.d_AnimEndEvent = () => ends++;
        // The arrays here have lengths 1, 2 and 1, so S_Play logs an error instead of playing.
        Assert.Contains(Errors(() => path.S_Play(new[] { Vector3.one }, new[] { 1f, 2f }, new[] { 0.2f })), e => e.Contains("长度不相等"));
        path.S_Play(new[] { new Vector3(0, 0, 3), new Vector3(3, 0, 3) }, 10f);
        TestGame.RunUntil(() => ends == 1, 5);
        // This walker is only required to be within 0.5 units of the last point, unlike
        // C_PathAnimction2 below.
        Assert.True(Vector3.Distance(walker.position, new Vector3(3, 0, 3)) < 0.5f);

        // C_PathAnimction2 ends on its last target exactly.
        var walker2 = new GameObject("Walker2").transform;
        var path2 = new C_PathAnimction2();
        path2.S_Init(walker2);
        C_PathAnimction2 ended = null;
        // The end event passes the path object itself, so ended doubles as the finished flag.
        path2.d_EndEvent = p => ended = p;
        var marks = new[] { new Vector3(0, 0, 2), new Vector3(2, 0, 2) }.Select(p => { var t = new GameObject("Mark").transform; t.position = p; return t; }).ToArray();
        path2.S_Play(marks, 8f);
        TestGame.RunUntil(() => ended != null, 5);
        // Exact equality: the walker must sit on the last mark, not merely near it.
        Assert.Equal(new Vector3(2, 0, 2), walker2.position);
    }

    /// <summary>
    /// Resets the game, writes the code as the Lua main script, then creates and starts
    /// LuaScriptMgr so the script's functions exist; the returned state is used to call them.
    /// </summary>
    static LuaInterface.LuaState StartLua(string code)
    {
        TestGame.Reset();
        TestGame.WriteLua("main", code);
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();
        return LuaScriptMgr.lua;
    }

    [Fact]
    public void J31_DOTween_calls_made_from_Lua_move_values_over_frames_and_call_back_at_the_end()
    {
        // play starts three tweens at once: a 0.2 s fade to alpha 0 whose completion callback
        // counts into the Lua global faded, a 0.1 s outline colour change to red, and a 0.1 s
        // local-x ping-pong between 0 and 2. bad passes a Transform where a fading target is
        // expected.
        var lua = StartLua(@"
function play(image, outline, t)
    local fade = DOTweenModuleUI.DOFade(image, 0, 0.2)
    LuaHelper.SetEase(fade, 1)
    LuaHelper.TweeneronComplete(fade, function() faded = (faded or 0) + 1 end)
    DOTweenModuleUI.DOColor(outline, { r = 1, g = 0, b = 0, a = 1 }, 0.1)
    LuaHelper.doLocalPingPongX(t, 0, 2, 0.1)
end
function bad(t) DOTweenModuleUI.DOFade(t, 0, 1) end");
        Application.targetFrameRate = 60;
        var image = new GameObject("Icon", typeof(RectTransform)).AddComponent<Image>();
        var outline = image.gameObject.AddComponent<Outline>();
        var mover = new GameObject("Arrow").transform;
        Host.RunFrames(1);
        lua.GetFunction("play").Call(image, outline, mover);
        float maxX = 0f;
        // The largest x seen is tracked while waiting; the wait ends once faded is non-nil, which
        // means the 0.2 s fade has completed.
        TestGame.RunUntil(() => { maxX = Math.Max(maxX, mover.localPosition.x); return lua.DoString("return faded", "=t")[0] != null; }, 5);
        Assert.Equal(0f, image.color.a);
        Assert.Equal(new Color(1, 0, 0, 1), outline.effectColor);
        // Lua numbers come back as double, so the count is compared with 1.0.
        Assert.Equal(1.0, lua.DoString("return faded", "=t")[0]);
        // The ping-pong turned at 2 and is on its way back.
        Assert.Equal(2f, maxX);
        // The 0.1 s ping-pong had at least 0.2 s to run, so it peaked at 2 and is now below it.
        Assert.True(mover.localPosition.x < 2f);
        // A further 0.2 s shows that the completion callback fired only once.
        Wait(0.2f);
        Assert.Equal(1.0, lua.DoString("return faded", "=t")[0]);
        // A transform is not a fading target: the wrap raises a script error.
        var error = Assert.Throws<LuaInterface.LuaScriptException>(() => lua.GetFunction("bad").Call(mover));
        Assert.Contains("invalid arguments to method: DG.Tweening.DOTweenModuleUI.DOFade", error.Message);
    }

    [Fact]
    public void Every_ease_starts_at_the_start_value_and_lands_exactly_on_the_end_value()
    {
        TestGame.Reset();
        Application.targetFrameRate = 60;
        // Every member of the Ease enum is tested, Unset included.
        var eases = (Ease[])Enum.GetValues(typeof(Ease));
        var movers = eases.Select(e => new GameObject(e.ToString()).transform).ToArray();
        var low = new float[eases.Length];
        var high = new float[eases.Length];
        var mid = new float[eases.Length];
        int done = 0;
        for (int i = 0; i < eases.Length; i++)
        {
            // Starting at 0.3 instead of 0 lets an undershoot below the start show up; low and
            // high begin at that start.
            movers[i].localPosition = new Vector3(0.3f, 0, 0);
            low[i] = high[i] = 0.3f;
            // Each tween moves x from 0.3 to 1.9 over 0.3 s and counts its completion into done.
            movers[i].DOLocalMoveX(1.9f, 0.3f).SetEase(eases[i]).OnComplete(() => done++);
        }
        float start = Time.time;
        TestGame.RunUntil(() =>
        {
            for (int i = 0; i < eases.Length; i++)
            {
                float x = movers[i].localPosition.x;
                low[i] = Math.Min(low[i], x);
                high[i] = Math.Max(high[i], x);
                // mid keeps the last x sampled before 0.15 s, half the duration, for comparing the
                // shapes of the eases.
                if (Time.time - start < 0.15f) mid[i] = x;
            }
            return done == eases.Length;
        }, 5);
        for (int i = 0; i < eases.Length; i++)
            Assert.Equal(1.9f, movers[i].localPosition.x);
        float Mid(Ease e) => mid[Array.IndexOf(eases, e)];
        // Unset is DOTween's default, OutQuad; In eases lag behind Linear, Out eases run ahead.
        Assert.Equal(Mid(Ease.OutQuad), Mid(Ease.Unset));
        Assert.True(Mid(Ease.InCubic) < Mid(Ease.Linear) && Mid(Ease.Linear) < Mid(Ease.OutCubic));
        // Back eases swing past the ends, elastic ones past the end value.
        Assert.True(low[Array.IndexOf(eases, Ease.InBack)] < 0.3f);
        Assert.True(high[Array.IndexOf(eases, Ease.OutBack)] > 1.9f);
        Assert.True(high[Array.IndexOf(eases, Ease.OutElastic)] > 1.9f);
        // Bounce reaches the end value without going past it, so its highest x is exactly 1.9.
        Assert.Equal(1.9f, high[Array.IndexOf(eases, Ease.OutBounce)]);
    }

    [Fact]
    public void J35_Jsontext_round_trip_JsonParseUtil_getters_and_MapTemplate_parse()
    {
        // Clearing first keeps keys from earlier tests out of the written text.
        Jsontext.ClearData();
        Jsontext.SaveDictionary("name", "Li Lei");
        Jsontext.SaveDictionary("level", 12);
        Jsontext.SaveDictionary("speed", 2.5f);
        Jsontext.SaveDictionary("bag", new[] { 3, 4 });
        // Saving an existing key replaces its value in place, so level stays second in the output,
        // with 13.
        Jsontext.SaveDictionary("level", 13);
        Jsontext.SaveDictionary("gone", true);
        // After removal, gone does not appear in the output.
        Jsontext.RemoveDictionary("gone", null);
        string text = Jsontext.WriteData().ToString();
        Assert.Equal("{\"name\":\"Li Lei\",\"level\":13,\"speed\":2.5,\"bag\":[3,4]}", text);

        var row = (Dictionary<string, object>)Jsontext.ReadeData(text);
        Assert.Equal("Li Lei", row.TryGetString("name"));
        Assert.Equal(13, row.TryGetInt("level"));
        // The same stored number can be read both as int and as long.
        Assert.Equal(13L, row.TryGetLong("level"));
        Assert.Equal(2.5f, row.TryGetFloat("speed"));
        Assert.Equal(new[] { 3, 4 }, row.TryGetIntArr("bag"));
        Assert.Equal(new[] { 3f, 4f }, row.TryGetFloatArr("bag"));
        // Two items fill x and y, and z is left at 0.
        Assert.Equal(new Vector3(3, 4, 0), row.TryGetIntArr("bag").TryGetVector3());
        // A missing key, a blank cell and a bad value give the default; only the bad value is logged.
        row["blank"] = "";
        row["bad"] = "x";
        var errors = Errors(() =>
        {
            Assert.Equal(7, row.TryGetInt("missing", 7));
            Assert.Equal(7, row.TryGetInt("blank", 7));
            Assert.Equal(7, row.TryGetInt("bad", 7));
        });
        // Only the unparsable value logs, and the message names the key and the default returned.
        Assert.Equal(new[] { "Int type parse error!bad,value=7" }, errors);
        // A null value, a row of another type or a blank row among rows does not stop the reading.
        row["none"] = null;
        // rows mixes int arrays with a blank string.
        row["rows"] = new object[] { new[] { 1 }, "", new[] { 2 } };
        Assert.Equal(7, row.TryGetInt("none", 7));
        // bag holds ints, so the string-array getter returns null instead of converting.
        Assert.Null(row.TryGetStringArray("bag"));
        // The blank row reads as null, the int rows are widened to float, and reading continues
        // past the blank row.
        Assert.Equal(new[] { new[] { 1f }, null, new[] { 2f } }, row.TryGetFloatDyadicArr("rows"));
        Assert.Equal(7, "x".IntTryParse(7));
        // Decimal text reads the same where the locale writes a decimal comma.
        var culture = CultureInfo.CurrentCulture;
        // de-DE uses a decimal comma, so all three readers must parse "1.25" as 1.25 regardless of
        // the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            row["text"] = "1.25";
            Assert.Equal((1.25f, 1.25, 1.25f), (row.TryGetFloat("text"), row.TryGetDouble("text"), "1.25".FloatTryParse()));
        }
        finally
        {
            // The culture is restored in finally so the change cannot leak into other tests when
            // an assertion fails.
            CultureInfo.CurrentCulture = culture;
        }
        // Blank or broken text reads as null; "\n" written as two characters is a new line.
        Assert.Null(Jsontext.ReadeData(""));
        Assert.Null(Jsontext.ReadeData("{\"a\":"));
        // The escape written as backslash-n in the JSON text reads back as a real line break.
        Assert.Equal("one\ntwo", ((Dictionary<string, object>)Jsontext.ReadeData("{\"t\":\"one\\ntwo\"}"))["t"]);

        var map = new MapTemplate();
        // There are two collision areas, the second one empty, and one half-transparent area; the
        // point coordinates mix integers and decimals.
        map.ParseJson(Jsontext.ReadeData(@"{""resName"":""map_101"",""desc"":""town"",""rowCount"":40,""colCount"":30,
            ""collisionDatas"":[{""areaData"":[{""pointPos"":{""x"":1.5,""y"":2},""pointGroup"":1,""orderIndex"":0,""collisionType"":3},
                                              {""pointPos"":{""x"":4,""y"":2.25},""pointGroup"":1,""orderIndex"":1,""collisionType"":3}]},
                                {""areaData"":[]}],
            ""halfTransparentDatas"":[{""areaData"":[{""pointPos"":{""x"":7,""y"":8},""pointGroup"":2,""orderIndex"":0,""collisionType"":1}]}]}"));
        Assert.Equal(("map_101", "town", 40, 30), (map.resName, map.desc, map.rowCount, map.colCount));
        // The empty area is dropped, leaving one collision area.
        Assert.Single(map.collisionDatas);
        var points = map.collisionDatas[0].areaData;
        Assert.Equal(new[] { new Vector2(1.5f, 2), new Vector2(4, 2.25f) }, points.Select(p => p.pointPos));
        Assert.Equal(new[] { 0, 1 }, points.Select(p => p.orderIndex));
        Assert.Equal(3, points[1].collisionType);
        Assert.Equal(new Vector2(7, 8), map.halfTransparentDatas[0].areaData[0].pointPos);
        Assert.Equal(2, map.halfTransparentDatas[0].areaData[0].pointGroup);
    }

    [Fact]
    public void JSON_arrays_take_their_items_type_and_nest()
    {
        // The row covers each array shape: int and long ranges, doubles, strings, mixed items with
        // a null, jagged int, float and string grids, objects holding nested objects, and an empty
        // array.
        var row = (Dictionary<string, object>)Jsontext.ReadeData(@"{
            ""ints"":[1,2],""big"":[10000000000,20000000000],""floats"":[0.5,1.5],""names"":[""a"",""b""],""mixed"":[1,""a"",null],
            ""grid"":[[1,2],[3]],""curve"":[[1,2],[0.5]],""words"":[[""x""],[""y"",""z""]],""rows"":[{""id"":1},{""id"":2,""sub"":{""ok"":true}}],
            ""empty"":[]}");
        Assert.IsType<int[]>(row["ints"]);
        // Values beyond int range make the whole array a long[].
        Assert.IsType<long[]>(row["big"]);
        // The long getter widens an int[].
        Assert.Equal(new[] { 1L, 2L }, row.TryGetLongArr("ints"));
        Assert.Equal(new[] { 0.5, 1.5 }, row.TryGetDoubleArr("floats"));
        Assert.Equal(new[] { 0.5f, 1.5f }, row.TryGetFloatArr("floats"));
        Assert.Equal(new[] { "a", "b" }, row.TryGetStringArr("names"));
        // The mixed array keeps each item's own type, with 1 as an int.
        Assert.Equal(new object[] { 1, "a", null }, row.TryGetObjectArr("mixed"));
        Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3 } }, row.TryGetIntDyadicArr("grid"));
        Assert.Equal(new[] { new[] { 1f, 2f }, new[] { 0.5f } }, row.TryGetFloatDyadicArr("curve"));
        // The float grid getter also widens int rows.
        Assert.Equal(new[] { new[] { 1f, 2f }, new[] { 3f } }, row.TryGetFloatDyadicArr("grid"));
        Assert.Equal(new[] { new[] { "x" }, new[] { "y", "z" } }, row.TryGetStringDyadicArr("words"));
        // Object items come back as dictionaries, which the same getters can read.
        var rows = row.TryGetObjectArr("rows").Cast<Dictionary<string, object>>().ToArray();
        Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.TryGetInt("id")));
        Assert.True(((Dictionary<string, object>)rows[1].TryGetObject("sub")).TryGetBool("ok"));
        Assert.Empty(row.TryGetObjectArr("empty"));
        // A getter given an array of another item type logs and keeps the default.
        Assert.NotEmpty(Errors(() => Assert.Null(row.TryGetIntArr("floats"))));
        Assert.NotEmpty(Errors(() => Assert.Null(row.TryGetLongArr("big"))));

        // Written back, the nesting is kept.
        var builder = new System.Text.StringBuilder();
        // The parsed values are written back, and the output must reproduce the input text for
        // these keys, in insertion order.
        new JsonWriter(builder).Write(new Dictionary<string, object> { { "grid", row["grid"] }, { "rows", row["rows"] }, { "mixed", row["mixed"] } });
        Assert.Equal("{\"grid\":[[1,2],[3]],\"rows\":[{\"id\":1},{\"id\":2,\"sub\":{\"ok\":true}}],\"mixed\":[1,\"a\",null]}", builder.ToString());
    }

    // Writes views into the run's Resources and lists them in its filelist (read when GameMain boots).
    static void AddViews(params string[] paths)
    {
        // The list holds two lines per view, the file name then the path under Resources; blank
        // lines are dropped before new entries are added.
        string list = TestGame.DataPath + "/Resources/filelist.txt";
        var lines = File.ReadAllLines(list).Where(l => l.Length > 0).ToList();
        foreach (string path in paths)
        {
            string name = Path.GetFileName(path);
            Directory.CreateDirectory(Path.GetDirectoryName(TestGame.DataPath + "/Resources/" + path));
            File.WriteAllText(TestGame.DataPath + "/Resources/" + path + ".prefab", name + "\n  Glow\n");
            // A path already listed is not added again, so repeated calls with the same views
            // leave the list unchanged.
            if (!lines.Contains(path))
                lines.AddRange(new[] { name, path });
        }
        File.WriteAllLines(list, lines);
    }

    static Transform[] Children(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
    }

    [Fact]
    public void J34_effects_played_from_Lua_come_from_the_pool_and_go_back_models_spawn_despawn_and_hide()
    {
        AddViews("Effect/fx_hit", "Model/npc_guard");
        // play calls Effect_PlayInParent with position (1,2,0), the identity rotation, scale 2 and
        // the given time.
        TestGame.Boot(@"
function play(parent, name, time)
    LuaHelper.Effect_PlayInParent(parent, name, { x = 1, y = 2, z = 0 }, { x = 0, y = 0, z = 0, w = 1 }, { x = 2, y = 2, z = 2 }, time)
end");
        var hero = new GameObject("Hero").transform;
        var play = LuaScriptMgr.lua.GetFunction("play");
        // Both spellings must find fx_hit, so the name lookup ignores case.
        play.Call(hero, "FX_Hit", 0.3);
        play.Call(hero, "fx_hit", 0.3);
        // An unknown effect name logs an error instead of throwing.
        var errors = Errors(() => play.Call(hero, "no_such_fx", 0.3));
        Assert.Contains(errors, e => e.Contains("Does not exist skillEffect:no_such_fx"));
        SpawnPool effects = ObjectFactory.Instance.pool;
        var shown = Children(hero);
        // Two plays give two children under the hero.
        Assert.Equal(2, shown.Length);
        Assert.All(shown, fx =>
        {
            Assert.StartsWith("fx_hit", fx.name);
            Assert.True(fx.gameObject.activeSelf);
            Assert.Equal(new Vector3(1, 2, 0), fx.localPosition);
            Assert.Equal(new Vector3(2, 2, 2), fx.localScale);
        });
        // Five were preloaded: three wait in the pool; after their time the two go back.
        Assert.Equal(3, Children(effects.transform).Count(t => !t.gameObject.activeSelf));
        Wait(0.4f);
        // After 0.4 s, which is past the 0.3 s play time, both effects have left the hero.
        Assert.Equal(0, hero.childCount);
        // All five are back under the pool and inactive.
        Assert.Equal(5, Children(effects.transform).Count(t => !t.gameObject.activeSelf && t.name.StartsWith("fx_hit")));

        // Models: a pool per map, spawned upright at 52 degrees, despawned and hidden.
        ObjectFactory factory = ObjectFactory.Instance;
        factory.CreateModlePool(101);
        SpawnPool models = factory.modlePool;
        Transform a = factory.Spawn("NPC_Guard");
        Transform b = factory.Spawn("npc_guard", PoolResType.Model, 2);
        Assert.NotSame(a, b);
        Assert.Same(models.transform, a.parent);
        // The model is rotated 52 degrees about x, compared within 0.01 through eulerAngles.
        Assert.True(Vector3.Distance(new Vector3(52, 0, 0), a.eulerAngles) < 0.01f);
        factory.DespawnModel(a);
        Assert.False(a.gameObject.activeSelf);
        factory.Spawn("npc_guard");
        // After three spawns and one despawn, the test expects five children under the model pool.
        Assert.Equal(5, models.transform.childCount);
        factory.HideAllModles();
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        // An unknown model gives null along with a logged error.
        Assert.NotEmpty(Errors(() => Assert.Null(factory.Spawn("no_such_npc"))));
        // A new map's pool replaces the old one with its models.
        factory.CreateModlePool(102);
        // Unity destroys objects at the end of the frame, so a frame must run before the old pool
        // and its models compare equal to null.
        Host.RunFrames(1);
        Assert.True(models == null && a == null);
        // The new pool hands out a fresh object, not the destroyed one.
        Assert.NotSame(a, factory.Spawn("npc_guard"));
    }

    [Fact]
    public void Pool_limits_effects_are_culled_to_their_limit_models_kept_dead_objects_capped()
    {
        AddViews("Effect/fx_cull", "Model/npc_keep");
        TestGame.Boot("");
        ObjectFactory factory = ObjectFactory.Instance;
        factory.CreateModlePool(1);
        // Seven effects requested one after another must be seven distinct objects.
        var fx = Enumerable.Range(0, 7).Select(_ => factory.Spawn("fx_cull", PoolResType.Effect)).ToArray();
        var npcs = Enumerable.Range(0, 7).Select(_ => factory.Spawn("npc_keep")).ToArray();
        Assert.Equal(7, fx.Distinct().Count());
        foreach (var t in fx)
            factory.DespawnEffect(t);
        foreach (var t in npcs)
            factory.DespawnModel(t);
        // Effects are culled a second after, down to the limit of 5; models are never culled.
        Wait(0.5f);
        // At 0.5 s nothing has been culled yet, so all seven remain.
        Assert.Equal(7, Children(factory.pool.transform).Count(t => t.name.StartsWith("fx_cull")));
        Wait(1f);
        // After 1.5 s in all, two have been destroyed, leaving the limit of 5.
        Assert.Equal(5, Children(factory.pool.transform).Count(t => t.name.StartsWith("fx_cull")));
        // All seven despawned models stay.
        Assert.Equal(7, factory.modlePool.transform.childCount);

        // C_ObjectPool keeps up to defDeathMaxNumber dead objects per kind and destroys the rest.
        var destroyed = new List<GameObject>();
        var pool = NewPool(destroyed);
        pool.defDeathMaxNumber = 2;
        var used = Enumerable.Range(0, 4).Select(_ => pool.S_GetObj("tree", 1)).ToArray();
        foreach (var g in used)
            pool.S_SetToDeathList("tree", g);
        // With a cap of 2, the first two returned are kept and the third and fourth are destroyed,
        // in the order they were returned.
        Assert.Equal(new[] { used[2], used[3] }, destroyed);
        // Lowering the cap destroys the dead ones above it and keeps the others for reuse.
        pool.S_SetDeathMaxNumber("tree", 1);
        // Lowering the cap to 1 destroys used[1], the later of the two that were kept.
        Assert.Equal(used[1], destroyed.Last());
        // used[0] is the one kept, and it is handed out again.
        Assert.Same(used[0], pool.S_GetObj("tree", 1));
        Host.RunFrames(1);
        // After the frame that carries out Destroy, only used[0] is left under the father, since
        // every created object was parented there.
        Assert.Equal(1, pool.ObjectPoolFather.childCount);
    }

    static C_ObjectPool<string, GameObject> NewPool(List<GameObject> destroyed = null)
    {
        var pool = new C_ObjectPool<string, GameObject>();
        // New objects go under the pool's father transform. Death only deactivates them, and
        // destroy records the object, when a list was given, before destroying it.
        pool.d_ObjCreateEvent = id => { var g = new GameObject(id); g.transform.SetParent(pool.ObjectPoolFather); return g; };
        pool.d_ObjDeathEvent = (id, g) => g.SetActive(false);
        pool.d_ObjDestroyEvent = (id, g) => { destroyed?.Add(g); UnityEngine.Object.Destroy(g); };
        return pool;
    }

    class Arrow : CS_Util.I_WeObjectPool<string>
    {
        /// <summary>
        /// Counts constructions across all instances; a test resets it before relying on it.
        /// </summary>
        public static int made;
        public string kind;

        public Arrow()
        {
            made++;
        }

        /// <summary>
        /// The pool passes the kind when it initialises an item, and the test reads it back from
        /// kind.
        /// </summary>
        public void S_Init(string onlyId)
        {
            kind = onlyId;
        }
    }

    [Fact]
    public void J34_object_pools_save_each_scenes_peak_use_to_its_file_and_read_it_back()
    {
        TestGame.Reset();
        // The pool saves its per-scene numbers under this folder, and deleting the folder first
        // means the numbers come from this test alone.
        string dir = Application.persistentDataPath + "/OptimumObjNumberDat";
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
        var pool = NewPool();
        pool.SetScene("town");
        var trees = Enumerable.Range(0, 3).Select(_ => pool.S_GetObj("tree", 2)).ToArray();
        pool.S_GetObj("rock");
        pool.S_SetToDeathList("tree", trees[0]);
        Assert.False(trees[0].activeSelf);
        // Getting a tree after one was returned keeps the peak at 3, as the saved file later
        // shows.
        Assert.NotNull(pool.S_GetObj("tree"));
        // The returned tree sits under the pool's father object, whose name is built from the item
        // type.
        Assert.Equal("GameObject.ObjectPool.Father", trees[0].transform.parent.name);
        pool.S_SetToDeathList("tree", trees[1]);
        // Returning the same object twice logs an error.
        Assert.Contains(Errors(() => pool.S_SetToDeathList("tree", trees[1])), e => e.Contains("元素重复死亡"));
        pool.SetScene("field");
        // Leaving town writes one line per kind with its peak, 3 trees and 1 rock. field was never
        // used, so it gets no file.
        Assert.Equal(new[] { "<tree < 3 < 200", "<rock < 1 < 200" }, File.ReadAllLines(dir + "/town.txt"));
        Assert.False(File.Exists(dir + "/field.txt"));
        // Clearing a kind never given back leaves the others in use; without a death event nothing is given back.
        pool.Clear("stone");
        // Tree count: 3 taken, one returned, one taken again, one more returned, leaving 2 in use.
        Assert.Equal(2, pool.useDic["tree"].Count);
        pool.d_ObjDeathEvent = null;
        Assert.Contains(Errors(() => pool.S_SetToDeathList("tree", trees[2])), e => e.Contains("d_ObjDeathEvent"));

        // A new pool back in town reads the file; a new peak replaces its kind's number, the others stay.
        var again = NewPool();
        // Entering town reads the saved file back.
        again.SetScene("town");
        for (int i = 0; i < 5; i++)
            again.S_GetObj("rock");
        again.SetScene("field");
        // The rock peak of 5 replaces 1, and tree keeps its 3 from the file even though no trees
        // were taken.
        Assert.Equal(new[] { "<rock < 5 < 200", "<tree < 3 < 200" }, File.ReadAllLines(dir + "/town.txt"));
        // Without a create event there is nothing to give.
        Assert.NotEmpty(Errors(() => Assert.Null(new C_ObjectPool<string, GameObject>().S_GetObj("tree"))));
        Transform father = again.ObjectPoolFather;
        again.Clear();
        // Clear also removes the father object.
        Assert.True(father == null);

        // C_WeObjectPool makes its items in batches, initialised with their kind, and reuses the dead ones.
        Arrow.made = 0;
        var arrows = new C_WeObjectPool<string, Arrow>();
        // The first request makes a batch of two Arrows, and the second takes the other one, so
        // made stays at 2.
        Arrow first = arrows.S_GetObj<Arrow>("fire", 2);
        Arrow second = arrows.S_GetObj<Arrow>("fire", 2);
        Assert.Equal(("fire", 2), (second.kind, Arrow.made));
        arrows.S_SetToDeathList("fire", first);
        // The returned arrow is reused without a new construction.
        Assert.Same(first, arrows.S_GetObj<Arrow>("fire", 2));
        Assert.Equal(2, Arrow.made);
        Assert.Equal("Arrow.ObjectPool.Father", arrows.ObjectPoolFather.name);
        // An item given back after Clear is kept for reuse.
        arrows.Clear();
        arrows.S_SetToDeathList("fire", second);
        Assert.Same(second, arrows.S_GetObj<Arrow>("fire", 2));
    }
}
