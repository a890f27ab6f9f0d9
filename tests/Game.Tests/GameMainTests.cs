// Jobs J4, J5 and J6: the message box, views and panels, and the logs of GameMain as the start joins it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CS_Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots the game through TestGame.Boot with the Lua stubs below, drives it frame by
/// frame through Host, and reads results back from Lua globals or the UI tree.
/// </summary>
public class GameMainTests
{
    /// <summary>
    /// These stubs let the tests check Lua calls from Lua itself: LuaSendEvent appends each id to
    /// events in call order, and the profile functions set profile to 'started' or 'ended'.
    /// </summary>
    const string EventsLua = @"
events = {}
function LuaSendEvent(id, ...) events[#events + 1] = id end
function startProfile() profile = 'started' end
function endProfile() profile = 'ended' end
";

    static object Lua(string expression)
    {
        // Prefixing "return " yields the expression's first value. Lua numbers come back as
        // double, which is why the tests compare against -1000.0 rather than -1000.
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    // Presses and releases the mouse over the button, as drawn by the UI camera.
    static void Click(GameMain main, Transform button)
    {
        // The button's world position is projected through the UI camera, so the click lands where
        // the button is drawn.
        Vector2 at = RectTransformUtility.WorldToScreenPoint(main._uiCamera, button.position);
        Input.SetMouse(at, true);
        // Press and release run in separate frames, so each is seen as its own input change.
        Host.RunFrames(1);
        Input.SetMouse(at, false);
        Host.RunFrames(1);
    }

    [Fact]
    public void Message_box_shows_its_labels_and_each_button_sends_its_event_and_closes_it()
    {
        GameMain main = TestGame.Boot(EventsLua);
        GameMain.showMessage("Update ready", "Later", "Now");
        // The box is found by its instantiated clone name under the UI root.
        Transform box = main._uiRoot.Find("UI_MessageBox(Clone)");
        Assert.Equal("Update ready", box.Find("m_GO_Go/m_Content_Text").GetComponent<Text>().text);
        Assert.Equal("Later", box.Find("m_GO_Go/Panel/m_Cancel_Btn/Text").GetComponent<Text>().text);

        // A second call while the box shows changes nothing.
        GameMain.showMessage("Other", "", "");
        Assert.Equal("Update ready", box.Find("m_GO_Go/m_Content_Text").GetComponent<Text>().text);

        Click(main, box.Find("m_GO_Go/Panel/m_Cancel_Btn"));
        Assert.Equal(-1000.0, Lua("events[1]"));
        // Unity's overloaded equality makes a destroyed object compare equal to null, even though
        // this reference still holds it.
        Assert.True(box == null);

        // Without a cancel label only the confirm button shows; confirm sends -1001.
        GameMain.showMessage("Retry?", "", "Retry");
        box = main._uiRoot.Find("UI_MessageBox(Clone)");
        Assert.False(box.Find("m_GO_Go/Panel/m_Cancel_Btn").gameObject.activeSelf);
        Click(main, box.Find("m_GO_Go/Panel/m_Ensure_Btn"));
        Assert.Equal(-1001.0, Lua("events[2]"));
    }

    [Fact]
    public void Views_panels_and_the_fps_counter_with_its_profile_button()
    {
        GameMain main = TestGame.Boot(EventsLua);
        main.LoadView("GameStart/UI_GameSplash");
        Assert.Equal("GameStart/UI_GameSplash", main._lastViewFile);

        GameObject panel = new GameObject("Bag");
        // Per these assertions, adding a panel hides it and registers it by name, and adding null
        // under an existing name returns false and removes that entry.
        Assert.True(main.AddPanel("bag", panel));
        Assert.False(panel.activeSelf);
        Assert.Same(panel, main.GetObjByName("bag"));
        Assert.False(main.AddPanel("bag", null));
        Assert.Null(main.GetObjByName("bag"));
        main.AddPanel("bag", panel);
        main.ClearManagerPanel();
        // ClearManagerPanel destroys the registered panels, so the Unity null check passes.
        Assert.True(panel == null);

        main.SetFpsEnabled(true);
        // Each simulated press is handled in the next frame. FPS is pressed first, before either
        // profile button.
        GUI.pressedButtons.Add("FPS");
        Host.RunFrames(1);
        GUI.pressedButtons.Add("StartProfile");
        Host.RunFrames(1);
        Assert.Equal("started", Lua("profile"));
        GUI.pressedButtons.Add("EndProfile");
        Host.RunFrames(1);
        Assert.Equal("ended", Lua("profile"));
    }

    [Fact]
    public void Errors_reach_catrack_once_a_frame_and_logs_reach_the_html_file_and_the_collector()
    {
        // The local listener receives the error reports. UNITY_HOST_MAP points the report host at
        // its free port.
        HttpListener catrack = new HttpListener();
        int port = FreePort();
        catrack.Prefixes.Add("http://127.0.0.1:" + port + "/");
        catrack.Start();
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "203.0.113.10:8923=127.0.0.1:" + port);
        try
        {
            // A process of its own: C_LogCat starts with this boot (an earlier test's Reset destroyed its log object).
            typeof(CC_Game.tools.C_LogCat).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            TestGame.Boot(EventsLua);
            // The request is awaited before anything is logged, so the first report is caught.
            Task<HttpListenerContext> request = catrack.GetContextAsync();
            Debug.LogError("first failure");
            Debug.LogError("second failure in the same frame");
            TestGame.RunUntil(() => request.IsCompleted, 5);
            string log = request.Result.Request.QueryString["log"];
            request.Result.Response.Close();
            Assert.StartsWith("Error:first failure", log);
            // With no new errors, five more frames must send nothing. This shows the second error
            // in the same frame was not sent.
            Task<HttpListenerContext> next = catrack.GetContextAsync();
            Host.RunFrames(5);
            Assert.False(next.IsCompleted);

            Debug.Log("hello log");
            TestGame.RunUntil(() => Collected().Contains("hello log"), 5);

            // The quit destroys the scene; the log object saves the HTML file.
            Application.Quit();
            // The folder is searched recursively, and the first HTML file holding the later log
            // line must also hold the earlier error.
            string html = Directory.GetFiles(Application.persistentDataPath + "/logList", "*.html", SearchOption.AllDirectories)
                .Select(File.ReadAllText).First(t => t.Contains("hello log"));
            Assert.Contains("first failure", html);
        }
        finally
        {
            // Clearing the mapping and stopping the listener keeps later tests from reporting to a
            // closed port.
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
            catrack.Stop();
        }
    }

    static string Collected()
    {
        // The same lock as any writer of CollectedLogs is taken, and each entry's bytes are joined
        // in order as UTF-8.
        lock (TestGame.CollectedLogs)
            return string.Concat(TestGame.CollectedLogs.Select(s => Encoding.UTF8.GetString(s.ToArray())));
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port. The listener is stopped at once so
        // HttpListener can bind that port.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }
}
