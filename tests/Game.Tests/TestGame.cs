// Test helpers: every test process runs in its own copy of Assets (UNITY_DATA_PATH), tests run one
// at a time (the engine stand-in is static), and Boot starts GameMain as examples/Start joins it,
// with a test's own Lua entry. UNITY_ABSOLUTE_URL names a log collector on this machine that keeps
// the frames C_LogCat sends (C_LogCat starts once a process, at the first boot).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static readonly string Root;

    static TestGame()
    {
        Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        CopyDir(Path.Combine(AppContext.BaseDirectory, "Assets"), Path.Combine(Root, "Assets"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Root, "Assets"));
        TcpListener collector = new TcpListener(IPAddress.Loopback, 0);
        collector.Start();
        Environment.SetEnvironmentVariable("UNITY_ABSOLUTE_URL", "http://127.0.0.1:" + ((IPEndPoint)collector.LocalEndpoint).Port + "/");
        new Thread(() => Collect(collector)) { IsBackground = true }.Start();
    }

    /// <summary>The bytes each connection to the log collector sent.</summary>
    public static readonly List<MemoryStream> CollectedLogs = new List<MemoryStream>();

    static void Collect(TcpListener collector)
    {
        while (true)
        {
            TcpClient client = collector.AcceptTcpClient();
            MemoryStream received = new MemoryStream();
            lock (CollectedLogs)
                CollectedLogs.Add(received);
            new Thread(() =>
            {
                byte[] buffer = new byte[4096];
                int n;
                NetworkStream stream = client.GetStream();
                try
                {
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        lock (CollectedLogs)
                            received.Write(buffer, 0, n);
                }
                catch (IOException)
                {
                    // The game closed the connection.
                }
            }) { IsBackground = true }.Start();
        }
    }

    public static string DataPath
    {
        get { return Path.Combine(Root, "Assets"); }
    }

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        foreach (string dir in Directory.GetDirectories(from))
            CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    /// <summary>Clears the engine and the Lua state.</summary>
    public static void Reset()
    {
        Host.Reset();
        if (LuaScriptMgr.lua != null)
            LuaScriptMgr.lua.Close();
        LuaScriptMgr.lua = null;
        LuaScriptMgr.Instance = null;
        LuaScriptMgr.LuaSendEvent = LuaScriptMgr.LuaError = LuaScriptMgr.LuaApplicationQuit = null;
        // config.txt's LocalMode=1, which a test may have changed.
        GameConfig.LocalMode = true;
    }

    /// <summary>Writes the Lua entry module main.lua where LocalMode reads Lua (cache/Lua).</summary>
    public static void WriteLua(string name, string code)
    {
        string dir = Path.Combine(GameConfig.cachePath, "Lua");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, name + ".lua"), code);
    }

    /// <summary>
    /// Resets, writes main.lua, builds the start's scene and runs frames until the start view is
    /// loaded (after the 2 s splash); returns GameMain.
    /// </summary>
    public static GameMain Boot(string mainLua)
    {
        Reset();
        WriteLua("main", mainLua);
        GameMain main = Program.BuildScene();
        RunUntil(() => main._lastViewFile == "GameStart/UI_GameStart", 10);
        return main;
    }

    /// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
    public static void RunUntil(Func<bool> condition, float seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "condition not reached in time");
            Host.RunFrames(1);
        }
    }
}
