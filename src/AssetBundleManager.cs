/*
 * Maps resource names to either asset bundles or Resources-folder paths and loads them
 * synchronously or through coroutines. Init builds the local name table from filelist (rebuilding
 * it from disk in local mode on editor-like platforms), then runs version loading, LoadDepends and
 * Lua script extraction in that order, and sets ready only if each step passes. LoadDepends fills
 * dependsTable and assetTable from depends.xml; the loaders check assetTable first and fall back
 * to localResources. Open bundles are cached in loadedAssetBundles, with loadingAssetBundles
 * keeping concurrent coroutines from opening the same bundle twice. The unload methods and
 * file-update handlers remove cache entries, and two helpers strip meshes, materials and effects
 * from a GameObject tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using LuaInterface;

public class AssetBundleManager
{
    /// <summary>
    /// Reset at the start of Init and set true only after every loading step has succeeded.
    /// </summary>
    public static bool ready;
    /// <summary>
    /// Set by LoadDepends or ExtractLuaScriptsImpl when a required file yields no data; Init checks
    /// it after each step and stops early.
    /// </summary>
    static bool loadError;
    [NoToLua]
    public static Dictionary<string, string[]> dependsTable;
    [NoToLua]
    public static Dictionary<string, string> assetTable;
    /// <summary>
    /// Open bundles keyed by bundle name; entries leave only through the unload methods and the
    /// file-update handlers.
    /// </summary>
    private static Dictionary<string, AssetBundle> loadedAssetBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Names whose async load is in flight. LoadSingleAssetBundle waits while its name is present,
    /// and LoadAssetBundle polls it to know when dependencies have finished.
    /// </summary>
    static HashSet<string> loadingAssetBundles = new HashSet<string>();
    /// <summary>
    /// Lowercase resource name to its path under Resources without extension, as read from
    /// filelist.
    /// </summary>
    static Dictionary<string, string> localResources = new Dictionary<string, string>();
    static Dictionary<string, AssetBundle> builtinAssetBundles = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Name to the realtimeSinceStartup value recorded for it; gc drops entries older than five
    /// seconds, and LoadResourceAsync removes its own name when it finishes.
    /// </summary>
    static Dictionary<string, float> asyncLoadingObjects = new Dictionary<string, float>();
    public static AsyncOperation asyncOpt;
    public static bool loadingScene = false;
    static string lastError;
    /// <summary>
    /// Lowercase resource name to the name as written in filelist.
    /// </summary>
    public static Dictionary<string, string> low2OriRes = new Dictionary<string, string>();

    /// <summary>
    /// Writes filelist.txt as pairs of lines: the file name without extension, then the path
    /// relative to Resources without extension. For example, Resources/UI/Main.prefab gives "Main"
    /// and then "UI/Main". A lowercase name starting with t2d_ is included whatever its extension,
    /// unless it ends in .meta.
    /// </summary>
    public static void GenerateFileList()
    {
        string pathRoot = Application.dataPath + "/Resources/";
        string[] files = Directory.GetFiles(pathRoot, "*.*", SearchOption.AllDirectories);

        MemoryStream ms = new MemoryStream();
        StreamWriter sw = new StreamWriter(ms);
        foreach (string path in files)
        {
            // Cutting pathRoot.Length chars leaves the path relative to Resources; forward slashes
            // give the form Resources.Load expects.
            string npath = path.Substring(pathRoot.Length).Replace('\\', '/');
            string lowerName = Path.GetFileName(path).ToLower();
            if (lowerName.EndsWith(".asset") || lowerName.EndsWith(".mat") || lowerName.EndsWith(".prefab") || lowerName.EndsWith(".mp3")
                || lowerName.EndsWith(".spriteatlas") || lowerName.EndsWith(".wav") || lowerName.EndsWith(".bytes") || lowerName.EndsWith(".mp4")
                || lowerName.EndsWith(".controller") || (lowerName.StartsWith("t2d_") && !lowerName.EndsWith(".meta")))
            {
                // Drops the extension, because Resources.Load takes paths without one.
                npath = npath.Substring(0, npath.LastIndexOf('.'));
                int idx = npath.LastIndexOf('/') + 1;
                sw.WriteLine(npath.Substring(idx));
                sw.WriteLine(npath);
            }
        }
        sw.Flush();
        byte[] data = ms.ToArray();
        File.WriteAllBytes(Application.dataPath + "/Resources/filelist.txt", data);
    }

    /// <summary>
    /// Coroutine that leaves ready false if any step fails, so callers should wait on it and then
    /// test ready.
    /// </summary>
    public static IEnumerator Init()
    {
        ready = false;
        loadError = false;
        low2OriRes.Clear();

        // The atlas request callback is only registered when apiVersion is 10 or lower.
        if(GameConfig.apiVersion <= 10)
        {
            UnityEngine.U2D.SpriteAtlasManager.atlasRequested += RequestAtlasCallback;
        }

        // In local mode, off Android, Windows player and iOS, the list is rebuilt from the live
        // folders, so newly added assets are found without a separate GenerateFileList run.
        if (GameConfig.LocalMode && Application.platform != RuntimePlatform.Android
            && Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            string pathRoot = Application.dataPath + "/Resources/";
            string[] files = Directory.GetFiles(pathRoot, "*.*", SearchOption.AllDirectories);
            string[] files1 = Directory.GetFiles(Application.dataPath + "/StreamingAssets", "*.bytes", SearchOption.AllDirectories);
            string[] files2 = new string[files.Length + files1.Length];
            Array.Copy(files, files2, files.Length);
            Array.Copy(files1, 0, files2, files.Length, files1.Length);
            files = files2;
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            foreach (string path in files)
            {
                string npath = path.Substring(pathRoot.Length).Replace('\\', '/');
                string lowerName = Path.GetFileName(path).ToLower();
                if (lowerName.EndsWith(".asset") || lowerName.EndsWith(".mat") || lowerName.EndsWith(".prefab") || lowerName.EndsWith(".mp3")
                    || lowerName.EndsWith(".spriteatlas") || lowerName.EndsWith(".wav") || lowerName.EndsWith(".bytes") || lowerName.EndsWith(".mp4")
                    || lowerName.EndsWith(".controller") || (lowerName.StartsWith("t2d_") && !lowerName.EndsWith(".meta")))
                {
                    npath = npath.Substring(0, npath.LastIndexOf('.'));
                    int idx = npath.LastIndexOf('/') + 1;
                    sw.WriteLine(npath.Substring(idx));
                    sw.WriteLine(npath);
                }
            }
            sw.Flush();
            string fileName = Application.dataPath + "/Resources/filelist.txt";
            if (!File.Exists(fileName))
            {
                // Creates the file when missing; WriteAllBytes below then overwrites its contents.
                File.Create(fileName).Close();
            }
            byte[] data = ms.ToArray();
            File.WriteAllBytes(fileName, data);
            // Reads back the bytes just written, using the same name-line, path-line pairing as
            // the baked filelist.
            StringReader sr = new StringReader(Encoding.UTF8.GetString(data));
            localResources.Clear();
            while (true)
            {
                string name = sr.ReadLine();
                // An empty line ends parsing, so a blank line stops the rest of the list from
                // being read.
                if (string.IsNullOrEmpty(name))
                {
                    break;
                }

                string path = sr.ReadLine();
                if (string.IsNullOrEmpty(path))
                {
                    break;
                }

                string lname = name.ToLower();
                // Duplicate lowercase names are logged and skipped, so the first file listed keeps
                // the name.
                if (low2OriRes.ContainsKey(lname))
                {
                    Debug.LogException(new Exception("资源名字重复....." + name));
                    continue;
                }
                low2OriRes.Add(lname, name);
                if (localResources.ContainsKey(name))
                {
                    Debug.LogError("(资源重复)Fatal Error: duplicate resource name '" + name + "'.path=" + path + ", " + localResources[name]);
                }
                // Keys are lowercase because IsResourceExists and the loaders lower their input
                // before looking up.
                localResources[lname] = path;
            }
        }
        else
        {
            // Outside that local case, the filelist baked into Resources is used; if it is absent,
            // sr stays null and localResources stays empty.
            TextAsset txt = Resources.Load("filelist") as TextAsset;
            StringReader sr = null;
            if (txt != null)
            {
                sr = new StringReader(txt.text);
            }
            localResources.Clear();
            while (sr != null)
            {
                string name = sr.ReadLine();
                if (string.IsNullOrEmpty(name))
                {
                    break;
                }

                string path = sr.ReadLine();
                if (string.IsNullOrEmpty(path))
                {
                    break;
                }
                // Unlike the branch above, a duplicate here overwrites the earlier entry, so the
                // last listed path wins.
                low2OriRes[name.ToLower()] = name;
                if (localResources.ContainsKey(name))
                {
                    Debug.LogError("Fatal Error: duplicate resource name '" + name + "'.path=" + path + ", " + localResources[name]);
                }
                localResources[name.ToLower()] = path;
            }
        }

        // The order matters: LoadDepends and ExtractLuaScripts read version data that LoadVersions
        // loads first, and each failure exits with ready still false.
        yield return GameMain.instance.StartCoroutine(AssetFileManager.LoadVersions());
        if (AssetFileManager.loadError)
        {
            yield break;
        }

        yield return GameMain.instance.StartCoroutine(LoadDepends());
        if (loadError)
        {
            yield break;
        }

        yield return GameMain.instance.StartCoroutine(ExtractLuaScripts(false));
        if (loadError)
        {
            yield break;
        }

        ready = true;
    }

    /// <summary>
    /// Serves SpriteAtlasManager atlas requests by tag. It tries ResourceManager first, then in
    /// local mode loads Resources/Atlas/&lt;tag&gt;, otherwise loads the bundle that assetTable
    /// names for the tag, together with its dependencies, and takes the atlas from it. action
    /// receives the atlas even when it is null, except when assetTable has not been built yet,
    /// where the method returns without calling action.
    /// </summary>
    static void RequestAtlasCallback(string tag, Action<UnityEngine.U2D.SpriteAtlas> action)
    {
        UnityEngine.U2D.SpriteAtlas atlas = ResourceManager.Load(tag, true) as UnityEngine.U2D.SpriteAtlas;
        if (atlas == null)
        {
            if (GameConfig.LocalMode)
            {
                atlas = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Atlas/" + tag);
            }
            else
            {
                if (assetTable == null)
                {
                    SLog.error("request atlas callback error " + tag);
                    return;
                }

                LoadAssetBundleSync(assetTable[tag]);
                atlas = loadedAssetBundles[assetTable[tag]].LoadAsset<UnityEngine.U2D.SpriteAtlas>(tag);
                if (atlas == null)
                {
                    Debug.LogError("图集加载出错.......=null " + tag);
                }
            }
        }
        action(atlas);
    }

    public static void LoadBuiltinAssetBundle(string moduleName, string filePath)
    {
        string fullPath = AssetFileManager.FindFile(filePath);

        if (fullPath.StartsWith("jar:file://"))
        {
            fullPath = fullPath.Substring("jar:file://".Length).Replace("!/", "/");
        }
        Debug.Log("LoadBuiltinAssetBundle: " + fullPath);
        AssetBundle ab = AssetBundle.LoadFromFile(fullPath);
        builtinAssetBundles[moduleName] = ab;
    }

    /// <summary>
    /// Rebuilds both tables from scratch; if no version data exists they stay empty and no error is
    /// raised. The file holds an int header, a dependency count with, for each entry, a name, a
    /// count and that many names, then an asset count followed by key/value string pairs.
    /// </summary>
    protected static IEnumerator LoadDepends()
    {
        // New dictionaries are assigned before the first yield, so callers see empty tables rather
        // than stale or null ones while loading runs.
        dependsTable = new Dictionary<string, string[]>();
        assetTable = new Dictionary<string, string>();
        if (!AssetFileManager.IsVersionExists())
        {
            yield break;
        }

        AssetFileManager.LoadFileRequest req = new AssetFileManager.LoadFileRequest("depends.xml");
        yield return GameMain.instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
        if (req.data == null)
        {
            loadError = true;
            yield break;
        }

        MyBinaryReader br = new MyBinaryReader(new MemoryStream(req.data));
        // The leading int is read only to move past it.
        int tag = br.readInt();

        int dependCount = br.readInt();
        for (int i = 0; i < dependCount; i++)
        {
            string name = br.readUTF();

            int depends = br.readInt();
            string[] ds = new string[depends];
            for (int x = 0; x < depends; x++)
            {
                ds[x] = br.readUTF();
            }

            dependsTable[name] = ds;
        }

        int assetCount = br.readInt();
        for (int i = 0; i < assetCount; i++)
        {
            string key = br.readUTF();
            string val = br.readUTF();

            // Only asset keys are lowercased; bundle and dependency names keep their stored case.
            assetTable[key.ToLower()] = val;
        }

        br.Close();
    }

    /// <summary>
    /// Loads the Lua package, empties LuaScripts under downloadPath, and writes every package entry
    /// there, yielding a frame after entries 0, 10, 20 and so on to spread the disk work across
    /// frames.
    /// </summary>
    protected static IEnumerator ExtractLuaScriptsImpl()
    {
        AssetFileManager.LoadFileRequest req = new AssetFileManager.LoadFileRequest("Lua/luascripts.unz");
        yield return GameMain.instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
        if (req.data == null)
        {
            loadError = true;
            yield break;
        }

        PackageFile pkgFile = new PackageFile();
        pkgFile.Load(req.data);

        string unzipPath = AssetFileManager.downloadPath + "LuaScripts/";
        if (Directory.Exists(unzipPath))
        {
            try
            {
                // A delete failure is only logged; the Exists check below then keeps the old
                // folder, and the entries are written over the files it holds.
                Directory.Delete(unzipPath, true);
            }
            catch(Exception ex)
            {
                Debug.LogError(ex);
            }
            yield return 0;
        }

        if (!Directory.Exists(unzipPath))
        {
            Directory.CreateDirectory(unzipPath);
        }

        for (int i = 0; i < pkgFile.GetFileCount(); i++)
        {
            PackageFileItem item = pkgFile.GetFile(i);
            string dstPath = Path.Combine(unzipPath, item.name);
            // An entry whose combined path resolves outside the unzip folder, such as one starting
            // with "../", is logged and skipped.
            if (!IsInsideFolder(unzipPath, dstPath))
            {
                Debug.LogError("Invalid package entry: " + item.name);
                continue;
            }

            // Creates the subfolders named by the part of the path before its last '/'.
            if (item.name.Contains("/"))
            {
                Directory.CreateDirectory(dstPath.Substring(0, dstPath.LastIndexOf('/')));
            }

            File.WriteAllBytes(dstPath, item.data);
            if (i % 10 == 0)
            {
                yield return null;
            }
        }
	}

    /// <summary>
    /// Both paths are made absolute and the root gets a trailing separator, so a sibling such as
    /// "LuaScripts2/a" is not taken as inside "LuaScripts". The comparison is ordinal, so paths
    /// that differ only in letter case do not match.
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Compares the package version in versionsTable with the luaversion file in downloadPath, and
    /// extracts when that file is missing, differs, or force is set. The new version is written
    /// only after a successful extraction, so a failed run is retried on the next Init.
    /// </summary>
    protected static IEnumerator ExtractLuaScripts(bool force)
    {
        if (!AssetFileManager.IsFileExists("Lua/luascripts.unz"))
        {
            yield break;
        }

        string pkgVersion = (string)AssetFileManager.versionsTable["Lua/luascripts.unz"];

        byte[] data = AssetFileManager.LoadDownloadFile("luaversion");
        bool isNeedExtract = (data == null) || (Encoding.ASCII.GetString(data) != pkgVersion);
        if (isNeedExtract || force)
        {
            yield return GameMain.instance.StartCoroutine(ExtractLuaScriptsImpl());
            if (loadError)
            {
                yield break;
            }
            data = Encoding.ASCII.GetBytes(pkgVersion);
            File.WriteAllBytes(AssetFileManager.downloadPath + "luaversion", data);
        }
    }

    /// <summary>
    /// Waits while another coroutine loads the same name, then returns if the bundle is cached.
    /// Otherwise it marks the name as loading, asks AssetFileManager for the bundle and caches a
    /// non-null result. The name leaves the loading set on success and on failure, so waiting
    /// coroutines resume either way.
    /// </summary>
    protected static IEnumerator LoadSingleAssetBundle(string name)
    {
        while (loadingAssetBundles.Contains(name))
        {
            yield return null;
        }

        if (loadedAssetBundles.ContainsKey(name))
        {
            yield break;
        }
        SLog.info("Load " + name + "...");

        loadingAssetBundles.Add(name);
        // A one-element array lets the nested coroutine hand back the bundle, because iterator
        // methods cannot take ref or out parameters.
        object[] loadInfo = new object[1];
        yield return GameMain.instance.StartCoroutine(AssetFileManager.LoadSingleAssetBundle(name, loadInfo));

        if (loadInfo[0] != null)
        {
            loadedAssetBundles[name] = (AssetBundle)loadInfo[0];
            SLog.info("Load " + name + " ok");
        }
        else
        {
            if (!loadedAssetBundles.ContainsKey(name))
            {
                SLog.info("Load " + name + " failed");
            }
        }

        loadingAssetBundles.Remove(name);
    }

    /// <summary>
    /// Synchronous counterpart: skips cached bundles, otherwise loads in place and caches a
    /// non-null result, logging an error on failure.
    /// </summary>
    protected static void LoadSingleAssetBundleSync(string name)
    {
        if (loadedAssetBundles.ContainsKey(name))
        {
            return;
        }
        SLog.info("Load " + name + "...");

        int errCode = 0;
        AssetBundle ab = AssetFileManager.LoadSingleAssetBundleSync(name, ref errCode);

        if (ab != null)
        {
            loadedAssetBundles[name] = ab;
            SLog.info("Load " + name + " ok");
        }
        else
        {
            if (!loadedAssetBundles.ContainsKey(name))
            {
                Debug.LogError("Load " + name + " fail");
            }
        }
    }

    /// <summary>
    /// Drops asyncLoadingObjects entries more than five seconds of real time old. Keys are
    /// collected first, because a Dictionary cannot be modified while its keys are being
    /// enumerated.
    /// </summary>
    public static void gc()
    {
        var remove = new List<string>();
        foreach (var key in asyncLoadingObjects.Keys)
        {
            if (Time.realtimeSinceStartup - asyncLoadingObjects[key] > 5)
            {
                remove.Add(key);
            }
        }
        foreach (var key in remove)
        {
            asyncLoadingObjects.Remove(key);
        }
    }

    /// <summary>
    /// Starts loads for every uncached dependency at once, polls each frame until none of them is
    /// still in loadingAssetBundles, then loads the bundle itself.
    /// </summary>
    public static IEnumerator LoadAssetBundle(string name)
    {
        string[] ds = dependsTable[name];
        if (ds != null)
        {
            List<string> waitList = new List<string>();
            for (int i = 0; i < ds.Length; i++)
            {
                if (!loadedAssetBundles.ContainsKey(ds[i]))
                {
                    GameMain.instance.StartCoroutine(LoadSingleAssetBundle(ds[i]));
                    waitList.Add(ds[i]);
                }
            }

            while (waitList.Count > 0)
            {
                for (int i = 0; i < waitList.Count; i++)
                {

                    // Removing at i and decrementing keeps the index on the element that shifted
                    // into slot i.
                    if (!loadingAssetBundles.Contains(waitList[i]))
                    {
                        waitList.RemoveAt(i);
                        i--;
                    }
                }
                yield return null;
            }
        }
        yield return GameMain.instance.StartCoroutine(LoadSingleAssetBundle(name));
    }

    /// <summary>
    /// Loads the dependencies one after another, then the bundle. The name is lowercased for the
    /// dependsTable lookup, but the bundle is cached under the name as passed.
    /// </summary>
    public static void LoadAssetBundleSync(string name)
    {
        string[] ds = dependsTable[name.ToLower()];
        if (ds != null)
        {
            for (int i = 0; i < ds.Length; i++)
                LoadSingleAssetBundleSync(ds[i]);
        }
        LoadSingleAssetBundleSync(name);
    }

    public static AssetBundle GetLoadedAssetBundle(string name)
    {
        if (!loadedAssetBundles.ContainsKey(name))
        {
            return null;
        }
        return loadedAssetBundles[name];
    }

    /// <summary>
    /// Treats name first as a bundle name, then as an asset name mapped through assetTable to its
    /// bundle. With unloadAllLoadedObjects true, AssetBundle.Unload also destroys the objects
    /// loaded from the bundle.
    /// </summary>
    public static void UnloadAssetBundle(string name, bool unloadAllLoadedObjects)
    {
        if (loadedAssetBundles.ContainsKey(name))
        {
            loadedAssetBundles[name].Unload(unloadAllLoadedObjects);
            loadedAssetBundles.Remove(name);
            return;
        }

        string loweredName = name.ToLower();
        if (assetTable.ContainsKey(loweredName))
        {
            string bundleName = assetTable[loweredName];
            if (loadedAssetBundles.ContainsKey(bundleName))
            {
                loadedAssetBundles[bundleName].Unload(unloadAllLoadedObjects);
                loadedAssetBundles.Remove(bundleName);
            }
        }
    }

    /// <summary>
    /// Passes true, so the assets loaded from every bundle are destroyed as well.
    /// </summary>
    public static void UnloadAll()
    {
        foreach (AssetBundle ab in loadedAssetBundles.Values)
        {
            ab.Unload(true);
        }
        loadedAssetBundles.Clear();
    }

    /// <summary>
    /// If the scene name maps to a bundle, loads that bundle and its dependencies, loads the scene
    /// asynchronously, then unloads the bundle with false so the scene's objects stay. Otherwise
    /// the scene is loaded directly by name. loadingScene stays true for the whole run, and
    /// asyncOpt is null while the bundle loads.
    /// </summary>
    public static IEnumerator LoadScene(string name)
    {
        loadingScene = true;
        string loweredName = name.ToLower();
        if (assetTable.ContainsKey(loweredName))
        {
            asyncOpt = null;
            yield return GameMain.instance.StartCoroutine(LoadAssetBundle(assetTable[loweredName]));
            asyncOpt = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
            yield return asyncOpt;
            UnloadAssetBundle(assetTable[loweredName], false);
        }
        else
        {
            asyncOpt = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
            yield return asyncOpt;
        }
        loadingScene = false;
    }

    public static bool IsResourceExists(string name)
    {
        name = name.ToLower();
        return (assetTable.ContainsKey(name) || localResources.ContainsKey(name));
    }

    public static void DoLoadResourceAsync(string name, Action<UnityEngine.Object> callback)
    {
        GameMain.instance.StartCoroutine(LoadResourceAsync(name, callback));
    }

    /// <summary>
    /// assetTable takes precedence over localResources. For a bundle it first asks for a GameObject
    /// and then for any type, so when a prefab and another asset share a name, the prefab is
    /// returned. The name's asyncLoadingObjects entry is cleared at the end.
    /// </summary>
    public static IEnumerator LoadResourceAsync(string name, Action<UnityEngine.Object> callback)
    {
        name = name.ToLower();

        UnityEngine.Object ret = null;
        if (!assetTable.ContainsKey(name))
        {
            if (localResources.ContainsKey(name))
            {
                string resName = localResources[name];
                ResourceRequest req = Resources.LoadAsync(resName);
                yield return req;
                if (req.isDone)
                {
                    ret = req.asset;
                    callback(ret);
                }
            }
            else
            {
                Debug.LogError("Miss resource: " + name);
            }
        }
        else
        {
            yield return GameMain.instance.StartCoroutine(LoadAssetBundle(assetTable[name]));
            AssetBundle ab = GetLoadedAssetBundle(assetTable[name]);
            if (ab != null)
            {
                AssetBundleRequest req = ab.LoadAssetAsync(name, typeof(GameObject));
                yield return req;
                if (req.isDone)
                {
                    ret = req.asset;
                }

                if (ret == null)
                {
                    req = ab.LoadAssetAsync(name);
                    yield return req;
                    if (req.isDone)
                    {
                        ret = req.asset;
                        callback(ret);
                    }
                }
                else
                {
                    callback(ret);
                }
            }
        }

        if (asyncLoadingObjects.ContainsKey(name))
        {
            asyncLoadingObjects.Remove(name);
        }
    }

    /// <summary>
    /// Same lookup order as the async version. It returns null before LoadDepends has built
    /// assetTable, or when the name is in neither table.
    /// </summary>
    public static UnityEngine.Object LoadResourceSync(string name)
    {
        if(assetTable == null)
        {
            return null;
        }

        UnityEngine.Object ret = null;
        name = name.ToLower();
        if (!assetTable.ContainsKey(name))
        {
            if (localResources.ContainsKey(name))
            {
                string resName = localResources[name];
                ret = Resources.Load(resName);
            }
        }
        else
        {
            LoadAssetBundleSync(assetTable[name]);
            AssetBundle ab = GetLoadedAssetBundle(assetTable[name]);
            if (ab != null)
            {
                ret = ab.LoadAsset(name, typeof(GameObject));
                if (ret == null)
                {
                    ret = ab.LoadAsset(name);
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Bundle names must start with "UI/", Resources paths with "UI/" or "UIGame/"; StartsWith is
    /// case-sensitive on the stored values.
    /// </summary>
    public static bool IsUIResource(string name)
    {
        name = name.ToLower();
        if (assetTable.ContainsKey(name))
        {
            return assetTable[name].StartsWith("UI/");
        }
        else if (localResources.ContainsKey(name))
        {
            string value = localResources[name];
            return value.StartsWith("UI/") || value.StartsWith("UIGame/");
        }
        return false;
    }

    /// <summary>
    /// Before a file is replaced, closes its cached bundle so the file is no longer held open. The
    /// bundle name is the lowercased file name without its last extension, for example
    /// "ui/main.unity3d" gives "ui/main". Unload(false) keeps objects already loaded from it.
    /// </summary>
    public static void OnFileBeginUpdate(string name)
    {
        name = name.ToLower();
        int idx = name.LastIndexOf('.');
        if (idx != -1)
        {
            string assetbundleName = name.Substring(0, idx);
            if (loadedAssetBundles.ContainsKey(assetbundleName))
            {
                loadedAssetBundles[assetbundleName].Unload(false);
                loadedAssetBundles.Remove(assetbundleName);
            }
        }
    }

    /// <summary>
    /// After a file is downloaded, rebuilds the dependency tables for depends.xml, forces Lua
    /// re-extraction for the Lua package, ignores the current language's message package, and
    /// otherwise evicts the cached bundle so that the next load reads the new file.
    /// </summary>
    public static IEnumerator OnFileUpdated(string name)
    {
        name = name.ToLower();
        if (name == "depends.xml")
        {
            yield return GameMain.instance.StartCoroutine(LoadDepends());
            yield break;
        }
        if (name.ToLower() == "Lua/luascripts.unz".ToLower())
        {
            yield return GameMain.instance.StartCoroutine(ExtractLuaScripts(true));
            yield break;
        }
        string lang = GameConfig.getConfig("LANG");
        // With LANG set to "en" this gives "message_en.unz".
        string langBundle = "message_" + lang + ".unz";
        if (name == langBundle)
        {
            yield break;
        }

        int idx = name.LastIndexOf('.');
        if (idx != -1)
        {
            string assetbundleName = name.Substring(0, idx);
            if (loadedAssetBundles.ContainsKey(assetbundleName))
            {
                loadedAssetBundles[assetbundleName].Unload(false);
                loadedAssetBundles.Remove(assetbundleName);
            }
        }
    }

    /// <summary>
    /// Loads a file, LZMA-decompresses it when IsPIPLZ detects the format, loads it into pkgFile
    /// and calls func with pkgFile. When the file yields no data, func is called with no arguments.
    /// In both cases func is disposed after the call, so it can be used only once.
    /// </summary>
    public static IEnumerator LoadPackageFile(string path, PackageFile pkgFile, LuaFunction func)
    {
        AssetFileManager.LoadFileRequest req = new AssetFileManager.LoadFileRequest(path);
        yield return GameMain.instance.StartCoroutine(AssetFileManager.LoadFileAsync(req));
        if (req.data == null)
        {
            if (func != null)
            {
                func.Call();
                func.Dispose();
            }

            yield break;
        }

        byte[] data = req.data;
        if (AssetFileManager.IsPIPLZ(req.data))
        {
            data = LZMA.Decompress(req.data);
            // Dropping the compressed buffer lets it be collected once the decompressed copy
            // exists.
            req.data = null;
        }
        pkgFile.Load(data);

        data = null;
        if (func != null)
        {
            func.Call(pkgFile);
            func.Dispose();
        }
    }

    static UnityEngine.Mesh _mesh;
    /// <summary>
    /// Cube mesh created once from a primitive and shared by every S_ReplaceMesh call.
    /// </summary>
    static UnityEngine.Mesh o_mesh
    {
        get
        {
            if (_mesh == null)
                _mesh = UnityEngine.GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshFilter>().mesh;
            return _mesh;
        }
    }
    static UnityEngine.Material _material;
    /// <summary>
    /// Diffuse material created once and shared by every replacement.
    /// </summary>
    static UnityEngine.Material material
    {
        get
        {
            if (_material == null)
                _material = new UnityEngine.Material(UnityEngine.Shader.Find("Legacy Shaders/Diffuse"));
            return _material;
        }
    }

    /// <summary>
    /// Replaces the mesh of every MeshFilter and SkinnedMeshRenderer under the root with the shared
    /// cube, and the material of every MeshRenderer and SkinnedMeshRenderer with the shared
    /// diffuse. Input that is not a GameObject, or whose name contains "3d_", is left unchanged.
    /// </summary>
    public static void S_ReplaceMesh(UnityEngine.Object obj0)
    {
        GameObject root = obj0 as GameObject;
        if (root != null)
        {
            if (root.name.Contains("3d_"))
            {
                return;
            }
            MeshFilter[] ms= root.GetComponentsInChildren<MeshFilter>();
            for (int i = 0; i < ms.Length; i++)
            {
                ms[i].mesh = o_mesh;
            }

            MeshRenderer[] mrs = root.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < mrs.Length; i++)
            {
                mrs[i].material = material;
            }

            SkinnedMeshRenderer[] smrs = root.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < smrs.Length; i++)
            {
                smrs[i].sharedMesh = o_mesh;
                smrs[i].sharedMaterial = material;
            }
        }
    }

    /// <summary>
    /// Deactivates the GameObjects that carry an Animation or Animator, and stops, clears and
    /// deactivates every particle system under the root. Roots whose name contains "3d_" are left
    /// as they are.
    /// </summary>
    public static void S_ReplaceEffect(UnityEngine.Object obj0)
    {
        GameObject root = obj0 as GameObject;
        if (root != null)
        {
            if(root.name.Contains("3d_"))
            {
                return;
            }
            Animation[] ani = root.GetComponentsInChildren<Animation>();
            for (int i = 0; i < ani.Length; i++)
            {
                ani[i].gameObject.SetActive(false);
            }

            Animator[] animators = root.GetComponentsInChildren<Animator>();
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].gameObject.SetActive(false);
            }

            ParticleSystem[] pss = root.GetComponentsInChildren<ParticleSystem>();
            if (pss != null && pss.Length > 0)
            {
                for (int i = 0; i < pss.Length; i++)
                {
                    ParticleSystem ps = pss[i];
                    // Stop, Pause and Clear remove the particles already emitted before the object
                    // is switched off.
                    ps.Stop();
                    ps.Pause();
                    ps.Clear();
                    ps.gameObject.SetActive(false);
                }
            }
        }
    }
}

/// <summary>
/// Per-bundle record holding the bundle with its name, unload time, size, a from-file flag and a
/// reference count.
/// </summary>
public class AssetBundleSlot
{
    public string name;
    public AssetBundle bundle;
    public float unloadTime;
    public int bundleSize;
    public bool createFromFile;
    public int refCount;
}
