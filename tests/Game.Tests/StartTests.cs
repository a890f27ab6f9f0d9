// Jobs J1 and J2: the boot of GameMain as the start joins it, the Lua entry and the frames.
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Shared Lua entry: Update counts frames, and LuaSendEvent, LuaError and LuaApplicationQuit
    /// record their calls in globals that the assertions read back through Lua().
    /// </summary>
    const string EntryLua = @"
events = {}
errors = {}
frames = 0
function Update() frames = frames + 1 end
function LuaSendEvent(id, ...) events[#events + 1] = id end
function LuaError(msg) errors[#errors + 1] = msg end
function LuaApplicationQuit() quitCalled = true end
";

    /// <summary>
    /// Evaluates an expression in the live Lua state and returns its first result. Lua numbers come
    /// back as double, hence the double casts and the 1.0-style expected values.
    /// </summary>
    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    [Fact]
    public void Boot_reads_config_starts_lua_and_loads_the_start_view()
    {
        GameMain main = TestGame.Boot(EntryLua + "booted = true");

        Assert.True(GameConfig.DebugMode);
        Assert.True(AssetBundleManager.ready);
        Assert.True(File.Exists(GameConfig.cachePath + "/first.txt"));
        Assert.Equal(true, Lua("booted"));
        Assert.NotNull(main._uiRoot.Find("UI_GameStart(Clone)").GetComponent<UI_GameStart>());
        Assert.NotNull(main._uiRoot.Find("UI_GameSplash(Clone)"));
    }

    [Fact]
    public void DoStart_calls_LuaEntry_with_the_scene_objects_and_frames_reach_lua()
    {
        GameMain main = TestGame.Boot(EntryLua + @"
function LuaEntry(uiRoot, uiCamera, mainCamera, dropItemParent)
    entry = { uiRoot, uiCamera, mainCamera, dropItemParent }
end
GameMain.DoStart()");
        // LuaEntry may not have run when Boot returns, so frames are run until the entry table
        // exists, for at most five seconds.
        TestGame.RunUntil(() => Lua("entry ~= nil").Equals(true), 5);

        Assert.Same(main._uiRoot, Lua("entry[1]"));
        Assert.Same(main._uiCamera, Lua("entry[2]"));
        Assert.Same(main.mainCamera, Lua("entry[3]"));
        Assert.Same(main._dropItemParent, Lua("entry[4]"));
        // The count is taken after the boot's frames, so three more frames must add exactly three
        // Update calls.
        double frames = (double)Lua("frames");
        Host.RunFrames(3);
        Assert.Equal(frames + 3, (double)Lua("frames"));
    }

    [Fact]
    public void A_repeated_lua_error_reaches_LuaError_once_pause_and_quit_reach_lua()
    {
        TestGame.Boot(EntryLua);
        LuaScriptMgr.lua.DoString("function Update() error('broken') end", "=test");
        Host.RunFrames(3);
        // Update throws on each of the three frames, yet exactly one message is expected.
        Assert.Equal(1.0, Lua("#errors"));
        Assert.Contains("broken", (string)Lua("errors[1]"));

        // Pauses in the first five seconds are not sent; later ones are event 1230.
        Host.ApplicationPause(true);
        Assert.Equal(0.0, Lua("#events"));
        // The scaled game clock must pass 5 before a pause is reported; RunUntil allows eight
        // wall-clock seconds to get there.
        TestGame.RunUntil(() => Time.time > 5, 8);
        Host.ApplicationPause(true);
        Assert.Equal(1230.0, Lua("events[1]"));

        Application.Quit();
        Assert.Equal(true, Lua("quitCalled"));
    }
}
