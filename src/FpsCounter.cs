/*
 * Draws an FPS toggle near the bottom-left corner. When it is on, the toggle shows the frame count
 * of the last second and the screen size, plus a button that starts or stops Lua profiling. Update
 * counts frames and publishes the count about once per real second. The profiling flag and both
 * Lua function handles are static, so all instances share them.
 */
using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

/// <summary>
/// monitor the fps and the device's vga mode
/// </summary>
public class FpsCounter : MonoBehaviour
{
    private float fps;
    private int frame;
    private double frameStartTime;

    private bool fpsShow;

    public static int networkDelay = 0;

    private void OnGUI()
    {
        // Sets the font size on the shared skin, which affects every later GUI label.
        GUI.skin.label.fontSize = 25;
        fpsShow = GUI.Toggle(new Rect(100, Screen.height - 50, 50, 50), fpsShow, new GUIContent("FPS"));

        if (fpsShow)
        {
            GUI.Box(new Rect(110, Screen.height - 30, 400, 30), "");
            GUI.Label(new Rect(120, Screen.height - 30, 1000, 40), "FPS : " + fps.ToString("f2") + "  VGA : " + Screen.width + "x" + Screen.height);

            if (GUI.Button(new Rect(100, Screen.height - 100, 100, 40), luaProiling ? "EndProfile" : "StartProfile"))
            {
                luaProiling = !luaProiling;

                // Each Lua function is looked up only once, on the first button press.
                if (startProfile == null)
                {
                    startProfile = LuaScriptMgr.lua.GetFunction("startProfile");
                }

                if (endProfile == null)
                {
                    endProfile = LuaScriptMgr.lua.GetFunction("endProfile");
                }

                if (luaProiling)
                {
                    startProfile.Call();
                }
                else
                {
                    endProfile.Call();
                }
            }
        }
    }
    static bool luaProiling = false;
    static LuaFunction startProfile;
    static LuaFunction endProfile;
    void Start()
    {
        frameStartTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        frame += 1;
        // fps is the raw frame count, not divided by the elapsed time, so 60 frames over 1.02 s
        // show as 60.00.
        if (Time.realtimeSinceStartup - frameStartTime > 1)
        {
            fps = frame;
            frame = 0;
            frameStartTime = Time.realtimeSinceStartup;
        }
    }
}
