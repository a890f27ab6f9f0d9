/*
 * Keeps a set of patch files described by a remote list in step with local copies, reporting
 * progress through the same polling status. CheckUpdate reads desc/<versionName>.txt and queues
 * each entry whose checksum differs from patches/<versionName>.txt. DoDownload fetches and
 * verifies the queue and writes each file under patches/ at its listed path. buildAtlas then packs
 * every recorded file into an atlas through AssetPacker. All phases share the static lists and set
 * updateStatus to 0 while busy, 100 when done, or a negative code with errorMsg. versionName must
 * be set before CheckUpdate, because it names both the remote list and the local record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.Networking;
using System.Text;
using System.Linq;
using DaVikingCode.AssetPacker;

// radar补丁方式2
public class PatchResUpdator2
{
    public static int updateStatus = -1;
    /// <summary>
    /// Keyed by the full entry text, which for downloaded entries is also the file's relative path
    /// under patches/.
    /// </summary>
    private static Dictionary<string, PatchStruct> localVersions = new Dictionary<string, PatchStruct>();
    private static List<PatchStruct> downloadFiles = new List<PatchStruct>();
    private static Dictionary<string, string> md5Dic = new Dictionary<string, string>();
    private static Dictionary<string, string> assetTable = new Dictionary<string, string>();
    private static char[] splitChar = { '|' };
    private static char[] retSplitChar = { '\n' };
    public static int sumSize = 0;
    public static int downloadSize = 0;
    public static string downloadUrl_1, downloadUrl_2;
    public static string errorMsg = "";
    /// <summary>
    /// Names both the remote list and the local record, so each version keeps its own record file.
    /// </summary>
    public static string versionName;

    // 初始化参数
    public static void init()
    {
        updateStatus = 0;
        localVersions.Clear();
        downloadFiles.Clear();
        md5Dic.Clear();
        assetTable.Clear();
        sumSize = 0;
        downloadSize = 0;
    }

    // 加载本地版本号
    public static void loadVersion()
    {
        // Lines are entry|checksum. Lines with fewer than two fields, such as the empty one after
        // the last newline, are skipped. A repeated entry makes Add throw, and nothing here
        // catches it.
        string filePath = AssetFileManager.downloadPath + "patches/"+versionName+".txt";
        if (File.Exists(filePath))
        {
            localVersions.Clear();
            string[] values = File.ReadAllText(filePath).Replace("\r", "").Split(retSplitChar);

            foreach (string value in values)
            {
                string[] strs = value.Split(splitChar);
                if (strs.Length >= 2)
                {
                    var account = strs[0];
                    string tag = account;
                    string shortName = account;
                    // Example: entry ui/icons/sword.png gives tag ui and short name sword. With no
                    // '/' or a leading '/', index is -1 or 0, and both tag and short name stay the
                    // whole entry.
                    int index = account.IndexOf('/');
                    if (index > 0)
                    {
                        tag = account.Substring(0, index);
                        shortName = Path.GetFileNameWithoutExtension(account.Substring(index + 1));
                    }
                    string m5d = strs[1];
                    PatchStruct patch = new PatchStruct(account, tag, shortName, m5d);
                    localVersions.Add(strs[0], patch);
                }
            }
        }
    }

    // 保存版本信息
    public static void saveVersion()
    {
        StringBuilder sb = new StringBuilder();
        foreach (string key in localVersions.Keys)
        {
            PatchStruct patch = localVersions[key];
            // Only the entry and its checksum are written; tag and short name are derived again
            // from the entry when the file is read back.
            sb.Append(key).Append("|").AppendLine(patch.md5);
        }
        string dir = AssetFileManager.downloadPath + "patches/";
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(dir + versionName + ".txt", sb.ToString());
    }

    public static void CheckUpdate(string downloadUrl)
    {
        GameMain.instance.StartCoroutine(CheckUpdate2(downloadUrl));
    }

    private static IEnumerator CheckUpdate2(string downloadUrl)
    {
        // Each attempt, including the fallback, resets the lists and rereads the local record, so
        // the queue reflects only the list from the host that answered.
        init();
        loadVersion();
        updateStatus = 0;
        errorMsg = "";
        // Example: with versionName v2, the list is read from <downloadUrl>desc/v2.txt.
        string glutUrl = downloadUrl + "desc/"  + versionName + ".txt";
        SLog.info("glutUrl=" + glutUrl);
        using (UnityWebRequest glutreq = UnityWebRequest.Get(glutUrl))
        {
            yield return glutreq.SendWebRequest();
            if (glutreq.isDone && glutreq.downloadHandler.isDone && string.IsNullOrEmpty(glutreq.error))
            {
                string v = glutreq.downloadHandler.text.Replace("\r", "");
                string[] values = v.Split(retSplitChar);
                downloadFiles.Clear();
                foreach (string value in values)
                {
                    string[] strs = value.Split(splitChar);
                    if (strs.Length >= 2)
                    {
                        var account = strs[0];
                        string tag = account;
                        string shortName = account;
                        int index = account.IndexOf('/');
                        if (index > 0)
                        {
                            tag = account.Substring(0, index);
                            shortName = Path.GetFileNameWithoutExtension(account.Substring(index + 1));
                        }
                        string m5d = strs[1];
                        // An entry is queued when it has no local record or its checksum differs.
                        // sumSize is not added to here, so it stays 0 after init.
                        PatchStruct vPatch = null;
                        if (localVersions.ContainsKey(strs[0]))
                        {
                            vPatch = localVersions[strs[0]];
                            if (m5d != vPatch.md5)
                            {
                                PatchStruct patch = new PatchStruct(account, tag, shortName, m5d);
                                downloadFiles.Add(patch);
                            }
                        }
                        else
                        {
                            PatchStruct patch = new PatchStruct(account, tag, shortName, m5d);
                            downloadFiles.Add(patch);
                        }
                    }
                }
                updateStatus = 100;
            }
            else
            {
                // A failure on downloadUrl_1 moves on to downloadUrl_2. A failure on
                // downloadUrl_2, or when both URLs are equal, sets the final code: -2 with error
                // text, -3 if the request is not done, -4 otherwise.
                if (downloadUrl == downloadUrl_2)
                {
                    if (!string.IsNullOrEmpty(glutreq.error))
                    {
                        updateStatus = -2;
                        errorMsg = glutreq.error + " / " + glutUrl;
                    }
                    else if (!glutreq.isDone)
                    {
                        updateStatus = -3;
                        errorMsg = GameConfig.getScriptText("CONNECT_TIMEOUT") + "/" + glutUrl;
                    }
                    else
                    {
                        updateStatus = -4;
                        errorMsg = GameConfig.getScriptText("CONNECT_TIMEOUT") + "/" + glutUrl;
                    }
                    yield break;
                }
                else
                {
                    // Yielding the nested coroutine keeps this one running until the fallback
                    // attempt has set updateStatus.
                    yield return CheckUpdate2(downloadUrl_2);
                }
            }
        }
    }

    // 下载文件
    public static void DoDownload()
    {
        GameMain.instance.StartCoroutine(DoDownload2(downloadUrl_1));
    }

    private static IEnumerator DoDownload2(string downloadUrl)
    {
        updateStatus = 0;
        errorMsg = "";
        if (downloadFiles.Count == 0)
        {
            updateStatus = 100;
            yield break;
        }
        for (int i = 0; i < downloadFiles.Count; i++)
        {
            PatchStruct ps = downloadFiles[i];
            // The entry is used as a path relative to the download URL, and the same text places
            // the file under patches/.
            string url = downloadUrl + ps.name;

            using (UnityWebRequest req = UnityWebRequest.Get(url))
            {
            yield return req.SendWebRequest();
            if (req.isDone && req.downloadHandler.isDone && string.IsNullOrEmpty(req.error))
            {
                byte[] data = req.downloadHandler.data;
                // 比较md5
                string m5d = Util.md5(data);
                string m5d2 = ps.md5;
                // yield return 0 only waits one frame, after which the loop goes on with the next
                // entry. The error code stays unless a later failure replaces it, because nothing
                // later sets 0 and the end only turns 0 into 100.
                if (m5d2 != null && m5d2 != m5d)
                {
                    updateStatus = -2;
                    errorMsg = GameConfig.getScriptText("FILE_VERIFY_FAIL") + " MD5=" + m5d2 + "/" + m5d;
                    yield return 0;
                }
                else
                {
                	downloadSize += data.Length;
                	
                    string dir = Path.GetDirectoryName(AssetFileManager.downloadPath + "patches/" + ps.name);
                    string filePath = AssetFileManager.downloadPath + "patches/" + ps.name;
                    // Entries that resolve outside patches/, for example one holding ../, are not
                    // written. The run is marked failed with the path as message, and the loop
                    // goes on.
                    if (!isInsidePatchDir(filePath))
                    {
                        updateStatus = -1;
                        errorMsg = filePath;
                    }
                    else
                    {
                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        try
                        {
                            File.WriteAllBytes(filePath, data);
                            // The entry is recorded only after its bytes are written, so
                            // saveVersion below keeps the old checksum for anything that failed.
                            localVersions[ps.name] = ps;
                        }
                        catch (Exception)
                        {
                            updateStatus = -1;
                            errorMsg = filePath;
                        }
                    }
                }
            }
            else
            {
                // When the run is already on downloadUrl_2, or none is set, the failure is
                // recorded and the loop moves to the next entry. Otherwise the same index is
                // retried on downloadUrl_2, and later entries keep using it.
                if (downloadUrl == downloadUrl_2 || string.IsNullOrEmpty(downloadUrl_2))
                {
                    if (!string.IsNullOrEmpty(req.error))
                    {
                        updateStatus = -3;
                        errorMsg = req.error;
                        yield return 0;
                    }
                    else
                    {
                        updateStatus = -4;
                        errorMsg = "";
                        yield return 0;
                    }
                }
                else
                {
                    downloadUrl = downloadUrl_2;
                    i--;
                    continue;
                }
            }
            }
        }
        // saveVersion runs even after failures, so entries written before or after a failed one
        // are still recorded.
        saveVersion();
        if (updateStatus == 0)
            updateStatus = 100;
    }

    private static bool isInsidePatchDir(string path)
    {
        // Both sides are resolved to full paths, and a separator is appended to the base so a
        // sibling folder such as patches2/ fails the prefix check. Example: patches/ui/a.png
        // passes, while patches/../a.png resolves to the parent folder and fails. The comparison
        // is ordinal, so letter case must match.
        string baseDir = Path.GetFullPath(AssetFileManager.downloadPath + "patches/")
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
    }

    public static AssetPacker assetPacker;
    // 加载补丁图集
    public static void doBuildAtlas(GameObject atlasGo)
    {
        GameMain.instance.StartCoroutine(buildAtlas(atlasGo));
    }
    public static IEnumerator buildAtlas(GameObject atlasGo)
    {
        updateStatus = 0;
        errorMsg = "";
        assetPacker = ObjectUtil.AddMissingComponent<AssetPacker>(atlasGo);
        // The completion callback is what moves updateStatus to 100 after Process finishes.
        assetPacker.OnProcessCompleted = completeBuildAlas;
        List<string> pathList = new List<string>();
        List<string> nameList = new List<string>();
        // Every recorded entry is packed, not only the ones fetched in this run. pathList and
        // nameList are filled in the same order, so index i pairs an entry with its short name.
        foreach (PatchStruct ps in localVersions.Values)
        {
            pathList.Add(ps.name);
            nameList.Add(ps.shortName);
        }
        assetPacker.AddTexturesToPack(pathList.ToArray(), nameList.ToArray());
        yield return assetPacker.Process();
    }

    private static void completeBuildAlas()
    {
        updateStatus = 100;
    }
}

/// <summary>
/// One entry of a patch list: name is the full entry text, tag is the part before the first '/',
/// shortName is the file name without extension after it, and md5 is the expected checksum.
/// </summary>
public class PatchStruct
{
    public string tag;
    public string name;
    public string shortName;
    public string md5;
    public PatchStruct(string name, string tag, string shortName, string md5)
    {
        this.name = name;
        this.tag = tag;
        this.shortName = shortName;
        this.md5 = md5;
    }
}
