/*
 * Static asset and file access for the game. Raw bytes come from the cache path first and the app
 * package second. Assets come from AssetBundleManager through prefabCache, keyed by lowercased
 * path, and any SpriteAtlas stored there also gets an AtlasTJ wrapper in atlasDic, which getSprite
 * and initTexture use. requestRes downloads optional resources and stores each file's
 * optionalsTable value in a .md5 file and in optCache; checkOptionalFile compares that stored
 * value with optionalsTable. ClearCache resets the static caches.
 */
using System.Collections;
using LuaInterface;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.U2D;
using System;
using System.IO;



/// <summary>
/// 用于加载资源
/// </summary>
public class ResourceManager
{
    /// <summary>
    /// Loads the CustomShaderList resource and its ShaderList on first use, then searches the
    /// shaders by exact name; when the resource is missing, customShaders stays null and the next
    /// call tries again.
    /// </summary>
    public static Shader FindCustomShader(string name)
    {
        if (customShaders == null)
        {
            customShadersOwner = AssetBundleManager.LoadResourceSync("CustomShaderList") as GameObject;
            if (customShadersOwner == null)
            {
                return null;
            }

            customShaders = customShadersOwner.GetComponent<ShaderList>();
        }

        foreach (Shader s in customShaders.shaders)
        {
            if (s.name == name)
            {
                return s;
            }
        }

        return null;
    }

    //用于缓存Prefab。
    private static Hashtable prefabCache = new Hashtable();
    //需要随后释放的缓存
    private static HashSet<string> prefabCache2 = new HashSet<string>();
    /// <summary>
    /// Reset to null by ClearCache, which forces FindCustomShader to reload on the next lookup.
    /// </summary>
    private static ShaderList customShaders = null;
    private static GameObject customShadersOwner = null;

    /// <summary>
    /// One AtlasTJ per SpriteAtlas path, keyed by the same lowercased path as prefabCache; filled
    /// by Load and LoadAsync, emptied by ClearCache.
    /// </summary>
    private static Dictionary<string, AtlasTJ> atlasDic = new Dictionary<string, AtlasTJ>();

    public static void ClearCache()
    {
        foreach(AtlasTJ atlas in atlasDic.Values)
        {
            // Each wrapper's destory runs before the dictionary is cleared, since the wrappers
            // cannot be reached afterwards.
            atlas.destory();
        }
        atlasDic.Clear();

        prefabCache.Clear();
        // Clearing optCache makes checkOptionalFile read the .md5 files from disk again.
        optCache.Clear();
        customShaders = null;
        customShadersOwner = null;
    }

    /// <summary>
    /// Returns null for a null or empty name. On Android the APK entry "assets" + name is read,
    /// e.g. "ui/a.ab" becomes "assets/ui/a.ab"; other platforms read dataPath + name when that file
    /// exists.
    /// </summary>
    public static byte[] ReadFileFromApp(string filename)
    {
        if (string.IsNullOrEmpty(filename))
        {
            return null;
        }

        filename = DealFileName(filename);
        byte[] data = null;

        if (Application.platform == RuntimePlatform.Android)//安卓
        {
            //从APK直接读取
            String path = GameConfig.dataPath + "assets" + filename;
            SLog.info("WithZLib:" + path);

            data = LZMA.LoadFileFromAPK(GameConfig.dataPath, "assets" + filename);

            SLog.info("data.Length = " + data.Length);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            String path = GameConfig.dataPath + filename;

            SLog.info("ReadFileFromApp2:.."+ path);
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
        }
        else
        {
            String path = GameConfig.dataPath + filename;

            SLog.info("ReadFileFromApp3..." + path);

            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
        }

		//开发时发现apk 不能找到由于没有分拆， 暂时这样处理 快速包不需要分拆文件
		if (data == null && File.Exists (filename))
		{
			data = File.ReadAllBytes(filename);
        }

        return data;
    }
    /// <summary>
    /// 本地资源的加载（在可监控的持久化目录缓存目录中）
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static byte[] ReadFileFromCachePath(string filename)
    {
        // Returns null when the file is not in the cache path; FindResource relies on that to fall
        // back to the app package.
        filename = DealFileName(filename);
        filename = GameConfig.cachePath + filename;

        byte[] data = null;

        if (File.Exists(filename))
        {
            data = File.ReadAllBytes(filename);
        }

        return data;
    }

    public static void SaveFileToCachePath(string filename, byte[] data)
    {
        filename = DealFileName(filename);
        string path = GameConfig.cachePath + filename;

        // Creates missing parent directories; WriteAllBytes replaces any existing file.
        string pdir = Path.GetDirectoryName(path);
        if (!Directory.Exists(pdir))
        {
            Directory.CreateDirectory(pdir);
        }

        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// 删除本地资源
    /// </summary>
    /// <param name="filename"></param>
    public static void RemoveFileFromCachePath(string filename)
    {
        filename = DealFileName(filename);
        // File.Delete does not throw for a missing file, but it does for a missing directory.
        File.Delete(GameConfig.cachePath + filename);
    }

    /// <summary>
    /// Turns backslashes into slashes and adds a leading slash, e.g. "lua\main.lua" becomes
    /// "/lua/main.lua", so callers can append it to a root that has no trailing slash.
    /// </summary>
    public static string DealFileName(string filename)
    {
        filename = filename.Replace("\\", "/");
        if (!filename.StartsWith("/"))
        {
            filename = "/" + filename;
        }
        return filename;
    }

    #region Prefab读取&缓存




    /// <summary>
    /// 加载一个prefab。
    /// </summary>
    /// <param name="path"></param>
    /// <param name="cachePrefab"></param>
    /// <returns></returns>
    public static UnityEngine.Object Load(string path,bool cachePrefab=true)
    {
        return Load(path, null, cachePrefab);
    }

    /// <summary>
    /// 取缓存中的对象个数
    /// </summary>
    /// <returns></returns>
    public static int GetPrefabCacheSize()
    {
        return prefabCache.Count;
    }

    /// <summary>
    /// 删除Prefab缓存
    /// </summary>
    public static int RemovePrefabCache(string key)
    {
        // Returns the count left after removal; an absent key is not an error.
        if (prefabCache.ContainsKey(key))
        {
            prefabCache.Remove(key);
        }
        return prefabCache.Count;
    }

    /// <summary>
    /// 删除缓存资源
    /// </summary>
    public static int RemovePrefabCache2(bool unloadAllLoadedObjects)
    {
        // Unloads the bundle of each marked path still in prefabCache and returns how many were
        // unloaded; prefabCache2 keeps its entries, so the ContainsKey check skips paths removed
        // earlier.
        int count = 0;
        foreach (string bundlePath in prefabCache2)
        {
            if (prefabCache.ContainsKey(bundlePath))
            {
                prefabCache.Remove(bundlePath);
                AssetBundleManager.UnloadAssetBundle(bundlePath, unloadAllLoadedObjects);
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 异步加载，加载完成后回调
    /// </summary>
    /// <param name="path"></param>
    /// <param name="callback"></param>
    /// <param name="cachePrefab"></param>
    public static void LoadAsync(string path, LuaInterface.LuaFunction callback, bool cachePrefab)
    {
        LoadAsync(path, callback, cachePrefab, false);
    }
    public static void LoadAsync(string path, LuaInterface.LuaFunction callback, bool cachePrefab , bool willRemove )
    {
        // Lowercasing makes paths that differ only in case share one cache entry.
        path = path.ToLower();
        if (prefabCache.ContainsKey(path))
        {
            // On a hit the callback runs at once, before LoadAsync returns.
            callback.Call((UnityEngine.Object)prefabCache[path]);
            return;
        }
        AssetBundleManager.DoLoadResourceAsync(path, (obj) =>
        {
            // Unity's bool conversion rejects null or destroyed objects, so failed loads are not
            // cached, yet the callback still receives the result.
            if (cachePrefab&&obj)
            {
                prefabCache[path] = obj;

                if (willRemove)
                {
                    // Marks the path for RemovePrefabCache2.
                    prefabCache2.Add(path);
                }

                if (obj as SpriteAtlas && !atlasDic.ContainsKey(path))
                {
                    atlasDic.Add(path, new AtlasTJ(obj as SpriteAtlas));
                }
            }

            callback.Call(obj);
        });
    }

    /// <summary>
    /// 加载prefab,asset,音频Clip,等等所有可以被实例化的资源
    /// </summary>
    /// <param name="path"></param>
    /// <param name="cachePrefab"></param>
    /// <returns></returns>
    public static UnityEngine.Object Load(string path,Type type,bool cachePrefab = true)
    {
        // Same caching as LoadAsync, done synchronously and without the willRemove mark.
        path = path.ToLower();
        if (prefabCache.ContainsKey(path))
        {
            return (UnityEngine.Object)prefabCache[path];
        }

        UnityEngine.Object obj = AssetBundleManager.LoadResourceSync(path);

        if (cachePrefab&&obj)
        {
            prefabCache[path] = obj;

            if (obj as SpriteAtlas && !atlasDic.ContainsKey(path))
            {
                atlasDic.Add(path, new AtlasTJ(obj as SpriteAtlas));
            }
        }

        return obj;
    }
    #endregion

    #region 贴图

    /// <summary>
    /// A cached AtlasTJ is asked first, and PatchAtlas is the fallback when it has no sprite of
    /// that name.
    /// </summary>
    public static Sprite getSprite(string atlasName, string spriteName)
    {
        atlasName = atlasName.ToLower();

        if (atlasDic.ContainsKey(atlasName))
        {
            Sprite cached = atlasDic[atlasName].getSprite(spriteName);
            return cached ? cached : PatchAtlas.GetSprite(spriteName);
        }

        // Load registers an AtlasTJ when it caches a new atlas, so the lookup below goes through
        // that wrapper; without one, the SpriteAtlas is asked directly.
        SpriteAtlas atlas = Load(atlasName) as SpriteAtlas;
        
        if (atlas)
        {
            Sprite sp;
            //Sprite修改
            if (atlasDic.ContainsKey(atlasName))
            {
                sp = atlasDic[atlasName].getSprite(spriteName);
                if (!sp)
                {
                    sp = PatchAtlas.GetSprite(spriteName);
                }
                return sp;
            }

            sp = atlas.GetSprite(spriteName);
            if (!sp)
            {
                sp = PatchAtlas.GetSprite(spriteName);
            }
            return sp;
        }

        // Null is returned when the atlas cannot be loaded.
        SLog.error("Not found atlas " + atlasName);
        return null;
    }

    /// <summary>
    /// 初始化各种组件图片
    /// </summary>
    /// <param name="go"></param>
    public static void initTexture(GameObject go)
    {
        // Includes inactive children. For each AtlasName with a non-empty atlasName, the current
        // sprite's name is looked up in that atlas and the sprite is swapped only on a match, e.g.
        // "btn_ok(Clone)" is looked up as "btn_ok". An Image takes priority over a SpriteRenderer
        // on the same object.
        AtlasName[] atlasNames = go.GetComponentsInChildren<AtlasName>(true);

        if (atlasNames != null)
        {
            for (int i = 0; i < atlasNames.Length; i++)
            {
                AtlasName a = atlasNames[i];
                if (!string.IsNullOrEmpty(a.atlasName))
                {
                    //判断ugui下的图片
                    Image image = a.GetComponent<Image>();
                    if (image)
                    {

                        if (image.sprite)
                        {
                            string needReplaceTexture = image.sprite.name.Replace("(Clone)", "");
                            //只有在atlas中找到了同名图片的情况下才替换
                            Sprite changeImage = getSprite(a.atlasName, needReplaceTexture);
                            if (changeImage)
                            {
                                image.sprite = changeImage;
                            }
                        }
                    }
                    else
                    {  
                        //判定2D 或者 3D的图片
                        SpriteRenderer sr = a.GetComponent<SpriteRenderer>();
                        if (sr && sr.sprite)
                        {

                            string needReplaceTexture = sr.sprite.name.Replace("(Clone)", "");
                            //只有在atlas中找到了同名图片的情况下才替换
                            Sprite changeImage = getSprite(a.atlasName, needReplaceTexture);
                            if (changeImage)
                            {
                                sr.sprite = changeImage;
                            }
                        }
                    }


                }
            }
        }
    }

    #endregion

    #region Lua文件

    /// <summary>
    /// 加载GameObject类型的资源（一般都是prefab）
    /// 可自动从缓存中获取，不用担心重复IO的性能问题。
    /// </summary>
    public static GameObject LoadGO(string path)
    {
        // The one- and two-argument overloads pass cachePrefab false, so they reuse prefabCache
        // only when another call has stored the path.
        return LoadGO(path, false);
    }

    public static GameObject LoadGO(string path,bool autoUnloadBundle)
    {
        return LoadGO(path, autoUnloadBundle, false);
    }

    public static GameObject LoadGO(string path, bool autoUnloadBundle,bool cachePrefab)
    {
        path = path.ToLower();
        if (prefabCache.ContainsKey(path))
        {
            return (GameObject)prefabCache[path];
        }

        // An asset that is not a GameObject becomes null through the as cast and is logged as not
        // found.
        GameObject prefab = AssetBundleManager.LoadResourceSync(path)as GameObject;

        if (cachePrefab && prefab)
        {
            prefabCache[path] = prefab;
        }

        if (prefab == null)
        {
            UnityEngine.Debug.LogError("Not found prefab=" + path);
        }

        if (prefab == null)
        {
            UnityEngine.Debug.LogError("Not found " + path);
        }

        return prefab;
    }

    public static byte[] LoadLuaFileContent(string fileName)
    {
        AssetFileManager.FindFile(fileName);
        string filename = DealFileName(fileName);

        byte[] content = null;
     
         // Looks under "/Lua" in LocalMode and under "/LuaScripts" otherwise, e.g. "main.lua"
         // becomes "/LuaScripts/main.lua"; a missing file throws, and content that IsPIPLZ
         // recognizes is decompressed before return.
         content = FindResource(GameConfig.LocalMode ? "/Lua" + filename : "/LuaScripts" + filename);
        
        if (content == null)
        {
            throw new Exception("Not find lua :" + fileName);
        }
        if (AssetFileManager.IsPIPLZ(content))
        {
            content = LZMA.Decompress(content);
        }
        return content;
    }

    #endregion

    public static byte[] FindResource(string fileName)
    {
        fileName = DealFileName(fileName);
        byte[] data = null;
            // The cache path is read first, so a downloaded file takes precedence over a packaged
            // one of the same name.
            data = ReadFileFromCachePath(fileName);
        if (data == null)
        {
            data = ReadFileFromApp(fileName);
        }
        return data;
    }

    //读取原始材质
    public static Material loadMaterial(string name)
    {
        return AssetBundleManager.LoadResourceSync(name) as Material;
    }

    //获取一个实例化预设
    public static GameObject getPrefab(string prefabname)
    {
        if (prefabname != string.Empty)
        {
            // Prefixes "Prefab/", unlike the two-argument overload, and instantiates a fresh copy
            // on each call.
            return UnityEngine.Object.Instantiate(Load("Prefab/" + prefabname)) as GameObject;
        }
        return null;
    }

    //获取一个预设
    public static GameObject getPrefab(string prefabname, GameObject itParent)
    {
        if (prefabname != string.Empty)
        {
            
            GameObject nGO = UnityEngine.Object.Instantiate(Load(prefabname)) as GameObject;
            if (itParent != null)
            {
                nGO.transform.SetParent(itParent.transform);
            }

            // SetParent keeps the world transform, so local scale and position are reset to one
            // and zero just after.
            nGO.transform.localScale = Vector3.one;
            nGO.transform.localPosition = Vector3.zero;

            return nGO;
        }
        return null;
    }

    //获取公用图片
    public static Sprite getResSprite(string SpriteName)
    {
        if (SpriteName != string.Empty)
        {
            // Reads from the atlas named gongyong.
            return getSprite("gongyong", SpriteName);
        }
        return null;
    }
    //下载Resoures.ab文件
    public static void doRequestRes(string resName, string fileName, int retryCount)
    {
        // Runs on GameMain.instance, so the download ends with that object's coroutines.
        GameMain.instance.StartCoroutine(requestRes(resName, fileName, retryCount));
    }

    public static IEnumerator requestRes(string resName, string fileName, int retryCount)
    {
        if (AssetBundleUpdator.downloadModel == null)
            AssetBundleUpdator.downloadModel = GameConfig.Platform;
        // The first attempt uses optUrl_1 + downloadModel + fileName; a retry (retryCount > 0)
        // switches to optUrl_2 when it is set.
        string resUrl = AssetBundleUpdator.optUrl_1 + AssetBundleUpdator.downloadModel + fileName;
        if (GameConfig.DebugMode)
        {
            UnityEngine.Debug.Log("opt resUrl=" + resUrl + ",optUrl_1=" + AssetBundleUpdator.optUrl_1 + ",optUrl_2=" + AssetBundleUpdator.optUrl_2);
        }
        if (retryCount > 0 && !string.IsNullOrEmpty(AssetBundleUpdator.optUrl_2))
        {
            resUrl = AssetBundleUpdator.optUrl_2 + AssetBundleUpdator.downloadModel + fileName;
        }
        if (GameConfig.DebugMode)
        {
            UnityEngine.Debug.Log("opt resName=" + resName + ",resUrl=" + resUrl);
        }
        using (UnityWebRequest req = UnityWebRequest.Get(resUrl))
        {
            yield return req.SendWebRequest();
            if (req.isDone && req.downloadHandler.isDone && string.IsNullOrEmpty(req.error))
            {
                byte[] content = req.downloadHandler.data;
                string saveFileName = fileName;
                string fullPath = AssetFileManager.downloadPath + fileName;
                string pdir = Path.GetDirectoryName(fullPath);
                if (!Directory.Exists(pdir))
                {
                    Directory.CreateDirectory(pdir);
                }
                // The leading slash is dropped before the optionalsTable lookup and the save path,
                // e.g. "/ui/bag.unz" becomes "ui/bag.unz".
                if (saveFileName.StartsWith("/"))
                    saveFileName = saveFileName.Substring(1);
                // A file absent from optionalsTable is reported as failed and is not written.
                if (!AssetFileManager.optionalsTable.ContainsKey(saveFileName))
                {
                    LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_RES_FAILED, "is not a optional file", resName);
                    yield break;
                }

                if (AssetFileManager.IsPIPLZ(content))
                {
                    object[] loadResult = new object[1];
                    // AsyncUtil returns the decompressed bytes in loadResult[0].
                    yield return AsyncUtil.LZMADecompressAsync(content, loadResult);
                    content = (byte[])loadResult[0];
                }


                string savePath = AssetFileManager.downloadPath + saveFileName;

                bool success = false;
                try
                {
                    Directory.CreateDirectory(savePath.Substring(0, savePath.LastIndexOf('/')));
                    File.WriteAllBytes(savePath, content);
                    success = true;
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.Message);
                }

                if (!success)
                {
                    // One retry: the first failure reruns this coroutine with retryCount 1 and
                    // waits for it, and a second failure sends EVENT_REQUEST_RES_FAILED.
                    if (retryCount == 0)
                    {
                        yield return requestRes(resName, fileName, 1);
                        yield break;
                    }
                    else
                    {
                        LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_RES_FAILED, "optional file save failed2", resName);
                        yield break;
                    }
                }
                // Waits a frame, then checks that the written file is on disk.
                yield return 0;
                if (!File.Exists(savePath))
                {
                    if (retryCount == 0)
                    {
                        yield return requestRes(resName, fileName, 1);
                        yield break;
                    }
                    else
                    {
                        LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_RES_FAILED, "optional file save failed", resName);
                        yield break;
                    }
                }

                string obj = AssetFileManager.optionalsTable[saveFileName] as string;
                // The file's optionalsTable value is stored beside it as fullPath + ".md5", where
                // checkOptionalFile reads it back.
                File.WriteAllText(fullPath + ".md5", obj);


                // Drops the last 4 characters, e.g. "ui/bag.unz" becomes "ui/bag", which is the
                // key checkOptionalFile uses.
                string subfile = saveFileName.Substring(0, saveFileName.Length - 4);
                if (optCache.ContainsKey(subfile))
                {
                    optCache[subfile] = obj;
                }
                else
                {
                    optCache.Add(subfile, obj);
                }
                LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_RES_OK, resName);
            }
            else
            {
                // A download error gets the same single retry as a failed save.
                if (retryCount == 0)
                {
                    yield return requestRes(resName, fileName, 1);
                }
                else
                {
                    LuaScriptMgr.SendEventToLua(EventCode.EVENT_REQUEST_RES_FAILED, "optional file download failed", resName);
                }
            }
        }
    }

    /// <summary>
    /// optionalsTable values of files downloaded in this session, keyed by name without ".unz";
    /// filled by requestRes and cleared by ClearCache.
    /// </summary>
    private static Dictionary<string, string> optCache = new Dictionary<string, string>();
    /// <summary>
    /// Returns 1 when the file is in versionsTable or its stored value matches optionalsTable, 2
    /// when it is not an optional file, and 0 when no value is stored or it differs. E.g. "UI/Bag"
    /// checks the key "ui/bag.unz" and, without an optCache entry, reads downloadPath +
    /// "ui/bag.unz.md5".
    /// </summary>
    public static int checkOptionalFile(string fileName)
    {
        fileName = fileName.ToLower();
        string resName = fileName + ".unz";
        if (AssetFileManager.versionsTable.ContainsKey(resName))
        {
            return 1;
        }
        if (!AssetFileManager.optionalsTable.ContainsKey(resName))
        {
            return 2;
        }
        string cmd5 = null;

        if (optCache.ContainsKey(fileName))
        {
            cmd5 = optCache[fileName];
        }
        else
        {
            string md5File = AssetFileManager.downloadPath + fileName + ".unz.md5";
            if (File.Exists(md5File))
            {
                cmd5 = File.ReadAllText(md5File);
            }
            else
            {
                return 0;
            }
        }

        string smd5 = AssetFileManager.optionalsTable[resName] as string;
        if (cmd5 != smd5)
        {
            return 0;
        }
        return 1;
    }
}
