// Jobs J12-J19: asset index and bundles, the Lua package, hot update, patch resources, the APK
// self-update, file formats and native helpers, stores. Test data (bundles, versions.xml,
// depends.xml, packages, an APK-like zip) is made here with the project's own writers; servers
// are plain file servers on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using GallaVan;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

public class FilesTests
{
    /// <summary>
    /// LuaSendEvent records each event as { id, args... } in the global events list, so tests read
    /// events[n][1] for the code and events[n][2] for the message. Boot prepends this to every
    /// main.
    /// </summary>
    const string EventsLua = @"
events = {}
function LuaSendEvent(id, ...) events[#events + 1] = { id, ... } end
";

    // The messages the game's Lua hands to the updaters.
    const string TextsLua = @"
for k, v in pairs({ UPDATE_FAIL = 'update failed', UPDATE_TIME_CHECK_ERROR = 'check failed: ', CONNECT_TIMEOUT = 'timeout',
    DOWNLOAD_FILE_FAIL = 'download failed: ', FILE_VERIFY_FAIL = 'verify failed: ', SAVE_FILE_FAIL = 'save failed {0} {1}' }) do
    GameConfig.setScriptText(k, v)
end
";

    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    static void Run(string code)
    {
        LuaScriptMgr.lua.DoString(code, "=test");
    }

    /// <summary>
    /// Ends in a slash so relative names can be appended directly.
    /// </summary>
    static string Cache
    {
        get { return GameConfig.cachePath + "/"; }
    }

    // Empties the cache folder (downloads, versions, extracted Lua); Boot writes the Lua entry again.
    static void ClearCache()
    {
        if (Directory.Exists(Cache))
            Directory.Delete(Cache, true);
    }

    static void Write(string path, byte[] data)
    {
        // Creates the parent folders first, so nested names like "ui/panel.unz" can be written
        // into an empty cache.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    static byte[] Binary(Action<MyBinaryWriter> write)
    {
        MemoryStream ms = new MemoryStream();
        MyBinaryWriter w = new MyBinaryWriter(ms);
        write(w);
        // Flush comes before ToArray so that bytes the writer still buffers are included.
        w.Flush();
        return ms.ToArray();
    }

    // versions.xml as the client keeps it: tag, count, (name, md5)...
    static byte[] LocalVersions(params (string name, string md5)[] files)
    {
        return Binary(w =>
        {
            w.WriteInt(1);
            w.WriteInt(files.Length);
            foreach (var f in files)
            {
                w.WriteUTF(f.name);
                w.WriteUTF(f.md5);
            }
        });
    }

    // versions.xml as the update server serves it: tag, count, (name, md5, size)...
    static byte[] ServerVersions(params (string name, byte[] data)[] files)
    {
        return Binary(w =>
        {
            w.WriteInt(1);
            w.WriteInt(files.Length);
            foreach (var f in files)
            {
                w.WriteUTF(f.name);
                w.WriteUTF(Util.md5(f.data));
                // The size column is what the updater adds up for the total download size.
                w.WriteInt(f.data.Length);
            }
        });
    }

    // depends.xml: tag, bundles ("name" or "name:dep,dep") with their dependencies, asset -> bundle.
    static byte[] Depends(string[] bundles, params (string asset, string bundle)[] assets)
    {
        return Binary(w =>
        {
            w.WriteInt(1);
            w.WriteInt(bundles.Length);
            // "ui/panel:ui/common" splits into [ui/panel, ui/common], giving name ui/panel with a
            // dependency count of 2 - 1 = 1. A name without ':' has a count of 0.
            foreach (string[] b in bundles.Select(b => b.Split(':', ',')))
            {
                w.WriteUTF(b[0]);
                w.WriteInt(b.Length - 1);
                foreach (string d in b.Skip(1))
                    w.WriteUTF(d);
            }
            w.WriteInt(assets.Length);
            foreach (var a in assets)
            {
                w.WriteUTF(a.asset);
                w.WriteUTF(a.bundle);
            }
        });
    }

    // An AssetBundle of the stand-in format: a zip of its assets by name.
    static byte[] Bundle(params (string entry, object content)[] entries)
    {
        MemoryStream ms = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the archive is disposed. The central
        // directory is written only on dispose, so ToArray must come after the using block.
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            foreach (var e in entries)
            {
                using (Stream s = zip.CreateEntry(e.entry).Open())
                {
                    // Content is either raw bytes or text stored as UTF-8.
                    byte[] data = e.content as byte[] ?? Encoding.UTF8.GetBytes((string)e.content);
                    s.Write(data, 0, data.Length);
                }
            }
        }
        return ms.ToArray();
    }

    static byte[] NoDepends()
    {
        // An index with no bundles and no assets, for boots that need a valid depends.xml but no
        // bundles.
        return Depends(new string[0]);
    }

    static byte[] Png(int w, int h, Color c)
    {
        Texture2D tex = new Texture2D(w, h);
        tex.SetPixels(Enumerable.Repeat(c, w * h).ToArray());
        return tex.EncodeToPNG();
    }

    static void SetConfig(string key, string value)
    {
        string file = TestGame.DataPath + "/StreamingAssets/config.txt";
        string[] lines = File.ReadAllLines(file);
        // Only an existing "key=" line is replaced. A key that is missing from the file leaves it
        // unchanged.
        File.WriteAllLines(file, lines.Select(l => l.StartsWith(key + "=") ? key + "=" + value : l));
    }

    // Boots GameMain as the start does, on a clean cache; bundle state of an earlier boot in this
    // process is dropped (a new run of the game starts without it).
    static GameMain Boot(string lua, Action prepare = null, bool clear = true)
    {
        // Bundles and the resource cache from an earlier test would otherwise answer loads in this
        // one. prepare runs after the cache is cleared and before the boot, so the boot reads the
        // files it wrote. With clear set to false the cache stays, which lets a test boot again on
        // the files of the last boot.
        AssetBundleManager.UnloadAll();
        ResourceManager.ClearCache();
        if (clear)
            ClearCache();
        if (prepare != null)
            prepare();
        return TestGame.Boot(EventsLua + lua);
    }

    [Fact]
    public void J12_index_bundles_with_dependencies_resources_caches_scene_and_unloads()
    {
        var bundles = new Dictionary<string, byte[]>
        {
            ["ui/common"] = Bundle(("assets/ui/common.spriteatlas", "icon_a 32 32\nicon_b 16 16"),
                ("assets/ui/m_grey.mat", "Material{shader=Custom/Grey;renderQueue=3000}")),
            ["ui/panel"] = Bundle(("assets/ui/icon_a.png", Png(8, 8, Color.red)),
                ("assets/ui/ui_panel.prefab", "UI_Panel : RectTransform Image{sprite=icon_a} AtlasName{atlasName=common}\n  Label : RectTransform Text{text=Hi}")),
            ["shaders"] = Bundle(("CustomShaderList.prefab", "CustomShaderList : ShaderList{shaders=Custom/Grey,Custom/Flow}")),
            ["scenes/town"] = Bundle(("town.unity", "Town\n  House : BoxCollider")),
        };
        GameMain main = Boot("", () =>
        {
            foreach (var b in bundles)
                Write(Cache + b.Key + ".unz", b.Value);
            // Each bundle is listed with its real MD5, so the cache counts as up to date.
            Write(Cache + "versions.xml", LocalVersions(bundles.Keys.Select(k => (k + ".unz", Util.md5(bundles[k]))).ToArray()));
            // ui/panel depends on ui/common, so loading UI_Panel must bring ui/common in first.
            Write(Cache + "depends.xml", Depends(new[] { "ui/common", "ui/panel:ui/common", "shaders", "scenes/town" },
                ("common", "ui/common"), ("m_grey", "ui/common"), ("UI_Panel", "ui/panel"), ("CustomShaderList", "shaders"), ("town", "scenes/town")));
        });
        // ready is set once the start has read the version and dependency indexes.
        Assert.True(AssetBundleManager.ready);

        // Lua: the index, a bundle loaded with its dependency, a resource from Resources (filelist).
        Run(@"panel = AssetBundleManager.LoadResourceSync('ui_panel')
              splash = AssetBundleManager.LoadResourceSync('UI_GameSplash')
              AssetBundleManager.DoLoadResourceAsync('common', function(o) atlas = o end)");
        Assert.Equal(true, Lua("AssetBundleManager.IsResourceExists('UI_Panel')"));
        Assert.Equal("UI_Panel", ((GameObject)Lua("panel")).name);
        Assert.Equal("UI_GameSplash", ((GameObject)Lua("splash")).name);
        // ui/common is loaded only as UI_Panel's dependency.
        Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("ui/common"));
        TestGame.RunUntil(() => Lua("atlas") != null, 5);
        // The atlas text names two sprites.
        Assert.Equal(2, ((SpriteAtlas)Lua("atlas")).spriteCount);

        // ResourceManager: cached loads, atlas sprites (AtlasTJ), initTexture, shaders, materials.
        GameObject prefab = ResourceManager.LoadGO("UI_Panel", false, true);
        Assert.Same(prefab, ResourceManager.Load("ui_panel"));
        Sprite icon = ResourceManager.getSprite("common", "icon_a");
        Assert.Equal(32, icon.rect.width);
        // The atlas name is matched regardless of case, and the cached sprite is returned.
        Assert.Same(icon, ResourceManager.getSprite("Common", "icon_a"));
        GameObject view = ResourceManager.getPrefab("UI_Panel", main._uiRoot.gameObject);
        // The prefab's Image starts with the 8×8 picture from its own bundle. initTexture swaps in
        // the sprite of the same name from the atlas named by its AtlasName component.
        Assert.Equal(8, view.GetComponent<Image>().sprite.rect.width);
        ResourceManager.initTexture(view);
        Assert.Same(icon, view.GetComponent<Image>().sprite);
        Assert.Equal("Custom/Grey", ResourceManager.FindCustomShader("Custom/Grey").name);
        Assert.Null(ResourceManager.FindCustomShader("Custom/None"));
        Material mat = ResourceManager.loadMaterial("m_grey");
        Assert.Equal(3000, mat.renderQueue);
        Assert.Same(ResourceManager.FindCustomShader("Custom/Grey"), mat.shader);
        ResourceManager.ClearCache();
        // Freed objects are destroyed at the end of a frame, so one frame runs before the sprite
        // reads as destroyed.
        Host.RunFrames(1);
        Assert.Equal(0, ResourceManager.GetPrefabCacheSize());
        Assert.False(icon);

        // Unloads: by asset name, then all; a later load reads the bundle again.
        AssetBundle panelBundle = AssetBundleManager.GetLoadedAssetBundle("ui/panel");
        // Unloading by asset name finds and unloads the asset's bundle.
        Run("AssetBundleManager.UnloadAssetBundle('UI_Panel', false)");
        Assert.False(panelBundle);
        Assert.Null(AssetBundleManager.GetLoadedAssetBundle("ui/panel"));
        Run("AssetBundleManager.UnloadAll()");
        Assert.Null(AssetBundleManager.GetLoadedAssetBundle("ui/common"));
        Assert.NotNull(AssetBundleManager.LoadResourceSync("common"));

        // A scene from its bundle; the bundle is let go once the scene is in.
        UnityEngine.Object.DontDestroyOnLoad(main.gameObject);
        main.StartCoroutine(AssetBundleManager.LoadScene("Town"));
        // LoadScene is a coroutine, so the loop runs frames until loadingScene clears.
        TestGame.RunUntil(() => !AssetBundleManager.loadingScene, 5);
        Assert.NotNull(GameObject.Find("Town/House").GetComponent<BoxCollider>());
        Assert.Null(GameObject.Find("UIRoot"));
        Assert.Null(AssetBundleManager.GetLoadedAssetBundle("scenes/town"));

        // On Android the bundles and their indexes ship inside the APK (outside LocalMode, which
        // reads Lua from the APK's assets/LuaScripts).
        string assets = TestGame.DataPath + "/StreamingAssets/";
        var shipped = new Dictionary<string, byte[]>
        {
            ["ui/hero.unz"] = Bundle(("assets/ui/ui_hero.prefab", "UI_Hero : RectTransform")),
            ["versions.xml"] = LocalVersions(("ui/hero.unz", "v1")),
            ["depends.xml"] = Depends(new[] { "ui/hero" }, ("UI_Hero", "ui/hero")),
            ["LuaScripts/main.lua"] = new byte[0],
        };
        // LocalMode=0 in config.txt switches off local mode. The finally block sets it back to 1.
        SetConfig("LocalMode", "0");
        try
        {
            foreach (var f in shipped)
                Write(assets + f.Key, f.Value);
            AssetBundleManager.UnloadAll();
            // The load runs inside the Android start, where the bundle and its indexes come from
            // the shipped files.
            PlatformTests.StartOnAndroid("", () =>
            {
                Run("hero = AssetBundleManager.LoadResourceSync('UI_Hero')");
                Assert.Equal("UI_Hero", ((GameObject)Lua("hero")).name);
            });
        }
        finally
        {
            SetConfig("LocalMode", "1");
            foreach (var f in shipped)
                File.Delete(assets + f.Key);
        }
    }

    [Fact]
    public void J13_lua_package_is_extracted_when_its_version_changes_and_read_outside_local_mode()
    {
        // A package made by the project's PackageFile, PIPLZ-packed, with one PIPLZ-packed file inside.
        PackageFile lua = new PackageFile();
        lua.AddFile("main.lua", Encoding.UTF8.GetBytes(EventsLua + "util = require 'mod.util'"));
        // util.lua is packed inside the package as well, so the loader must unpack each file as
        // well as the package.
        lua.AddFile("mod/util.lua", LZMA.Compress(Encoding.UTF8.GetBytes("return { answer = 42 }")));
        MemoryStream ms = new MemoryStream();
        lua.Save(ms);
        byte[] pkg = LZMA.Compress(ms.ToArray());
        Action install = () =>
        {
            Write(Cache + "Lua/luascripts.unz", pkg);
            // The second field stands where an MD5 goes, and it is what luaversion records after
            // extracting.
            Write(Cache + "versions.xml", LocalVersions(("Lua/luascripts.unz", "v1")));
            Write(Cache + "depends.xml", NoDepends());
        };
        SetConfig("LocalMode", "0");
        try
        {
            Boot("", install);
            Assert.False(GameConfig.LocalMode);
            // luaversion holds the version entry of the package that was last extracted.
            Assert.Equal("v1", File.ReadAllText(Cache + "luaversion"));
            Assert.True(File.Exists(Cache + "LuaScripts/main.lua"));
            Assert.Equal(42.0, Lua("util.answer"));

            // Same version: the extracted files stay as they are.
            File.WriteAllText(Cache + "LuaScripts/mod/util.lua", "return { answer = 7 }");
            Boot("", null, false);
            Assert.Equal(7.0, Lua("util.answer"));

            // A new version is extracted again.
            Write(Cache + "versions.xml", LocalVersions(("Lua/luascripts.unz", "v2")));
            Boot("", null, false);
            Assert.Equal(42.0, Lua("util.answer"));
            Assert.Equal("v2", File.ReadAllText(Cache + "luaversion"));

            // A package that cannot be unpacked is not marked extracted, and the start is not ready.
            Write(Cache + "Lua/luascripts.unz", pkg.Take(pkg.Length / 2).ToArray());
            Write(Cache + "versions.xml", LocalVersions(("Lua/luascripts.unz", "v3")));
            Boot("", null, false);
            Assert.False(AssetBundleManager.ready);
            Assert.Equal("v2", File.ReadAllText(Cache + "luaversion"));
        }
        finally
        {
            SetConfig("LocalMode", "1");
        }
    }

    [Fact]
    public void J14_hot_update_checks_downloads_unpacks_saves_and_fetches_patch_bundles()
    {
        byte[] oldPanel = Bundle(("ui_panel.prefab", "UI_Panel : RectTransform"));
        byte[] newPanel = Bundle(("ui_panel.prefab", "UI_Panel : RectTransform\n  New : RectTransform"));
        byte[] same = Bundle(("same.txt", "same"));
        byte[] config = Encoding.UTF8.GetBytes("hp=100\nmp=50");
        byte[] configPacked = LZMA.Compress(config);
        byte[] extra = Bundle(("extra_icon.png", Png(4, 4, Color.blue)));
        byte[] newDepends = Depends(new[] { "ui/panel", "patches/res/extra" }, ("UI_Panel", "ui/panel"), ("extra_icon", "patches/res/extra"));
        using FileServer server = new FileServer();
        // The served index is LZMA-packed. It lists a changed panel, an unchanged bundle, a new
        // config file and a changed depends.xml.
        server.Put("proj/model/versions.xml", LZMA.Compress(ServerVersions(("ui/panel.unz", newPanel), ("same.unz", same),
            ("data/config.dat", configPacked), ("depends.xml", newDepends))));
        server.Put("proj/model/ui/panel.unz", newPanel);
        server.Put("proj/model/data/config.dat", configPacked);
        server.Put("proj/model/depends.xml", newDepends);
        server.Put("proj/model/patches/res/extra.unz", extra);
        Boot(TextsLua, () =>
        {
            Write(Cache + "ui/panel.unz", oldPanel);
            Write(Cache + "same.unz", same);
            Write(Cache + "depends.xml", NoDepends());
            // Locally the panel is old, same.unz matches and old/gone.unz is not on the server.
            Write(Cache + "versions.xml", LocalVersions(("ui/panel.unz", Util.md5(oldPanel)), ("same.unz", Util.md5(same)),
                ("old/gone.unz", "0123"), ("depends.xml", Util.md5(NoDepends()))));
        });

        // The second URL is empty, so only the first server is asked.
        Run($"AssetBundleUpdator.CheckUpdateAsync2('{server.Url}', '', 'proj', 'model')");
        TestGame.RunUntil(() => (double)Lua("#events") > 0, 5);
        // -211 is the event the check sends to Lua, here with the message "ok".
        Assert.Equal(-211.0, Lua("events[1][1]"));
        Assert.Equal("ok", Lua("events[1][2]"));
        Assert.Equal(1.0, Lua("AssetBundleUpdator.updateStatus"));
        Assert.Equal(4.0, Lua("AssetBundleUpdator.getUpdateCount()"));
        // The total adds up only the three files whose MD5 differs or that are missing here.
        // same.unz is left out.
        Assert.Equal((double)(newPanel.Length + configPacked.Length + newDepends.Length), Lua("AssetBundleUpdator.getUpdateTotalSize()"));

        // The status is reset to 0 first, so the wait sees the download's own change back to 1.
        Run("AssetBundleUpdator.updateStatus = 0 AssetBundleUpdator.DoDownloadAsync()");
        TestGame.RunUntil(() => AssetBundleUpdator.updateStatus == 1, 5);
        Assert.Equal((double)(newPanel.Length + configPacked.Length + newDepends.Length), Lua("AssetBundleUpdator.getUpdateFinishSize()"));
        Assert.Equal(newPanel, File.ReadAllBytes(Cache + "ui/panel.unz"));
        // The config is saved unpacked, while versions.xml keeps the MD5 of the packed file from
        // the server index.
        Assert.Equal(config, File.ReadAllBytes(Cache + "data/config.dat"));
        Assert.Equal(0, server.Count("proj/model/same.unz"));
        // The downloaded depends.xml is loaded again, so extra_icon is known before its bundle
        // exists here.
        Assert.True(AssetBundleManager.IsResourceExists("extra_icon"));
        Assert.Equal("New", ((GameObject)AssetBundleManager.LoadResourceSync("UI_Panel")).transform.GetChild(0).name);
        MyBinaryReader saved = new MyBinaryReader(new MemoryStream(File.ReadAllBytes(Cache + "versions.xml")));
        // The saved index starts with four ASCII bytes, then a count and (name, md5) pairs, with
        // no size column.
        Assert.Equal("BIND", Encoding.ASCII.GetString(saved.ReadBytes(4)));
        var versions = Enumerable.Range(0, saved.readInt()).ToDictionary(i => saved.readUTF(), i => saved.readUTF());
        Assert.Equal(Util.md5(configPacked), versions["data/config.dat"]);
        Assert.Equal(Util.md5(newPanel), versions["ui/panel.unz"]);
        // A file missing from the server index is dropped from the saved index.
        Assert.False(versions.ContainsKey("old/gone.unz"));

        // A patch bundle missing here is fetched from the update server when first loaded.
        PatchAtlas.patches.Add("patches/res/extra");
        Run("AssetBundleManager.DoLoadResourceAsync('extra_icon', function(o) extraIcon = o end)");
        TestGame.RunUntil(() => Lua("extraIcon") != null, 5);
        Assert.Equal(extra, File.ReadAllBytes(Cache + "patches/res/extra.unz"));
        Assert.Equal(Util.md5(extra), AssetFileManager.versionsTable["patches/res/extra.unz"]);
    }

    [Fact]
    public void Update_rules_fallback_url_md5_mismatch_and_unreachable_servers()
    {
        byte[] a = Encoding.UTF8.GetBytes("file a"), b = Encoding.UTF8.GetBytes("file b"), bad = Encoding.UTF8.GetBytes("broken");
        using FileServer main = new FileServer(), alt = new FileServer();
        // Only the alt server has versions.xml. a.unz is broken on main and good on alt, while
        // b.unz is broken on both.
        alt.Put("proj/m/versions.xml", ServerVersions(("a.unz", a), ("b.unz", b)));
        main.Put("proj/m/a.unz", bad);
        alt.Put("proj/m/a.unz", a);
        main.Put("proj/m/b.unz", bad);
        alt.Put("proj/m/b.unz", bad);
        Boot(TextsLua);

        // versions.xml missing on the first server: the second one answers.
        Run($"AssetBundleUpdator.CheckUpdateAsync('{main.Url}', '{alt.Url}', 'proj', 'm', function() checked = true end)");
        TestGame.RunUntil(() => Lua("checked") != null, 5);
        Assert.Equal(1, main.Count("proj/m/versions.xml"));
        Assert.Equal(2.0, Lua("AssetBundleUpdator.getUpdateCount()"));

        // A file whose MD5 is wrong is fetched from the second server; wrong there too, the update stops.
        Run("AssetBundleUpdator.DoDownloadAsync()");
        // -3 is the state for a file that fails its MD5 check on both servers.
        TestGame.RunUntil(() => AssetBundleUpdator.updateStatus == -3, 5);
        // a.unz was checked against the index, refused from main, taken from alt and recorded.
        Assert.Equal(a, File.ReadAllBytes(Cache + "a.unz"));
        Assert.False(File.Exists(Cache + "b.unz"));
        Assert.Equal(1, alt.Count("proj/m/b.unz"));
        Assert.Contains("verify failed: ", AssetBundleUpdator.updateErrorMessage);
        Assert.Equal(Util.md5(a), AssetFileManager.versionsTable["a.unz"]);
        Assert.False(AssetFileManager.versionsTable.ContainsKey("b.unz"));

        // Neither server answers: Lua gets -211 with the message.
        Run($"AssetBundleUpdator.CheckUpdateAsync2('{main.Url}', '{alt.Url}', 'none', 'm')");
        TestGame.RunUntil(() => (double)Lua("#events") > 0, 5);
        Assert.Equal(-2, AssetBundleUpdator.updateStatus);
        Assert.Equal(-211.0, Lua("events[1][1]"));
        Assert.StartsWith("check failed: HTTP/1.1 404", (string)Lua("events[1][2]"));

        // With no second server the failure reaches Lua too.
        Run($"events = {{}} AssetBundleUpdator.CheckUpdateAsync2('{main.Url}', '', 'none', 'm')");
        TestGame.RunUntil(() => (double)Lua("#events") > 0, 5);
        Assert.Equal(-2, AssetBundleUpdator.updateStatus);
    }

    [Fact]
    public void J14_optional_resources_index_download_and_check()
    {
        byte[] bigmap = Bundle(("bigmap.txt", "tiles"));
        using FileServer server = new FileServer();
        // The index under the platform folder holds a count of 1, then the name and the MD5 of the
        // unpacked bundle.
        server.Put("opt2/Windows/optionalres/__md5.unz", LZMA.Compress(Binary(w =>
        {
            w.WriteInt(1);
            w.WriteUTF("bigmap");
            w.WriteUTF(Util.md5(bigmap));
        })));
        server.Put("opt2/model/opt/bigmap.unz", LZMA.Compress(bigmap));
        // other.unz is on the server but not in the index.
        server.Put("opt2/model/opt/other.unz", bigmap);
        Boot(TextsLua, () => Write(Cache + "depends.xml", NoDepends()));

        // The index: the first URL fails, the second answers; its files join the asset index.
        Run($"AssetBundleUpdator.downloadModel = 'model' AssetBundleUpdator.optUrl_1 = '{server.Url}opt1/' AssetBundleUpdator.optUrl_2 = '{server.Url}opt2/'"
            + $" AssetBundleUpdator.doRequestOptionalDesc('{server.Url}opt1/', 'opt/')");
        TestGame.RunUntil(() => (double)Lua("#events") > 0, 5);
        // -112 marks a loaded optional index, with an empty message.
        Assert.Equal(-112.0, Lua("events[1][1]"));
        Assert.Equal("", Lua("events[1][2]"));
        Assert.True(AssetBundleManager.IsResourceExists("bigmap"));
        // checkOptionalFile gives 0 for a listed file that is not yet downloaded, 2 for a file not
        // in the index and 1 once the file is downloaded and checked.
        Assert.Equal(0, ResourceManager.checkOptionalFile("opt/bigmap"));
        Assert.Equal(2, ResourceManager.checkOptionalFile("opt/other"));

        // A listed file is downloaded (second URL), unpacked and marked with its MD5: -110.
        ResourceManager.doRequestRes("bigmap", "/opt/bigmap.unz", 0);
        TestGame.RunUntil(() => (double)Lua("#events") > 1, 5);
        Assert.Equal(-110.0, Lua("events[2][1]"));
        Assert.Equal("bigmap", Lua("events[2][2]"));
        Assert.Equal(bigmap, File.ReadAllBytes(Cache + "opt/bigmap.unz"));
        Assert.Equal(1, ResourceManager.checkOptionalFile("opt/bigmap"));
        Assert.Equal("tiles", ((TextAsset)AssetBundleManager.LoadResourceSync("bigmap")).text);

        // A file not in the index, and one on no server: -111.
        ResourceManager.doRequestRes("other", "/opt/other.unz", 0);
        ResourceManager.doRequestRes("none", "/opt/none.unz", 0);
        TestGame.RunUntil(() => (double)Lua("#events") > 3, 5);
        // The two requests finish in either order, so both messages are looked for among events 3
        // and 4.
        object[] failed = { Lua("table.concat(events[3], '|')"), Lua("table.concat(events[4], '|')") };
        Assert.Contains("-111|is not a optional file|other", failed);
        Assert.Contains("-111|optional file download failed|none", failed);
        Assert.False(File.Exists(Cache + "opt/none.unz"));
    }

    [Fact]
    public void J15_patch_resources_check_download_verify_and_atlas_fallback()
    {
        byte[] common = Bundle(("common.spriteatlas", "icon_a 32 32"));
        byte[] heroes = Bundle(("heroes.spriteatlas", "hero_1 64 64\nhero_2 64 48"));
        byte[] items = Bundle(("items.spriteatlas", "item_1 16 16"));
        using FileServer server = new FileServer();
        // The patch list has name|md5|size lines and is served only under p2. heroes.unz is served
        // only under p1. maps is listed but never asked for.
        server.Put("p2/Windows/patch_Windows.txt", Encoding.UTF8.GetBytes(
            $"heroes|{Util.md5(heroes)}|{heroes.Length}\nitems|{Util.md5(items)}|{items.Length}\nmaps|0|9\n"));
        server.Put("p1/Windows/res/heroes.unz", heroes);
        Boot(TextsLua, () =>
        {
            Write(Cache + "ui/common.unz", common);
            // items is already saved with the MD5 the list gives, so it counts as up to date.
            Write(Cache + "patches/res/items.unz", items);
            Write(Cache + "patches/patches.txt", Encoding.UTF8.GetBytes($"items|{Util.md5(items)}\n"));
            Write(Cache + "versions.xml", LocalVersions(("ui/common.unz", Util.md5(common))));
            Write(Cache + "depends.xml", Depends(new[] { "ui/common" }, ("common", "ui/common")));
        });

        // The list comes from the second URL; only the named patch that changed is fetched.
        Run($"PatchResUpdator.downloadUrl_1 = '{server.Url}p1/' PatchResUpdator.downloadUrl_2 = '{server.Url}p2/'"
            + " PatchResUpdator.CheckUpdate('heroes|x\\nitems')");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        // 100 is the success state for both the check and the download.
        Assert.Equal(100.0, Lua("PatchResUpdator.updateStatus"));
        Assert.Equal((double)heroes.Length, Lua("PatchResUpdator.sumSize"));
        Run("PatchResUpdator.DoDownload()");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        Assert.Equal(100.0, Lua("PatchResUpdator.updateStatus"));
        Assert.Equal(heroes, File.ReadAllBytes(Cache + "patches/res/heroes.unz"));
        // patches.txt now holds heroes with the MD5 it was checked against.
        Assert.Contains($"heroes|{Util.md5(heroes)}", File.ReadAllText(Cache + "patches/patches.txt"));

        // The patch atlases fill in sprites that an atlas lacks.
        Run("PatchResUpdator.loadAtlas()");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        Assert.Equal(100, PatchResUpdator.updateStatus);
        // The loaded patch atlases answer by sprite name: hero_2 is 64×48, so its height is 48.
        Assert.Equal(48f, Assert.Single(PatchAtlas.GetSprites("hero_2")).rect.height);
        // The common atlas lacks hero_2 and item_1, so those two come from the patch atlases.
        Run("icon = LuaHelper.getSprite('common', 'icon_a') hero = LuaHelper.getSprite('common', 'hero_2') item = LuaHelper.getSprite('common', 'item_1')");
        Assert.Equal(32f, ((Sprite)Lua("icon")).rect.width);
        Assert.Equal(48f, ((Sprite)Lua("hero")).rect.height);
        Assert.Equal(16f, ((Sprite)Lua("item")).rect.height);
        PatchAtlas.Clear();
        Assert.Null(PatchAtlas.GetSprite("hero_1"));

        // A download whose MD5 differs from the list is refused and kept out.
        server.Put("p2/Windows/patch_Windows.txt", Encoding.UTF8.GetBytes($"heroes|{Util.md5(items)}|9\n"));
        Run("PatchResUpdator.CheckUpdate('heroes')");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        Run("PatchResUpdator.DoDownload()");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        Assert.Equal(-2, PatchResUpdator.updateStatus);
        // The message prefix from TextsLua already ends in a space, which puts two spaces before
        // "name=".
        Assert.StartsWith("verify failed:  name=heroes", PatchResUpdator.errorMsg);
        // The refused file does not replace the patches.txt line for heroes.
        Assert.Contains($"heroes|{Util.md5(heroes)}", File.ReadAllText(Cache + "patches/patches.txt"));

        // A patch missing on the first URL is fetched from the second.
        byte[] items2 = Bundle(("items.spriteatlas", "item_1 16 16\nitem_2 8 8"));
        server.Put("p2/Windows/patch_Windows.txt", Encoding.UTF8.GetBytes($"items|{Util.md5(items2)}|{items2.Length}\n"));
        // items2 exists only under p2, so the p1 request fails and p2 answers.
        server.Put("p2/Windows/res/items.unz", items2);
        Run("PatchResUpdator.CheckUpdate('items')");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        Run("PatchResUpdator.DoDownload()");
        TestGame.RunUntil(() => PatchResUpdator.updateStatus != 0, 5);
        Assert.Equal(100, PatchResUpdator.updateStatus);
        Assert.Equal(items2, File.ReadAllBytes(Cache + "patches/res/items.unz"));

        // With no patch named there are no atlases to load: the load ends at once.
        Run("PatchResUpdator.CheckUpdate('') PatchResUpdator.loadAtlas()");
        Assert.Equal(100, PatchResUpdator.updateStatus);
    }

    [Fact]
    public void J16_patch_resources_v2_download_and_pack_into_one_atlas()
    {
        byte[] hero = Png(8, 8, Color.red), tree = Png(4, 6, Color.green), coin = Png(2, 2, Color.blue);
        using FileServer server = new FileServer();
        server.Put("desc/radar.txt", Encoding.UTF8.GetBytes(
            $"radar/hero.png|{Util.md5(hero)}\r\nradar/tree.png|{Util.md5(tree)}\r\nradar/bad.png|{Util.md5(tree)}\r\nicons/coin.png|{Util.md5(coin)}\r\n"));
        server.Put("radar/hero.png", hero);
        server.Put("radar/tree.png", tree);
        server.Put("radar/bad.png", hero);
        Boot(TextsLua, () =>
        {
            Write(Cache + "patches/icons/coin.png", coin);
            Write(Cache + "patches/radar.txt", Encoding.UTF8.GetBytes($"icons/coin.png|{Util.md5(coin)}\n"));
        });

        // versionName picks desc/radar.txt as the list. Both download URLs point at the same
        // server.
        Run($"PatchResUpdator2.versionName = 'radar' PatchResUpdator2.downloadUrl_1 = '{server.Url}' PatchResUpdator2.downloadUrl_2 = '{server.Url}'"
            + $" PatchResUpdator2.CheckUpdate('{server.Url}')");
        TestGame.RunUntil(() => PatchResUpdator2.updateStatus != 0, 5);
        // bad.png's MD5 differs from the list: it is refused and the download ends with -2.
        Run("PatchResUpdator2.DoDownload()");
        // Done is read from patches/radar.txt reaching three lines: coin, hero and tree, with bad
        // left out.
        TestGame.RunUntil(() => File.ReadAllLines(Cache + "patches/radar.txt").Length == 3, 5);
        Assert.Equal(-2, PatchResUpdator2.updateStatus);
        // coin is never requested, because its saved MD5 matches the list.
        Assert.Equal(0, server.Count("icons/coin.png"));
        Assert.Equal(hero, File.ReadAllBytes(Cache + "patches/radar/hero.png"));
        Assert.False(File.Exists(Cache + "patches/radar/bad.png"));
        Assert.Equal(3, File.ReadAllLines(Cache + "patches/radar.txt").Length);

        // The saved pictures are packed into one atlas texture, a sprite per short name.
        Run("AssetPacker.atlasSize = 16 holder = LuaHelper.Instantiate('UI_GameSplash', nil) PatchResUpdator2.doBuildAtlas(holder)");
        TestGame.RunUntil(() => PatchResUpdator2.updateStatus == 100, 5);
        Run("packer = PatchResUpdator2.assetPacker heroSprite = packer:GetSprite('hero') treeSprite = packer:GetSprite('tree')");
        Sprite heroSprite = (Sprite)Lua("heroSprite"), treeSprite = (Sprite)Lua("treeSprite");
        Assert.Same(heroSprite.texture, treeSprite.texture);
        Assert.Equal(16, heroSprite.texture.width);
        Assert.Equal(new Rect(8, 0, 4, 6), treeSprite.rect);
        // (9, 5) lies inside the tree's rect, which spans x 8 to 11 and y 0 to 5.
        Assert.Equal(Color.green, treeSprite.texture.GetPixel(9, 5));
        Assert.Equal(Color.red, heroSprite.texture.GetPixel((int)heroSprite.rect.x + 7, 7));
        // Sprites are named by file name without folder or extension. bad was never saved, so it
        // has no sprite.
        Assert.Equal(2f, ((Sprite)Lua("packer:GetSprite('coin')")).rect.width);
        Assert.Null(Lua("packer:GetSprite('bad')"));

        // A picture named without a folder is saved in the patches folder itself.
        server.Put("desc/radar.txt", Encoding.UTF8.GetBytes($"top.png|{Util.md5(coin)}\n"));
        server.Put("top.png", coin);
        Run($"PatchResUpdator2.CheckUpdate('{server.Url}')");
        TestGame.RunUntil(() => PatchResUpdator2.updateStatus != 0, 5);
        Run("PatchResUpdator2.DoDownload()");
        TestGame.RunUntil(() => PatchResUpdator2.updateStatus != 0, 5);
        Assert.Equal(100, PatchResUpdator2.updateStatus);
        Assert.Equal(coin, File.ReadAllBytes(Cache + "patches/top.png"));
    }

    [Fact]
    public void J17_apk_update_resumes_the_download_shows_progress_and_installs()
    {
        byte[] apk = new byte[3000000];
        // A fixed seed gives the same 3,000,000 bytes on every run.
        new System.Random(7).NextBytes(apk);
        using FileServer server = new FileServer();
        server.Put("apk/game_v2.apk", apk);
        // The .tmp file holds the first 1,200,000 bytes, as if an earlier download broke off.
        GameMain main = Boot("", () => Write(Cache + "game_v2.apk.tmp", apk.Take(1200000).ToArray()));
        string path = Cache + "game_v2.apk";
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
        try
        {
            // The update goes through SDKMgr, so one is created if the boot has none.
            if (SDKMgr.Instance == null)
                new GameObject("SDKMgr").AddComponent<SDKMgr>();

            // An earlier, broken-off download is carried on from where its .tmp file ends.
            Run($"LuaHelper.StartUpdateGame('{server.Url}apk/game_v2.apk')");
            // Waits until the install call names the finished file, up to 10 s.
            TestGame.RunUntil(() => AndroidDevice.Calls.Contains("com.sdk.API.UpdateGame(" + path + ")"), 10);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        }
        // The only request asks for the rest from byte 1,200,000 on, and the server records it as
        // "path Range".
        Assert.Equal(new[] { "apk/game_v2.apk bytes=1200000-" }, server.Requests);
        Assert.Equal(apk, File.ReadAllBytes(path));
        Assert.False(File.Exists(path + ".tmp"));
        Transform ui = main._uiRoot.Find("DownloadUI(Clone)");
        Assert.Equal(1f, ui.Find("LoadingBar/Fill").GetComponent<Image>().fillAmount);
        // 3,000,000 bytes show as 3.00M, so M here is a million bytes.
        Assert.Equal("正在下载  3.00M/3.00M  100.00%", ui.Find("LoadingBar/ProgressText").GetComponent<Text>().text);

        // A bad address ends the download thread where the request fails; the game goes on.
        Run("LuaHelper.StartUpdateGame('not a url')");
        // dbf is private, so reflection reads the downloader of the last start. Join waits up to
        // 10 s for its thread to end.
        var dbf = typeof(SDKMgr).GetField("dbf", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True(((DownLoadBigFile)dbf.GetValue(SDKMgr.Instance)).downloadThread.Join(10000));
        Host.RunFrames(1);
    }

    /// <summary>
    /// The system bzip2 library. Its buffer compressor returns 0 on success and sets destLen to the
    /// compressed size.
    /// </summary>
    [DllImport("libbz2.so.1.0")]
    static extern int BZ2_bzBuffToBuffCompress(byte[] dest, ref uint destLen, byte[] source, uint sourceLen, int blockSize100k, int verbosity, int workFactor);

    static byte[] Bz2(byte[] data)
    {
        // The buffer is 1024 bytes larger than the input, for data that bzip2 makes bigger.
        uint len = (uint)data.Length + 1024;
        byte[] buf = new byte[len];
        // Block size 9, no output and work factor 0, which is the library's default.
        Assert.Equal(0, BZ2_bzBuffToBuffCompress(buf, ref len, data, (uint)data.Length, 9, 0, 0));
        return buf.Take((int)len).ToArray();
    }

    // A BSDIFF40 patch of one control entry: the common length as differences, the rest as extra.
    static byte[] BsDiff(byte[] from, byte[] to)
    {
        int add = Math.Min(from.Length, to.Length);
        // With "old contents" (12 bytes) and "new contents, longer" (20 bytes), the entry reads
        // add 12, extra 8, seek 0. The 0L makes all three longs.
        byte[] ctrl = new[] { add, to.Length - add, 0L }.SelectMany(BitConverter.GetBytes).ToArray();
        // Each difference byte is the new byte minus the old, wrapping modulo 256.
        byte[] diff = Enumerable.Range(0, add).Select(i => (byte)(to[i] - from[i])).ToArray();
        byte[] c = Bz2(ctrl), d = Bz2(diff), e = Bz2(to.Skip(add).ToArray());
        // The header is the magic, the control and difference block lengths and the new file's
        // size, followed by the three bzip2 blocks in that order.
        return Encoding.ASCII.GetBytes("BSDIFF40").Concat(BitConverter.GetBytes((long)c.Length)).Concat(BitConverter.GetBytes((long)d.Length))
            .Concat(BitConverter.GetBytes((long)to.Length)).Concat(c).Concat(d).Concat(e).ToArray();
    }

    // Runs one of AsyncUtil's steps to its end (the native calls finish inside the call).
    static void Drive(System.Collections.IEnumerator e)
    {
        // Each step just runs on, since nothing it yields needs a frame.
        while (e.MoveNext())
            continue;
    }

    [Fact]
    public void J18_package_files_lzma_apk_files_and_async_helpers()
    {
        string dir = Path.Combine(TestGame.Root, "j18");
        Directory.CreateDirectory(dir);

        // PackageFile: add (and replace), save, load, find, remove.
        PackageFile pkg = new PackageFile();
        pkg.name = "res";
        pkg.AddFile("a.txt", Encoding.UTF8.GetBytes("A"));
        pkg.AddFile("b/b.txt", Encoding.UTF8.GetBytes("B"));
        // Adding a.txt again replaces its data, so the count stays 2 and a.txt reads "A2".
        pkg.AddFile("a.txt", Encoding.UTF8.GetBytes("A2"));
        pkg.Save(dir + "/res.unz");
        PackageFile loaded = new PackageFile();
        loaded.Load(dir + "/res.unz");
        Assert.Equal(("res", 2), (loaded.name, loaded.GetFileCount()));
        Assert.Equal("A2", Encoding.UTF8.GetString(loaded.FindFile("a.txt")));
        Assert.Equal(new[] { "a.txt", "b/b.txt" }, loaded.GetFiles().Select(f => f.name));
        // Index 0 is a.txt, the first file added.
        loaded.RemoveFile(0);
        Assert.Null(loaded.FindFile("a.txt"));

        // LZMA: PIPLZ magic and big-endian size; files too.
        byte[] text = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("lzma stand-in ", 500)));
        LZMA.SetCompressLevel(1);
        byte[] packed = LZMA.Compress(text);
        LZMA.SetCompressLevel(6);
        // After the five magic bytes comes the size 7000 = 0x00001B58, big-endian.
        Assert.Equal(new byte[] { (byte)'P', (byte)'I', (byte)'P', (byte)'L', (byte)'Z', 0, 0, 0x1b, 0x58 }, packed.Take(9));
        // Level 6 packs no worse than level 1, and this repetitive text packs below a tenth of its
        // size.
        Assert.True(packed.Length < text.Length / 10 && LZMA.Compress(text).Length <= packed.Length);
        Assert.Equal(text, LZMA.Decompress(packed));
        File.WriteAllBytes(dir + "/plain.txt", text);
        Assert.True(LZMA.CompressFile(dir + "/plain.txt", dir + "/plain.lz"));
        Assert.True(LZMA.DecompressFile(dir + "/plain.lz", dir + "/plain2.txt"));
        Assert.Equal(text, File.ReadAllBytes(dir + "/plain2.txt"));

        // Files inside an APK.
        string apk = dir + "/game.apk";
        // The APK is a zip with an assets folder. levels.bytes is stored already packed.
        File.WriteAllBytes(apk, Bundle(("assets/config.txt", "lang=en"), ("assets/data/levels.bytes", packed)));
        Assert.Equal("lang=en", Encoding.UTF8.GetString(LZMA.LoadFileFromAPK(apk, "assets/config.txt")));
        Assert.True(LZMA.FileExistsInAPK(apk, "assets/data/levels.bytes"));
        // A missing entry gives a length of -1.
        Assert.Equal(-1, LZMA.GetFileLengthInAPK(apk, "assets/none"));

        // AsyncUtil.
        object[] result = new object[1];
        bool[] ok = new bool[1];
        string[] md5 = new string[1];
        Drive(AsyncUtil.LZMADecompressAsync(packed, result));
        Assert.Equal(text, result[0]);
        Drive(AsyncUtil.SaveFileAsync(dir + "/async/old.bin", Encoding.UTF8.GetBytes("old contents"), ok));
        Assert.True(ok[0]);
        Drive(AsyncUtil.LZMADecompressFileAsync(dir + "/plain.lz", dir + "/async/plain.txt", ok));
        Assert.True(ok[0]);
        Drive(AsyncUtil.LoadFileAsync(dir + "/async/plain.txt", result));
        Assert.Equal(text, result[0]);
        Drive(AsyncUtil.CopyFileAsync(dir + "/async/old.bin", dir + "/copy/old.bin", ok));
        Assert.Equal("old contents", File.ReadAllText(dir + "/copy/old.bin"));
        Assert.True(AsyncUtil.CopyFileFromZip(apk, "assets/config.txt", dir + "/zip/config.txt"));
        Drive(AsyncUtil.CopyFileFromZipAsync(apk, "assets/data/levels.bytes", dir + "/zip/levels.bytes", ok));
        Assert.Equal(packed, File.ReadAllBytes(dir + "/zip/levels.bytes"));
        // A missing zip entry sets ok to false.
        Drive(AsyncUtil.CopyFileFromZipAsync(apk, "assets/none", dir + "/zip/none", ok));
        Assert.False(ok[0]);
        File.WriteAllBytes(dir + "/old.patch", BsDiff(Encoding.UTF8.GetBytes("old contents"), Encoding.UTF8.GetBytes("new contents, longer")));
        Drive(AsyncUtil.PatchFileAsync(dir + "/copy/old.bin", dir + "/old.patch", dir + "/patched/new.bin", ok));
        Assert.True(ok[0]);
        Assert.Equal("new contents, longer", File.ReadAllText(dir + "/patched/new.bin"));
        Drive(AsyncUtil.MD5FileAsync(dir + "/patched/new.bin", md5));
        Assert.Equal(Util.md5file(dir + "/patched/new.bin"), md5[0]);

        // A release build (LocalMode=0) on Android reads its built-in files from inside the APK.
        GameMain main = Boot("");
        // LocalMode is set directly, not through config.txt, and put back in the finally block.
        GameConfig.LocalMode = false;
        var settings = new[] { "UNITY_PLATFORM", "UNITY_DATA_PATH", "UNITY_STREAMING_ASSETS_PATH" }
            .ToDictionary(k => k, Environment.GetEnvironmentVariable);
        // inited is cleared so InitPathInfo works out the paths again from the changed variables.
        // The finally block clears it and recomputes once more.
        var inited = typeof(GameConfig).GetField("inited", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        try
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", apk);
            // A jar:file URL into the APK, as Android gives for StreamingAssets.
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", "jar:file://" + apk + "!/assets");
            inited.SetValue(null, false);
            AssetFileManager.InitPathInfo();
            Assert.True(AssetFileManager.IsFileExists("data/levels.bytes"));
            Assert.Equal(packed.Length, AssetFileManager.GetFileLength(AssetFileManager.FindFile("data/levels.bytes")));
            // The entry is stored packed, but the loader returns it unpacked.
            Assert.Equal(text, AssetFileManager.LoadFileSync("data/levels.bytes"));
            AssetFileManager.LoadFileRequest req = new AssetFileManager.LoadFileRequest("data/levels.bytes");
            main.StartCoroutine(AssetFileManager.LoadFileAsync(req));
            // Waits for unpacked data, not just any data, since the request could hold the packed
            // bytes for a while.
            TestGame.RunUntil(() => req.data != null && !AssetFileManager.IsPIPLZ(req.data), 5);
            Assert.Equal(text, req.data);
            Assert.Equal("lang=en", Encoding.UTF8.GetString(ResourceManager.ReadFileFromApp("config.txt")));
            Assert.Equal("lang=en", Encoding.UTF8.GetString(ResourceManager.FindResource("config.txt")));
        }
        finally
        {
            foreach (var kv in settings)
                Environment.SetEnvironmentVariable(kv.Key, kv.Value);
            inited.SetValue(null, false);
            AssetFileManager.InitPathInfo();
            GameConfig.LocalMode = true;
        }
    }

    [Fact]
    public void J19_user_prefs_player_prefs_and_cache_path_files()
    {
        TestGame.Reset();
        TestGame.WriteLua("main", "");
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();
        // A file left from an earlier run would make Exist true below.
        File.Delete(Cache + "user.dat");

        // UserPrefs from Lua: nothing reaches the file before Save; Load reads it back.
        Run(@"p = UserPrefs.New('user.dat')
              p:SetInt('level', 12) p:SetInt('level', 13) p:SetFloat('volume', 0.5) p:SetString('name', 'Ann')
              p:SetIntArray('slots', { 3, 5, 8 }) p:SetFloatArray('speeds', { 1.5, 2.5 }) p:SetInt('tmp', 1) p:DeleteKey('tmp')
              before = p:Exist()
              p:Save()
              q = UserPrefs.New('user.dat') q:Load()");
        Assert.Equal(false, Lua("before"));
        Assert.Equal(Cache + "user.dat", Lua("q.file"));
        // Only the last SetInt counts. speeds_1 reads 2.5, so array items are stored under
        // name_index keys that start at 0. tmp was deleted before the save.
        Assert.Equal("13|0.5|Ann|2.5|false", Lua("table.concat({ q:GetInt('level'), q:GetFloat('volume'), q:GetString('name'), q:GetFloat('speeds_1'), tostring(q:HasKey('tmp')) }, '|')"));
        Assert.Equal(new[] { 3, 5, 8 }, Lua("q:GetIntArr('slots', nil)"));
        // A missing key returns the given default, or 0 when there is none.
        Assert.Equal("4|x|0", Lua("table.concat({ q:GetInt('none', 4), q:GetString('none', 'x'), q:GetInt('none') }, '|')"));
        // DeleteAll followed by Save leaves a file with no keys.
        Run("q:DeleteAll() q:Save() r = UserPrefs.New('user.dat') r:Load()");
        Assert.Equal(false, Lua("r:HasKey('level')"));

        // C_PlayerPrefs behind LongData/DoubleData/StringData: one text file per game and player.
        string root = Path.Combine(TestGame.Root, "prefs");
        // Data goes to root/<game>/C_PlayerPrefs/<player>.txt.
        C_PlayerPrefs.S_SetDataPathRoot(root);
        C_PlayerPrefs.S_SetGameName("G07");
        C_PlayerPrefs.S_SetPlayerId("42");
        LongData gold = new LongData("gold", 100, false);
        DoubleData rate = new DoubleData("rate", 0.25);
        StringData nick = new StringData("nick", "anon");
        long changed = 0;
        gold.d_ChangleEvent += v => changed = v;
        // With nothing saved, each value is its default.
        Assert.Equal((100L, 0.25, "anon"), (gold.Value, rate.Value, nick.Value));
        gold.Value = 250;
        gold.Value = -5;
        rate.Value = 1.75;
        nick.Value = "Bo";
        // The -5 is not kept: the event's last value is 250, and a new LongData on the same key
        // reads 250 regardless of its default.
        Assert.Equal(250, changed);
        Assert.Equal(250, new LongData("gold", 1).Value);
        C_PlayerPrefs.Save();
        C_M4Data saved = new C_M4Data();
        saved.S_Read(File.ReadAllText(root + "/G07/C_PlayerPrefs/42.txt"));
        Assert.Equal((250L, 1.75, "Bo"), (saved.longDic["gold"], saved.doubleDic["rate"], saved.stringDic["nick"]));
        // The player id set as the string "42" reads back as the number 42.
        Assert.Equal(42u, C_PlayerPrefs.S_GetDefaultPlayerId());
        gold.Value = 300;
        C_PlayerPrefs.DeleteKey("nick");
        // Pausing saves, so the file holds 300 without a call to Save.
        Host.ApplicationPause(true);
        saved.S_Read(File.ReadAllText(root + "/G07/C_PlayerPrefs/42.txt"));
        Assert.Equal(300, saved.longDic["gold"]);
        Assert.False(C_PlayerPrefs.HasKey("nick"));
        // Once the key is gone, the StringData reads its default.
        Assert.Equal("anon", nick.Value);

        // Files under the cache path; FindResource looks there first, then in the app's files.
        ResourceManager.SaveFileToCachePath("cfg\\a.txt", Encoding.UTF8.GetBytes("cached"));
        Assert.Equal("cached", Encoding.UTF8.GetString(ResourceManager.ReadFileFromCachePath("/cfg/a.txt")));
        Assert.Equal("cached", Encoding.UTF8.GetString(ResourceManager.FindResource("cfg/a.txt")));
        ResourceManager.SaveFileToCachePath("config.txt", Encoding.UTF8.GetBytes("lang=cached"));
        // A file in the cache path hides the app's file of the same name.
        Assert.Equal("lang=cached", Encoding.UTF8.GetString(ResourceManager.FindResource("config.txt")));
        ResourceManager.RemoveFileFromCachePath("config.txt");
        Assert.Null(ResourceManager.ReadFileFromCachePath("config.txt"));
        // With the cached copy removed, FindResource falls back to the app's config.txt.
        Assert.StartsWith("# Read by GameConfig", Encoding.UTF8.GetString(ResourceManager.FindResource("config.txt")));
        Assert.Null(ResourceManager.FindResource("none.txt"));
    }

    [Fact]
    public void Piplz_detection_unpacks_only_data_with_the_magic_and_a_size()
    {
        AssetFileManager.InitPathInfo();
        byte[] text = Encoding.UTF8.GetBytes("plain text");
        Write(Cache + "rules/packed.bytes", LZMA.Compress(text));
        Write(Cache + "rules/plain.bytes", text);
        Write(Cache + "rules/short.bytes", Encoding.ASCII.GetBytes("PIPLZ..."));
        // Data with the magic and a size is unpacked. Other data is returned as it is.
        Assert.Equal(text, AssetFileManager.LoadFileSync("rules/packed.bytes"));
        Assert.Equal(text, AssetFileManager.LoadFileSync("rules/plain.bytes"));
        // Eight bytes cannot hold the five-byte magic plus a four-byte size, so the file is
        // returned unchanged.
        Assert.Equal("PIPLZ...", Encoding.ASCII.GetString(AssetFileManager.LoadFileSync("rules/short.bytes")));
        // A wrong magic makes Decompress return null.
        Assert.Null(LZMA.Decompress(Encoding.ASCII.GetBytes("PIPLX\0\0\0\u0004data")));
    }

    [Fact]
    public void Big_file_download_without_a_tmp_file_starts_at_zero_and_renames_when_done()
    {
        byte[] apk = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("apk ", 1000)));
        using FileServer server = new FileServer();
        server.Put("v3.apk", apk);
        TestGame.Reset();
        new GameObject("UIRoot", typeof(RectTransform));
        string dir = Path.Combine(TestGame.Root, "big");
        Directory.CreateDirectory(dir);
        DownLoadBigFile dbf = new DownLoadBigFile(server.Url + "v3.apk", dir);
        dbf.start();
        dbf.downloadThread.Join();
        // The asserts tie state 2 to the finished, renamed download.
        Assert.Equal(2, dbf.state);
        // With no .tmp file the request has no Range header, so the whole file is fetched.
        Assert.Equal(new[] { "v3.apk" }, server.Requests);
        Assert.Equal(apk, File.ReadAllBytes(dir + "/v3.apk"));
        Assert.False(File.Exists(dir + "/v3.apk.tmp"));
        // 1000 × "apk " is 4000 bytes, so the length is 4000 and the progress reaches 1.
        Assert.Equal((1f, 4000L), (dbf.getProcess(), dbf.GetLength()));
    }

    // A plain file server on 127.0.0.1: serves a folder, answers Range requests with 206 and
    // records each request as "path" or "path Range".
    sealed class FileServer : IDisposable
    {
        /// <summary>
        /// A fresh folder per server, so servers running at the same time never share files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "files-server-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Requests = new List<string>();
        public readonly string Url;
        readonly HttpListener listener = new HttpListener();

        public FileServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Put(string path, byte[] data)
        {
            Write(Path.Combine(Root, path), data);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext ctx = listener.GetContext();
                    // The path is unescaped and has its leading slash removed, so it matches the
                    // names passed to Put.
                    string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).TrimStart('/');
                    string range = ctx.Request.Headers["Range"];
                    lock (Requests)
                        Requests.Add(range == null ? path : path + " " + range);
                    string file = Path.Combine(Root, path);
                    byte[] data = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                    // Only the open-ended "bytes=N-" form is read: Substring(6) skips "bytes=" and
                    // TrimEnd leaves N.
                    int from = range == null ? 0 : int.Parse(range.Substring(6).TrimEnd('-'));
                    // A missing file gets 404 with an empty body. A Range request gets 206 with
                    // the bytes from N on.
                    ctx.Response.StatusCode = !File.Exists(file) ? 404 : range == null ? 200 : 206;
                    ctx.Response.ContentLength64 = data.Length - from;
                    ctx.Response.OutputStream.Write(data, from, data.Length - from);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public int Count(string path)
        {
            lock (Requests)
                return Requests.Count(r => r.Split(' ')[0] == path);
        }

        public void Dispose()
        {
            // Stopping makes GetContext throw, and the loop then ends as IsListening is false.
            listener.Stop();
            Directory.Delete(Root, true);
        }
    }
}
