// Jobs J30 (C_Animator2D: 8-direction sprite-sheet roles with their Lua API), J32 (effects and
// image helpers) and J33 (D_SoundManager), and the rules they rest on: direction sectors, frame
// stepping and delays. Roles are built as their views hold them (the editor's bake of the clips
// and sprite rectangles is written by the test); sprite data, sheets and atlases are files the
// test writes under Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;
using Clip = C_Animator2D.AnimClip2D;

public class VisualsTests
{
    /// <summary>
    /// Runs one Lua expression by prefixing it with "return" and hands back its first result;
    /// LuaScriptMgr.lua must already exist, so StartLua or TestGame.Boot has to run first.
    /// </summary>
    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    /// <summary>
    /// The game is reset and the main script written before the manager is created and started.
    /// Each call therefore begins from a fresh Lua state holding only this script.
    /// </summary>
    static void StartLua(string main)
    {
        TestGame.Reset();
        TestGame.WriteLua("main", main);
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();
    }

    /// <summary>
    /// Collects the messages of exactly one level while the action runs and during one more frame,
    /// so messages raised on the next update are caught too. Other levels are ignored:
    /// Logged(LogType.Warning, ...) never returns errors.
    /// </summary>
    static List<string> Logged(LogType level, Action action)
    {
        var logged = new List<string>();
        Application.LogCallback log = (text, stack, type) =>
        {
            if (type == level)
                logged.Add(text);
        };
        Application.logMessageReceived += log;
        try
        {
            action();
            Host.RunFrames(1);
        }
        finally
        {
            // Unsubscribing in finally keeps a throwing action or a failed assertion from leaving
            // the handler attached, where it would go on collecting into a dead list.
            Application.logMessageReceived -= log;
        }
        return logged;
    }

    // A folder under Resources for the files of one test; returns its full path.
    static string Res(string folder)
    {
        // The folder sits under the data path's Resources, so Resources.Load finds the files as
        // "folder/name" with no extension.
        string dir = Path.Combine(TestGame.DataPath, "Resources", folder);
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Sprite data lines "anim_dir/sprite;x;y;w;h", 16x32 cells of a 256x128 sheet, row by row.
    static string Sheet(string anim, string prefix, Func<int, int> framesOfDir, ref int cell)
    {
        string lines = "";
        // Directions 0..7, each with framesOfDir(d) frames lettered a, b, c...; for example
        // "walk_2/w2a" is the first frame of direction 2.
        for (int d = 0; d < 8; d++)
            for (int f = 0; f < framesOfDir(d); f++, cell++)
                lines += anim + "_" + d + "/" + prefix + d + (char)('a' + f) + ";" + cell % 16 * 16 + ";" + cell / 16 * 32 + ";16;32\r\n";
        return lines;
    }

    // A role from its view: C_Animator2D with its quad child anim2d (a loaded view wakes only in
    // its instances; o_animator and its clip list are the serializer's).
    static C_Animator2D Template(string name)
    {
        // The prefab is written as text: a root holding C_Animator2D and a child anim2d holding a
        // MeshFilter and MeshRenderer. The loaded asset itself is returned, not an instance, so
        // callers set its fields before Spawn copies it.
        File.WriteAllText(Path.Combine(Res("VisualsViews"), name + ".prefab"), name + " : C_Animator2D\n  anim2d : MeshFilter MeshRenderer\n");
        return Resources.Load<GameObject>("VisualsViews/" + name).GetComponent<C_Animator2D>();
    }

    /// <summary>
    /// Fills all eight directions with the same frame count; sprite names default to name +
    /// direction + frame (e.g. "idle01"), or come from sprite(d, f) when it is given.
    /// </summary>
    static Clip MakeClip(string name, int frames, string next, float speed, Func<int, int, string> sprite = null)
    {
        var clip = new Clip(name) { o_nextAnimName = next, o_speed = speed };
        for (int d = 0; d < 8; d++)
            clip.o_uint2Ds[d] = new C_Animator2D.AnimUnit2D { o_texNames = Enumerable.Range(0, frames).Select(f => sprite != null ? sprite(d, f) : name + d + f).ToArray() };
        return clip;
    }

    // The editor's bake: clips plus the sprite rectangles as serialized lists (16x16 cells of the
    // 256x256 sheet "baked_sheet"); cells[sprite] is the cell of each sprite.
    static C_Animator2D Baked(Dictionary<string, int> cells, params Clip[] clips)
    {
        C_Animator2D t = Template("Baked");
        t.o_animator.o_clip2Ds.AddRange(clips);
        t.o_texture2Ds = new[] { new Texture2D(256, 256) { name = "baked_sheet" } };
        // A single placeholder offset entry, with a zero offset.
        t.offectDatasKeys = new List<string> { "unused" };
        t.offectDatasValues = new List<Vector2> { Vector2.zero };
        t.o_spriteDatasTexNames = new List<string>();
        t.o_spriteDatasAnimNames = new List<string>();
        t.o_spriteDatasImageNames = new List<string>();
        t.o_spriteDatasValues = new List<int>();
        foreach (Clip clip in clips)
            for (int d = 0; d < 8; d++)
                foreach (string sprite in clip.o_uint2Ds[d].o_texNames)
                {
                    // The cell is taken from the count before insertion, so cells run 0, 1, 2...
                    // in clip, direction and frame order. The 17th sprite (cell 16) sits at x 0, y
                    // 16.
                    int cell = cells.Count;
                    cells[sprite] = cell;
                    t.o_spriteDatasTexNames.Add("baked_sheet");
                    t.o_spriteDatasAnimNames.Add(clip.name);
                    t.o_spriteDatasImageNames.Add(sprite);
                    // Five ints per sprite: direction, x, y, width, height.
                    t.o_spriteDatasValues.AddRange(new[] { d, cell % 16 * 16, cell / 16 * 16, 16, 16 });
                }
        return t;
    }

    /// <summary>
    /// A copy is made because a loaded view wakes only in its instances. With events given, every
    /// clip start and end is recorded as "name:state".
    /// </summary>
    static C_Animator2D Spawn(C_Animator2D template, List<string> events = null)
    {
        C_Animator2D anim = UnityEngine.Object.Instantiate(template.gameObject).GetComponent<C_Animator2D>();
        if (events != null)
            anim.SetAnimCallback((name, state) => events.Add(name + ":" + state));
        return anim;
    }

    // Runs frames and returns the sprites shown, one entry per change.
    static List<string> Shown(C_Animator2D anim, int frames)
    {
        var shown = new List<string> { anim.spriteName };
        for (int i = 0; i < frames; i++)
        {
            Host.RunFrames(1);
            if (shown[shown.Count - 1] != anim.spriteName)
                shown.Add(anim.spriteName);
        }
        return shown;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Compares the length of the difference against 1e-4, so float rounding in scale and
        // position products does not fail the test.
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// spawn keeps hero, onAnim and onDir in globals so that later chunks can reach them. Each
    /// callback receives a dummy self as its first argument. logged() returns the log joined by
    /// spaces and clears it; shown() reports clip, sprite, frame index and direction.
    /// </summary>
    const string RoleLua = @"
log = {}
function spawn(prefab)
    local go = LuaHelper.Instantiate(prefab, nil)
    hero = LuaHelper.AddMissingComponent(go, C_Animator2D.GetClassType())
    onAnim = LuaHelper.UnityActionStringInt({}, function(_, name, state) log[#log + 1] = name .. ':' .. state end)
    onDir = LuaHelper.UnityActionStringInt({}, function(_, name, dir) log[#log + 1] = name .. '@' .. dir end)
    hero:SetAnimCallback(onAnim)
    hero:SetDirectionTypeCallback(onDir)
end
function logged()
    local s = table.concat(log, ' ')
    log = {}
    return s
end
function shown()
    return hero.currentAnimName .. ' ' .. hero.spriteName .. ' ' .. hero.palyAnimIndex .. ' ' .. hero.last_directionType
end
";

    [Fact]
    public void J30_a_role_made_from_sprite_data_plays_from_Lua()
    {
        StartLua(RoleLua);
        string dir = Res("VisualsRole");
        int cell = 0;
        // Idle takes cells 0..15 and walk cells 16..39 of the 256x128 sheet: 16 columns of 16 px
        // and 4 rows of 32 px.
        File.WriteAllText(Path.Combine(dir, "hero_data.txt"), Sheet("idle", "i", d => 2, ref cell) + Sheet("walk", "w", d => 3, ref cell));
        File.WriteAllBytes(Path.Combine(dir, "hero_sheet.png"), new Texture2D(256, 128).EncodeToPNG());
        C_Animator2D template = Template("Hero");
        template.o_spriteDatas = new[] { Resources.Load<TextAsset>("VisualsRole/hero_data") };
        template.o_texture2Ds = new[] { Resources.Load<Texture2D>("VisualsRole/hero_sheet") };

        // One frame runs before spawn is called from Lua.
        Host.RunFrames(1);
        LuaScriptMgr.lua.GetFunction("spawn").Call(template.gameObject);
        var hero = (C_Animator2D)Lua("hero");
        Host.RunFrames(1);
        // Once it wakes, the role plays idle from frame 0, facing direction 0.
        Assert.Equal("idle i0a 0 0", Lua("shown()"));
        Material mat = hero.material;
        Assert.Equal("Custom/Role2D", mat.shader.name);
        Assert.Same(template.o_texture2Ds[0], mat.GetTexture("_MainTex"));
        // The texture scale is one cell over the sheet: 16/256 wide and 32/128 high.
        Assert.Equal(new Vector2(16 / 256f, 32 / 128f), mat.GetTextureScale("_MainTex"));
        Assert.Equal(Vector2.zero, mat.GetTextureOffset("_MainTex"));
        // The quad takes the sprite's pixel size times scaleRatio.
        AssertNear(new Vector3(16, 32, 1) * C_Animator2D.scaleRatio, hero.anim2d.localScale);
        // This is expected to be true even while idle plays and although the case differs from the
        // clip name; IsName on the role itself answers false for a clip it lacks.
        Assert.Equal(true, Lua("hero:GetCurrentAnimatorStateInfo(0):IsName('WALK')"));
        Assert.Equal(false, Lua("hero:IsName('run')"));
        Assert.Equal("anim2d", Lua("C_Animator2D.e_anim2d"));

        // SetInteger(name, 1) plays a clip at once: the old one ends, the new one starts.
        LuaScriptMgr.lua.DoString("hero:SetInteger('Walk', 1)", "=test");
        // State 1 marks the old clip's end and 0 the new clip's start, in that order.
        Assert.Equal("idle:1 walk:0", Lua("logged()"));
        Assert.Equal("walk w0a 0 0", Lua("shown()"));
        // walk's first sprite is cell 16, the first cell of the second row: offset (0, 32/128).
        Assert.Equal(new Vector2(0, 32 / 128f), mat.GetTextureOffset("_MainTex"));

        // Turning the role shows the same frame of the new direction (cell 16 + 2 * 3 = 22).
        hero.o_2dAngles.localEulerAngles = new Vector3(0, 90, 0);
        // A yaw of 90 falls in direction 2. The frame index stays 0, so the sprite is w2a at cell
        // 16 + 2 * 3 = 22, x = 6 * 16.
        Host.RunFrames(1);
        Assert.Equal("walk@2", Lua("logged()"));
        Assert.Equal("walk w2a 0 2", Lua("shown()"));
        Assert.Equal(new Vector2(6 * 16 / 256f, 32 / 128f), mat.GetTextureOffset("_MainTex"));

        // A speed below 0.01 is refused; speed 4 steps the 5 fps clip 20 times a second. A clip
        // made from sprite data has no next clip: after its last frame the role holds still.
        Assert.Single(Logged(LogType.Warning, () => LuaScriptMgr.lua.DoString("hero.speed = 0", "=test")));
        Assert.Equal(1.0, Lua("hero.speed"));
        LuaScriptMgr.lua.DoString("hero.speed = 4", "=test");
        // The setter reschedules the next step at once: 1 / (5 * 4) = 0.05 s ahead.
        Assert.Equal(1 / 20f, hero.lastRefreshTime - Time.time, 4);
        TestGame.RunUntil(() => hero.palyAnimIndex == 2, 2);
        Assert.Equal("walk w2c 2 2", Lua("shown()"));
        // "walk:1" is the end of the clip. The extra frames that follow show that nothing else
        // starts.
        TestGame.RunUntil(() => (string)Lua("logged()") == "walk:1", 2);
        Host.RunFrames(5);
        // float.MaxValue as the next refresh time means no step is scheduled.
        Assert.Equal(float.MaxValue, hero.lastRefreshTime);
        Assert.Equal("walk w2c", hero.currentAnimName + " " + hero.spriteName);

        // Removed callbacks are no longer called; an unknown clip changes nothing.
        LuaScriptMgr.lua.DoString("hero:SetAnimCallbackRemove(onAnim) hero:SetDirectionTypeCallbackRemove(onDir) hero:SetInteger('Idle', 1) hero:SetInteger('Fly', 1)", "=test");
        hero.o_2dAngles.localEulerAngles = new Vector3(0, 180, 0);
        Host.RunFrames(1);
        Assert.Equal("", Lua("logged()"));
        Assert.Equal("idle i4a 0 4", Lua("shown()"));
        // pcall returns false plus the error message; the test reads the message as the second
        // value.
        Assert.Contains("does not have a constructor", (string)Lua("select(2, pcall(C_Animator2D.New))"));
    }

    [Fact]
    public void Yaw_picks_one_of_eight_45_degree_sectors_centred_on_the_axes()
    {
        TestGame.Reset();
        var cells = new Dictionary<string, int>();
        // The slow 0.5 speed keeps every direction on frame 0 through the frames this test runs.
        C_Animator2D anim = Spawn(Baked(cells, MakeClip("idle", 2, "idle", 0.5f)));
        var turns = new List<string>();
        anim.SetDirectionTypeCallback((name, dir) => turns.Add(name + "@" + dir));
        Host.RunFrames(1);
        float[] yaws = { 22.4f, 22.6f, 90f, 157.4f, 157.6f, 200f, -30f, 337.6f };
        int[] sectors = { 0, 1, 2, 3, 4, 4, 7, 0 };
        for (int i = 0; i < yaws.Length; i++)
        {
            anim.o_2dAngles.localEulerAngles = new Vector3(0, yaws[i], 0);
            Host.RunFrames(1);
            Assert.Equal(sectors[i], anim.last_directionType);
            Assert.Equal("idle" + sectors[i] + "0", anim.spriteName);
            // Each sprite of the baked sheet is a 16x16 cell, so its offset is its column and row
            // times 16, over 256.
            Assert.Equal(new Vector2(cells[anim.spriteName] % 16 * 16 / 256f, cells[anim.spriteName] / 16 * 16 / 256f), anim.material.GetTextureOffset("_MainTex"));
        }
        // A callback fires only when the direction changes. The first direction, 22.4 (still 0)
        // and 200 (still 4) add nothing, which leaves six entries.
        Assert.Equal(new[] { "idle@1", "idle@2", "idle@3", "idle@4", "idle@7", "idle@0" }, turns);
    }

    [Fact]
    public void Frames_step_by_speed_reverse_chain_to_the_next_clip_and_obey_interrupt_priority()
    {
        TestGame.Reset();
        // At this speed a step is due on every frame, so each RunFrames(1) advances exactly one
        // frame.
        const float fast = 1e6f;
        Clip attack = MakeClip("attack", 3, "idle", fast);
        attack.o_animIsBreak = false;
        attack.o_animBreakPriority = 1;
        Clip hurt = MakeClip("hurt", 1, "idle", fast);
        hurt.o_animBreakPriority = 2;
        Clip die = MakeClip("die", 3, "", fast);
        die.o_isPlayback = true;
        var events = new List<string>();
        C_Animator2D anim = Spawn(Baked(new Dictionary<string, int>(), MakeClip("idle", 2, "idle", fast), attack, hurt, die, MakeClip("run", 2, "run", fast), MakeClip("walk", 2, "walk", 5)), events);

        // One step a frame at this speed; idle chains to itself.
        Assert.Equal(new[] { "idle00", "idle01", "idle00", "idle01" }, Shown(anim, 3));
        // A clip chaining to itself still reports its end and then a fresh start.
        Assert.Equal(new[] { "idle:1", "idle:0" }, events);
        events.Clear();

        // attack can't be broken by a lower or equal priority; hurt (2) breaks it and chains to idle.
        anim.SetInteger("Attack", 1);
        anim.SetInteger("Run", 1);
        Assert.Equal("attack00", anim.spriteName);
        anim.SetInteger("Hurt", 1);
        // hurt has a single frame; after one frame it ends and chains to idle.
        Assert.Equal(new[] { "hurt00", "idle00" }, Shown(anim, 1));
        Assert.Equal(new[] { "idle:1", "attack:0", "attack:1", "hurt:0", "hurt:1", "idle:0" }, events);

        // The clip that plays doesn't restart; a clip runs to its end and chains to its next clip.
        anim.SetInteger("Run", 1);
        Host.RunFrames(1);
        anim.SetInteger("Run", 1);
        Assert.Equal("run01", anim.spriteName);
        anim.SetInteger("Attack", 1);
        Assert.Equal(new[] { "attack00", "attack01", "attack02", "idle00" }, Shown(anim, 3));

        // A reversed clip shows its frames last to first; without a next clip the role then holds.
        anim.SetInteger("Die", 1);
        // The run asks for five frames but gets three entries: once die00 shows, the role holds
        // with no clip and no scheduled step.
        Assert.Equal(new[] { "die02", "die01", "die00" }, Shown(anim, 5));
        Assert.Null(anim.lastClip2D);
        Assert.Equal(float.MaxValue, anim.lastRefreshTime);

        // A frame lasts 1 / (clip speed * speed) seconds.
        anim.SetInteger("Walk", 1);
        // walk at clip speed 5 gives 1 / 5 = 0.2 s per frame; speed 2 reschedules to 1 / (5 * 2) =
        // 0.1 s.
        Assert.Equal(0.2f, anim.lastRefreshTime - Time.time, 4);
        anim.speed = 2;
        Assert.Equal(0.1f, anim.lastRefreshTime - Time.time, 4);
        float due = anim.lastRefreshTime;
        // The step lands no earlier than it was due, and the next one is scheduled a full 0.1 s
        // after it.
        TestGame.RunUntil(() => anim.spriteName == "walk01", 2);
        Assert.True(Time.time >= due);
        Assert.Equal(0.1f, anim.lastRefreshTime - Time.time, 4);
    }

    [Fact]
    public void Clips_come_from_an_atlas_or_from_sprite_data_whose_faults_are_logged_and_skipped()
    {
        TestGame.Reset();
        string dir = Res("VisualsClips");
        // Eight atlas sprites "Stand0".."Stand7", each 32x64.
        File.WriteAllText(Path.Combine(dir, "hero.spriteatlas"), string.Concat(Enumerable.Range(0, 8).Select(d => "Stand" + d + " 32 64\n")));
        C_Animator2D fromAtlas = Template("AtlasHero");
        fromAtlas.spriteAtlas = Resources.Load<SpriteAtlas>("VisualsClips/hero");
        // The empty sprite data array leaves the clip list as the only source of clips.
        fromAtlas.o_spriteDatas = new TextAsset[0];
        fromAtlas.o_animator.o_defAnimName = "stand";
        fromAtlas.o_animator.o_clip2Ds.Add(MakeClip("stand", 1, "", 5, (d, f) => "stand" + d));
        C_Animator2D anim = Spawn(fromAtlas);
        anim.SetInteger("Stand", 1);
        // The sprite name is the clip's lowercase frame name, while the texture is the atlas
        // sprite with the capitalised name. A whole atlas texture gets a texture scale of one.
        Assert.Equal("stand0", anim.spriteName);
        Assert.Equal("Stand0", anim.material.GetTexture("_MainTex").name);
        Assert.Equal(Vector2.one, anim.material.GetTextureScale("_MainTex"));
        AssertNear(new Vector3(32, 64, 1) * C_Animator2D.scaleRatio, anim.anim2d.localScale);

        // Sprite data: dir 5 of hurt has 1 frame (logged, the clip still plays); a line with a bad
        // number and a clip without all 8 directions are logged and skipped. Offsets move the quad
        // against the sprite's own offset, in sprite pixels.
        int cell = 0;
        // The data holds idle in cells 0..15 and hurt in 15 more cells (direction 5 has one
        // frame), then a line whose direction is not a number, then a jump clip with direction 0
        // only.
        string data = Sheet("idle", "i", d => 2, ref cell) + Sheet("hurt", "h", d => d == 5 ? 1 : 2, ref cell) + "broken_x/zz;1;2;3;4\njump_0/j0a;0;0;16;32\n";
        File.WriteAllText(Path.Combine(dir, "data.txt"), data);
        // The offset text holds entries "sprite_x_y" separated by '#': i0a is (4, 8) and i0b is
        // (-4, 0).
        File.WriteAllText(Path.Combine(dir, "offect.txt"), "i0a_4_8#i0b_-4_0");
        File.WriteAllBytes(Path.Combine(dir, "sheet.png"), new Texture2D(256, 128).EncodeToPNG());
        C_Animator2D fromData = Template("DataHero");
        fromData.o_spriteDatas = new[] { Resources.Load<TextAsset>("VisualsClips/data") };
        fromData.o_texture2Ds = new[] { Resources.Load<Texture2D>("VisualsClips/sheet") };
        fromData.offectTxt = Resources.Load<TextAsset>("VisualsClips/offect");
        C_Animator2D hero = null;
        List<string> errors = Logged(LogType.Error, () => hero = Spawn(fromData));
        Assert.Equal(3, errors.Count);
        // Each of the three errors is matched by a fixed message fragment, and the frame-count
        // error must also name hurt. The hurt clip is still built, with its one frame for
        // direction 5.
        Assert.Contains(errors, e => e.Contains("图片数量不一样") && e.Contains("hurt"));
        Assert.Contains(errors, e => e.Contains("图片数据解析"));
        Assert.Contains(errors, e => e.Contains("图片.错误"));
        Assert.Equal(new[] { "h5a" }, hero.o_animator.o_clipDic["hurt"].o_uint2Ds[5].o_texNames);

        Assert.Equal("i0a", hero.spriteName);
        // The quad moves against the offset: i0a is 16x32, so (-4 / 16 * 16, -8 / 32 * 32) * 0.028
        // = (-0.112, -0.224).
        AssertNear(new Vector3(-4 / 16f * 16 * 0.028f, -8 / 32f * 32 * 0.028f, 0), hero.anim2d.localPosition);
        TestGame.RunUntil(() => hero.spriteName == "i0b", 2);
        // i0b's (-4, 0) becomes +4 * 0.028 = 0.112 on x.
        AssertNear(new Vector3(4 / 16f * 16 * 0.028f, 0, 0), hero.anim2d.localPosition);

        // A clip that only the baked sprite lists name is built from them.
        C_Animator2D listed = Baked(new Dictionary<string, int>(), MakeClip("idle", 2, "idle", 0.5f));
        // With the clip list cleared, idle can only be rebuilt from the baked sprite lists; its
        // first sprite is idle00.
        listed.o_animator.o_clip2Ds.Clear();
        Assert.Equal("idle00", Spawn(listed).spriteName);
    }

    /// <summary>
    /// S_InitShadow is called with the GameObject and again with its Transform in the same frame;
    /// the test expects a single CharacterShadow. Effect_delayHide receives type 0 for one object
    /// and 2 for the other.
    /// </summary>
    const string EffectsLua = @"
function petrify(role)
    fx = LuaHelper.AddMissingComponent(role, ShihuaEffect.GetClassType())
    fx.bodyHeight = 2
    fx.weaponTop = 1.5
    fx.weaponBottom = 1
    fx.time = 0.4
    ShihuaEffect.S_InitShadow(role)
    ShihuaEffect.S_InitShadow(role.transform)
end
function hide(hit, buff)
    LuaHelper.Effect_delayHide(hit, 0.2, 0)
    LuaHelper.Effect_delayHide(buff, 0.3, 2)
end
";

    /// <summary>
    /// Creates a child of parent (a root object when parent is null) carrying a renderer of type T,
    /// whose shared material is new and uses the named shader.
    /// </summary>
    static T With<T>(string name, Transform parent, string shader) where T : Renderer
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        T r = go.AddComponent<T>();
        r.sharedMaterial = new Material(Shader.Find(shader));
        return r;
    }

    [Fact]
    public void J32_effects_set_their_material_values_over_frames()
    {
        GameMain main = TestGame.Boot(EffectsLua);

        // The grey image effect finds its shader in Resources/CustomShaderList and hands its
        // amount to its material each rendered frame.
        var grey = main.mainCamera.gameObject.AddMissingComponent<CameraGreyImageEffect>();
        grey.grayScaleAmount = 0.6f;
        Host.RunFrames(2);
        Assert.True(grey.enabled);
        Assert.Equal("Hidden/GreyImageEffectShader", grey.CurShader.name);
        // curMaterial is private, so it is read by reflection to check that the amount reaches the
        // material.
        var greyMat = (Material)typeof(CameraGreyImageEffect).GetField("curMaterial", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(grey);
        Assert.Same(grey.CurShader, greyMat.shader);
        Assert.Equal(0.6f, greyMat.GetFloat("_LuminosityAmount"));
        Assert.Null(ResourceManager.FindCustomShader("Hidden/Missing"));

        // Petrify: S_InitShadow (twice in one frame) rebuilds the role's CharacterShadow after
        // 0.1 s; the shadow finds the actor materials and follows the role and the light.
        new GameObject("CameraParent");
        var role = new GameObject("Role", typeof(Animator));
        Material body = With<SkinnedMeshRenderer>("body", role.transform, ShadowMgr.SHADOW_SHADER).material;
        Material weapon = With<SkinnedMeshRenderer>("weapen", role.transform, ShadowMgr.SHADOW_SHADER_PBR).material;
        Material cloak = With<MeshRenderer>("cloak", role.transform, "Standard").material;
        LuaScriptMgr.lua.GetFunction("petrify").Call(role);
        // The shadow does not exist straight after the call; it appears once the delay has passed.
        Assert.Null(role.GetComponent<CharacterShadow>());
        TestGame.RunUntil(() => role.GetComponent<CharacterShadow>() != null, 2);
        Assert.Single(role.GetComponents<CharacterShadow>());
        role.transform.position = new Vector3(3, 0, 4);
        Host.RunFrames(2);
        // Only the two renderers using the shadow shaders are listed; the cloak on Standard is
        // left out and its _WorldPos stays zero.
        Assert.Equal(new[] { body, weapon }, role.GetComponent<CharacterShadow>().mMatList);
        Assert.Equal(new[] { 0f, 2451f }, new[] { body.GetFloat("_index"), weapon.renderQueue });
        Assert.Equal(new Vector4(3, 0, 4, 0), body.GetVector("_WorldPos"));
        // The projection direction is forward rotated by Euler(54, 135, 0).
        AssertNear(Quaternion.Euler(54, 135, 0) * Vector3.forward, weapon.GetVector("_ShadowProjDir"));
        Assert.Equal(Vector4.zero, cloak.GetVector("_WorldPos"));

        // The body turns to stone over `time` real seconds; the weapon (heights 1..1.5 of 2) from
        // 0.1 s to 0.2 s; the animator is off while stone.
        float before = Time.realtimeSinceStartup;
        LuaScriptMgr.lua.DoString("fx.isStone = true", "=test");
        float after = Time.realtimeSinceStartup;
        // The Animator is disabled as soon as isStone is set, not on a later frame.
        Assert.False(role.GetComponent<Animator>().enabled);
        while (Time.realtimeSinceStartup - before < 0.45f)
        {
            float t0 = Time.realtimeSinceStartup;
            Host.RunFrames(1);
            float t1 = Time.realtimeSinceStartup;
            if (t1 - before < 0.4f)
                Assert.InRange(body.GetFloat("_Changing"), (t0 - after) / 0.4f - 1e-3f, (t1 - before) / 0.4f + 1e-3f);
            // Weapon checks apply only when the whole frame lies inside one window: zero before
            // 0.1 s, then (elapsed - 0.1) / 0.1 between 0.1 and 0.2 s.
            if (t1 - before < 0.1f)
                Assert.Equal(0f, weapon.GetFloat("_Changing"));
            else if (t0 - after > 0.1f && t1 - before < 0.2f)
                Assert.InRange(weapon.GetFloat("_Changing"), (t0 - after - 0.1f) / 0.1f - 1e-3f, (t1 - before - 0.1f) / 0.1f + 1e-3f);
            // The short sleep lets real time move between frames, so the loop crosses the 0.1 s
            // and 0.2 s windows in a bounded number of frames.
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(weapon.GetFloat("_Changing") > 0f);
        Assert.Equal(new[] { 1f, 1f }, new[] { body.GetFloat("_Changing"), weapon.GetFloat("_Changing") });
        LuaScriptMgr.lua.DoString("fx.isStone = false", "=test");
        // Clearing isStone re-enables the Animator at once but leaves _Changing at 1; the value
        // only starts falling on the next frame.
        Assert.Equal(1f, body.GetFloat("_Changing"));
        Assert.True(role.GetComponent<Animator>().enabled);
        Host.RunFrames(1);
        Assert.True(body.GetFloat("_Changing") < 1f);

        // Particle clipping to a UI rectangle: 200x100 at (1,2) on a canvas scaled 0.01.
        var canvas = new GameObject("Canvas").transform;
        canvas.localScale = Vector3.one * 0.01f;
        var rect = new GameObject("ClipRect", typeof(RectTransform)).GetComponent<RectTransform>();
        rect.SetParent(canvas, false);
        rect.sizeDelta = new Vector2(200, 100);
        rect.position = new Vector3(1, 2, 0);
        var fxRoot = new GameObject("Fx");
        // The root stays inactive while children are added, so the clip component's enable sees
        // every renderer.
        fxRoot.SetActive(false);
        fxRoot.transform.SetParent(canvas, false);
        Material sparks = With<ParticleSystemRenderer>("Sparks", fxRoot.transform, "Particles/Alpha Blended").material;
        fxRoot.transform.Find("Sparks").gameObject.AddComponent<ParticleSystem>();
        Material distort = With<ParticleSystemRenderer>("Distort", fxRoot.transform, "LK/Transparent/Tex2Distort").material;
        fxRoot.transform.Find("Distort").gameObject.AddComponent<ParticleSystem>();
        With<MeshRenderer>("Glow", fxRoot.transform, "Unlit/Texture");
        fxRoot.AddComponent<ParticlesEffectClip>().m_rectTrans = rect;
        fxRoot.SetActive(true);
        Host.RunFrames(1);
        Material glow = fxRoot.transform.Find("Glow").GetComponent<MeshRenderer>().sharedMaterial;
        // The alpha-blended particles and the mesh glow switch to the clip shader. The distort
        // material keeps its shader and gets _IsClip set to 1 instead.
        Assert.Equal(new[] { "Particles/ParticlesClipShader", "LK/Transparent/Tex2Distort", "Particles/ParticlesClipShader" },
            new[] { fxRoot.transform.Find("Sparks").GetComponent<Renderer>().sharedMaterial.shader.name, distort.shader.name, glow.shader.name });
        Assert.Equal(new Vector4(0, 1.5f, 2, 2.5f), glow.GetVector("_Area"));
        Assert.Equal(1f, distort.GetFloat("_IsClip"));
        // Moving the rectangle to x 3 takes effect only through another enable, which gives (2,
        // 1.5, 4, 2.5).
        rect.position = new Vector3(3, 2, 0);
        fxRoot.SetActive(false);
        fxRoot.SetActive(true);
        Assert.Equal(new Vector4(2, 1.5f, 4, 2.5f), distort.GetVector("_Area"));

        // The orb eases its shared material's _Fill toward Fill and puts the old value back.
        Material orbMat = With<MeshRenderer>("Orb", null, "Custom/Orb").sharedMaterial;
        orbMat.SetFloat("_Fill", 0.2f);
        // A second renderer shares the same material, so the easing shows through both.
        With<MeshRenderer>("Orb2", null, "Custom/Orb").sharedMaterial = orbMat;
        var orb = GameObject.Find("Orb").AddComponent<OrbFill>();
        orb.Fill = 0.8f;
        for (int i = 0; i < 3; i++)
        {
            float fill = orbMat.GetFloat("_Fill");
            Host.RunFrames(1);
            // Each frame moves _Fill a fraction deltaTime * 5 of the remaining way to 0.8,
            // starting from the value read before that frame.
            Assert.Equal(Mathf.Lerp(fill, 0.8f, Time.deltaTime * 5), orbMat.GetFloat("_Fill"), 5);
        }
        // Destroying the component puts back the 0.2 that _Fill held when it started.
        UnityEngine.Object.Destroy(orb);
        Host.RunFrames(1);
        Assert.Equal(0.2f, orbMat.GetFloat("_Fill"));

        // A trail keeps the positions its object passed; TrailRendererPosReset empties it on enable.
        var trailGo = new GameObject("Trail", typeof(TrailRenderer), typeof(TrailRendererPosReset));
        for (int i = 0; i < 4; i++)
        {
            trailGo.transform.position = new Vector3(i, 0, 0);
            Host.RunFrames(1);
        }
        var trail = trailGo.GetComponent<TrailRenderer>();
        // One position is recorded for each of the four frames the object moved through.
        Assert.Equal(4, trail.positionCount);
        trailGo.SetActive(false);
        trailGo.SetActive(true);
        Assert.Equal(0, trail.positionCount);

        // Delayed hiding from Lua: Destroy (0) after 0.2 s, Active (2) after 0.3 s.
        var hit = new GameObject("Hit");
        var buff = new GameObject("Buff");
        LuaScriptMgr.lua.GetFunction("hide").Call(hit.transform, buff.transform);
        // Type 0 destroys the object, so hit compares equal to null; type 2 only deactivates buff,
        // which still exists afterwards.
        TestGame.RunUntil(() => hit == null, 2);
        Assert.True(buff.activeSelf);
        TestGame.RunUntil(() => !buff.activeSelf, 2);
        Assert.True(buff != null);
    }

    [Fact]
    public void Delays_count_scaled_time_or_real_time()
    {
        TestGame.Reset();
        var calls = new List<string>();
        // Two callbacks with the same 0.05 s interval, one on scaled time and one on real time.
        // The test later expects exactly two scaled calls over 0.3 s although six intervals fit.
        Tick.AddCallback(() => calls.Add("scaled"), 0.05f, 2, false);
        Tick.AddCallback(() => calls.Add("real"), 0.05f, 0, true);
        var doomed = new GameObject("Doomed", typeof(DestoryAfter));
        var hidden = new GameObject("Hidden");
        DelayDestroy delay = hidden.AddComponent<DelayDestroy>();
        delay.destroyType = DestroyType.Active;
        delay.deleyTime = 0.1f;
        var shadowed = new GameObject("Shadowed");
        // The shadow is built after 0.05 s of scaled time.
        ShihuaEffect.S_InitShadow(shadowed, 0.05f);

        // Paused game time: only the real-time callbacks run.
        Time.timeScale = 0;
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < 0.3f)
            Host.RunFrames(1);
        // Over 0.3 real seconds the real-time callback runs about every 0.05 s, so the count is
        // bounded loosely at 2..6 to allow for frame timing.
        Assert.InRange(calls.Count, 2, 6);
        Assert.DoesNotContain("scaled", calls);
        Assert.True(hidden.activeSelf);
        Assert.Null(shadowed.GetComponent<CharacterShadow>());

        Time.timeScale = 1;
        calls.Clear();
        float resumed = Time.time;
        // The loop waits on Time.time, so scaled delays that were frozen during the pause now
        // expire.
        while (Time.time - resumed < 0.3f)
            Host.RunFrames(1);
        Assert.Equal(2, calls.Count(c => c == "scaled"));
        Assert.False(hidden.activeSelf);
        Assert.NotNull(shadowed.GetComponent<CharacterShadow>());

        // DestoryAfter: 5 real seconds after it is enabled, even while paused.
        Time.timeScale = 0;
        Assert.True(doomed != null);
        TestGame.RunUntil(() => doomed == null, 7);
        Assert.True(Time.realtimeSinceStartup - start > 4.9f);
    }

    /// <summary>
    /// Each channel is derived from x and y so that pixels differ and stay within a byte for small
    /// sizes. Pixel (3, 1) is (180, 90, 30, 203).
    /// </summary>
    static Texture2D Painted(int w, int h)
    {
        var tex = new Texture2D(w, h);
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                tex.SetPixel(x, y, new Color32((byte)(x * 60), (byte)(y * 90), 30, (byte)(200 + x)));
        return tex;
    }

    [Fact]
    public void Image_helpers_resize_copy_grey_save_and_load_pictures_and_grey_out_UI()
    {
        TestGame.Reset();
        Texture2D src = Painted(4, 2);
        Texture2D half = GallaVan.C_Texture2D.S_压缩尺寸(src, new Vector2(2, 1));
        // Halving 4x2 to 2x1 keeps the pixels at columns 0 and 2 of row 0.
        Assert.Equal(new[] { src.GetPixel(0, 0), src.GetPixel(2, 0) }, half.GetPixels());
        Texture2D copy = GallaVan.C_Texture2D.S_复制图片(src);
        Assert.NotSame(src, copy);
        Assert.Equal(src.GetPixels32(), copy.GetPixels32());
        Assert.Null(GallaVan.C_Texture2D.S_复制图片(null));
        Color c = src.GetPixel(3, 1);
        Color g = GallaVan.C_Texture2D.S_图片灰度化(src).GetPixel(3, 1);
        // For pixel (3, 1) the grey value is (180 + 90 + 30) / 3 = 100 of 255, written to r, g and
        // b, with alpha unchanged.
        Assert.Equal((c.r + c.g + c.b) / 3, g.r, 2);
        Assert.Equal(new[] { g.r, g.r, c.a }, new[] { g.g, g.b, g.a });
        // The sprite rectangle (1, 0, 2, 2) is cut out into a texture of its own 2x2 size.
        Texture2D cut = GallaVan.C_Texture2D.S_SpriteToTexture2D(Sprite.Create(src, new Rect(1, 0, 2, 2), Vector2.zero));
        Assert.Equal(src.GetPixels(1, 0, 2, 2), cut.GetPixels());

        // Saved as PNG, read back from bytes and from files (file:// requests over frames).
        string dir = Path.Combine(TestGame.Root, "pictures");
        Directory.CreateDirectory(dir);
        string a = Path.Combine(dir, "a.png"), b = Path.Combine(dir, "b.png");
        GallaVan.C_Texture2D.S_SaveTexture(src, a);
        GallaVan.C_Texture2D.S_SaveTexture(half, b);
        // The 1, 1 size passed here gives way to the PNG's own 4x2, as the full pixel comparison
        // requires.
        Assert.Equal(src.GetPixels32(), GallaVan.C_Texture2D.S_GetTexture2d(File.ReadAllBytes(a), 1, 1).GetPixels32());
        var loaded = new Dictionary<int, Texture2D>();
        // Results arrive over later frames, keyed by index into the path array; b's size shows
        // that each file keeps its own dimensions.
        GallaVan.C_Texture2D.S_加载多张图片(GallaVan.C_Tools.mono, new[] { a, b }, (tex, i) => loaded[i] = tex);
        TestGame.RunUntil(() => loaded.Count == 2, 5);
        Assert.Equal(src.GetPixels32(), loaded[0].GetPixels32());
        Assert.Equal(new[] { 2, 1 }, new[] { loaded[1].width, loaded[1].height });

        // Greying a UI tree gives its images one shared grey material; ungreying restores the default.
        var panel = new GameObject("Panel", typeof(RectTransform), typeof(Image)).transform;
        var label = new GameObject("Label", typeof(RectTransform), typeof(Text)).transform;
        var icon = new GameObject("Icon", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        label.SetParent(panel);
        icon.transform.SetParent(label);
        UI00.C_UITools.S_SetUIGray(panel, true);
        Assert.Equal("Custom/GrayShader", icon.material.shader.name);
        // Both images end up holding the same material instance, not copies.
        Assert.Same(icon.material, panel.GetComponent<Image>().material);
        UI00.C_UITools.S_SetUIGray(panel, false);
        Assert.Same(icon.defaultMaterial, icon.material);
        UI00.C_UITools.S_SetUiLogoLight((RectTransform)panel, true);
        Assert.Equal(70f, panel.GetComponent<Image>().material.GetFloat("Flash Angle"));
    }

    [Fact]
    public void J33_the_sound_manager_plays_each_slot_from_Resources_Audio()
    {
        TestGame.Reset();
        var root = new GameObject("SoundManager");
        // The root stays inactive until all five slots and the manager exist, so the manager wakes
        // with them present. GetComponentsInChildren then lists the slots in child order: Bg,
        // Effect, UI, Role, Monster.
        root.SetActive(false);
        foreach (string slot in new[] { "Bg", "Effect", "UI", "Role", "Monster" })
            new GameObject(slot, typeof(AudioSource)).transform.SetParent(root.transform);
        D_SoundManager sound = root.AddComponent<D_SoundManager>();
        root.SetActive(true);
        AudioSource[] slots = root.GetComponentsInChildren<AudioSource>();
        Assert.Same(sound, D_SoundManager.Instance);
        Assert.All(slots, s => Assert.Equal(12f, s.maxDistance));

        sound.PlayBGAudio("bgm_main", true, 0.5f);
        sound.PlayAudioEffect("skill_hit", 0.8f);
        sound.PlayAudioUI("ui_click");
        sound.PlayAudioRole("skill_hit", 1, true);
        sound.PlayAudioMon("skill_hit");
        Assert.Equal(new[] { "bgm_main", "skill_hit", "ui_click", "skill_hit", "skill_hit" }, slots.Select(s => s.clip.name));
        Assert.All(slots, s => Assert.True(s.isPlaying));
        // Volumes not passed default to 1 (UI). Loop is taken from the argument given: true for Bg
        // and Role, and false for the effect.
        Assert.Equal(new[] { 0.5f, 0.8f, 1f }, new[] { slots[0].volume, slots[1].volume, slots[2].volume });
        Assert.Equal(new[] { true, false, true }, new[] { slots[0].loop, slots[1].loop, slots[3].loop });

        // Unknown names change nothing; only the effect slot logs it.
        Assert.Single(Logged(LogType.Error, () =>
        {
            sound.PlayAudioEffect("missing");
            sound.PlayBGAudio("missing");
        }));
        Assert.Equal("bgm_main", slots[0].clip.name);

        // One-shot clips end with their length (0.1 s, 0.25 s); loops go on.
        TestGame.RunUntil(() => !slots[1].isPlaying, 2);
        Assert.False(slots[2].isPlaying);
        Assert.True(slots[0].isPlaying && slots[3].isPlaying);
        sound.PlayAudioEffect("skill_hit");
        // A slot can be stopped by name or by index: 1 is the Effect slot in the order above.
        sound.StopPlayEffect("Role");
        Assert.False(slots[3].isPlaying);
        sound.StopPlayEffect(1);
        Assert.False(slots[1].isPlaying);
        sound.StopPlayBg();
        Assert.False(slots[0].isPlaying);

        // A clip played at a point, and an added source that can be found by its name.
        sound.PlayPointEffect("skill_hit", new Vector3(1, 2, 3), 0.7f);
        sound.AddAudioEffect("ui_click", "ClickLoop", 0.3f, true);
        // "One shot audio" is the temporary object Unity makes for a clip played at a point; it is
        // destroyed when the clip ends, which the final wait relies on.
        AudioSource point = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.Equal(new Vector3(1, 2, 3), point.transform.position);
        Assert.Equal(0.7f, point.volume);
        Assert.True(GameObject.Find("ClickLoop").GetComponent<AudioSource>().isPlaying);
        TestGame.RunUntil(() => point == null, 2);

        // The reconnect dialog's cancel button plays its sound through the manager, then calls back.
        var ui = new GameObject("Reconnect");
        var bg = new GameObject("bgImage", typeof(RectTransform), typeof(Image)).transform;
        bg.SetParent(new GameObject("Mask").transform);
        bg.parent.SetParent(ui.transform);
        foreach (string name in new[] { "TxtTip1", "TxtTip2" })
            new GameObject(name, typeof(RectTransform), typeof(Text)).transform.SetParent(bg);
        var cancel = new GameObject("CancelBtn", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        cancel.transform.SetParent(bg);
        int cancelled = 0;
        new NetworkReconnectUI(ui, () => cancelled++).InitShowText("Reconnecting");
        Assert.Equal("Reconnecting", bg.Find("TxtTip1").GetComponent<Text>().text);
        cancel.onClick.Invoke();
        Assert.Equal(1, cancelled);

        // Switching the manager off stops the music and the effects.
        sound.PlayBGAudio("bgm_main");
        sound.PlayAudioUI("ui_click", 1, true);
        // Deactivating the root stops the looping music and UI sound at once, with no frame
        // needed.
        root.SetActive(false);
        Assert.False(slots[0].isPlaying || slots[2].isPlaying);
    }
}
