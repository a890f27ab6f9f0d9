// The start: plays the host's part that Unity plays for the game's scene. It builds the objects the
// scene holds (GameMain with FpsCounter, the cameras, the UI root drawn by the UI camera, the blood
// and drop parents, an object named AudioListener, an EventSystem, SDKMgr), installs its short Lua entry, runs the player
// loop of the engine stand-in and quits. On Android it first packs the Assets folder into the APK that
// the game reads its built-in files from. Settings: see README.
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    static int Main(string[] args)
    {
        int frames = int.Parse(Environment.GetEnvironmentVariable("UNITY_FRAMES") ?? "600");
        if (Application.platform == RuntimePlatform.Android && !File.Exists(Application.dataPath))
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", PackApk(Application.dataPath));
        }
        InstallLua();
        BuildScene();
        Host.RunUntilQuit(frames);
        Application.Quit();
        return 0;
    }

    // The start's Lua entry (input, not game logic) goes where LocalMode reads Lua: <cache>/Lua/.
    public static void InstallLua()
    {
        string from = Path.Combine(AppContext.BaseDirectory, "Lua");
        string to = Path.Combine(GameConfig.cachePath, "Lua");
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from, "*.lua"))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }
    }

    // Packs <assets>/StreamingAssets as the APK's assets/ and <assets>/Resources as its
    // assets/bin/Data/Resources/ into <assets>/../game.apk; returns its path.
    public static string PackApk(string assets)
    {
        string apk = Path.GetFullPath(Path.Combine(assets, "..", "game.apk"));
        File.Delete(apk);
        using (ZipArchive zip = ZipFile.Open(apk, ZipArchiveMode.Create))
        {
            foreach ((string folder, string entry) in new[] { ("StreamingAssets", "assets/"), ("Resources", "assets/bin/Data/Resources/") })
            {
                string from = Path.Combine(assets, folder);
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    zip.CreateEntryFromFile(file, entry + Path.GetRelativePath(from, file).Replace('\\', '/'));
                }
            }
        }
        return apk;
    }

    public static GameMain BuildScene()
    {
        Camera mainCamera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
        mainCamera.tag = "MainCamera";
        Camera uiCamera = new GameObject("UICamera", typeof(Camera)).GetComponent<Camera>();
        Camera miniMapCamera = new GameObject("MiniMapCamera", typeof(Camera)).GetComponent<Camera>();
        Transform uiRoot = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas)).transform;
        Canvas canvas = uiRoot.GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = uiCamera;
        Transform bloodParent = new GameObject("BloodParent").transform;
        Transform dropItemParent = new GameObject("DropItemParent").transform;
        new GameObject("AudioListener", typeof(AudioListener));
        new GameObject("EventSystem", typeof(EventSystem));

        GameObject go = new GameObject("GameMain");
        go.SetActive(false);
        go.AddComponent<FpsCounter>();
        GameMain main = go.AddComponent<GameMain>();
        main.mainCamera = mainCamera;
        main._uiCamera = uiCamera;
        main.miniMapCamera = miniMapCamera;
        main._uiRoot = uiRoot;
        main._bloodParent = bloodParent;
        main._dropItemParent = dropItemParent;
        go.SetActive(true);
        // After GameMain, whose Awake loads config.txt that SDKMgr's Awake reads (sdk_umeng).
        new GameObject("SDKMgr", typeof(SDKMgr));
        return main;
    }
}
